/*
 * Produces successive permutations of all source indices in lexicographic order, using the
 * standard next-permutation step on the index array shared with CombinatorialBase.
 */
using System.Collections;

namespace Nordator.Utilities.Combinatorial
{
	/// <summary>
	/// Permutations computes all of the permutations
	/// of the array elements.
	/// </summary>

	public class Permutations : CombinatorialBase
	{
		#region Constructors
		
        public Permutations(System.Array arrayObjects)
            : base(arrayObjects, arrayObjects.Length)
		{
		}

        public Permutations(IList listObjects)
            : base(listObjects, listObjects.Count)
		{
		}

		public Permutations( IEnumerator enumeratorObjects )
			: base( enumeratorObjects, 1 )
		{
			// The enumerator constructor passes 1 to the base, then sizes m_nKlass and all three
			// arrays to m_nMaxIndex + 1 so that every element takes part.
			m_nKlass = m_nMaxIndex + 1;
			m_arrayIndeces = new int[m_nKlass];
			m_arrayIndecesDummy = new int[m_nKlass];
			m_arrayCurrentObj = new object[m_nKlass];
		}

		#endregion // ...constructors

		#region Internal and Private Implementation
		
		/// <summary>
		/// GetIndeces() is called by GetNext() to produce the next set of indices to use
		/// in creating a combination.
		/// </summary>
		protected override int[] NextIndeces( bool bReturnDublicate )
		{
			if( !m_bInitialized )
				return FirstIndeces( false );

			int ha = m_arrayIndeces.Length - 1;
			int left;

			// if right = m_nKlass then we have enumerated all permutations
			int right = m_nKlass;
			int tempv;

			// find lower bounding position...
			for ( int j = ha - 1; j >= 0; j-- )
				if ( m_arrayIndeces[j] < m_arrayIndeces[j+1] )
				{
					right = j;
					break;
				}

			// find higher bounding position...
			left = ha;
			// left becomes the rightmost position after right that holds a larger index; because
			// the tail descends, this is the smallest such value.
			for ( int j = left; j > right; j-- )
				if ( m_arrayIndeces[j] > m_arrayIndeces[right] )
				{
					left = j;
					break;
				}

			// No ascent means the indices are fully descending, which is the last permutation.
			if( right == m_nKlass ) // none qualified
				return new int[0];

			tempv = m_arrayIndeces[right];
			m_arrayIndeces[right] = m_arrayIndeces[left];
			m_arrayIndeces[left] = tempv;

			// Reversing the descending tail makes it ascending. For example, [0,2,1] gives right 0
			// and left 2, the swap gives [1,2,0], and the reversal gives [1,0,2].
			for ( int j = right + 1, z = ha ; j < z; j++,z-- )
			{
				tempv = m_arrayIndeces[j];
				m_arrayIndeces[j] = m_arrayIndeces[z];
				m_arrayIndeces[z] = tempv;
			}

			// We return one of two results from this function, the internal vector of int's
			// or a copy of it.
			if( bReturnDublicate == true )
			{
				System.Array.Copy( m_arrayIndeces, 0, m_arrayIndecesDummy, 0, m_nKlass );
				return m_arrayIndecesDummy;
			}
			else
				return m_arrayIndeces;
		}

		#endregion // ...private implementation
	}
}
