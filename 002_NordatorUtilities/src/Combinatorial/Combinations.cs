/*
 * Steps through the k-element index combinations of a source in increasing lexicographic order,
 * and keeps its state in the index array shared with CombinatorialBase.
 */
using System.Collections;

namespace Nordator.Utilities.Combinatorial
{
	/// <summary>
	/// Combinations computes all of the combinations
	/// of the array elements taken r at a time.
	/// </summary>

	public class Combinations : CombinatorialBase
	{
		#region Constructors

		public Combinations(System.Array arrayObjects, int nKlass ) : base( arrayObjects, nKlass )
		{
		}

		public Combinations( IList listObjects, int nKlass )
			: base( listObjects, nKlass )
		{
		}

		public Combinations( IEnumerator enumeratorObjects, int nKlass )
			: base( enumeratorObjects, nKlass )
		{	
		}

		#endregion

		#region Internal and Private Implementation
		
		/// <summary>
		/// GetIndeces() is called by GetNext() to produce the next set of indices to use
		/// in creating a combination.
		/// </summary>
		protected override int[] NextIndeces( bool bReturnDublicate )
		{
			if( !m_bInitialized )
				return FirstIndeces( false );

			// We return one of two results from this function, the internal vector of int's
			// or a copy of it.
			int outv = m_nKlass;

			// Find the rightmost index that can still grow while leaving room for the strictly
			// increasing indices after it. For example, with m_nMaxIndex 4, k 3 and [0,3,4],
			// positions 2 and 1 sit at their limits 4 and 3, so position 0 is chosen.
			for ( int n = m_arrayIndeces.Length - 1; n >= 0; n-- )
				if( m_arrayIndeces[n] < m_nMaxIndex - ( m_nKlass - 1 - n ) )
				{
					outv = n;
					break;
				}

			// An empty array marks that every combination has already been produced.
			if( outv == m_nKlass ) // none qualified
				return new int[0];

			++m_arrayIndeces[outv];
			// Reset the tail to consecutive values, so [0,3,4] becomes [1,2,3].
			for ( int x = outv + 1; x < m_arrayIndeces.Length; x++ )
				m_arrayIndeces[x] = ( m_arrayIndeces[x-1] + 1) ;

			// The copy keeps an array the caller already holds from changing on the next call.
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
