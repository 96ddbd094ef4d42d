/*
 * Common state of Combinations and Permutations: a copy of the source objects, the index array that
 * the subclasses step through, and GetNext(), which turns each set of indices into source objects.
 */
using System.Collections;

namespace Nordator.Utilities.Combinatorial
{
	/// <summary>
	/// CombinatorialBase holds the source objects and hands out, one by one,
	/// the sets of them chosen by the indices that a subclass produces.
	/// </summary>

	public abstract class CombinatorialBase
	{
		#region Fields

		protected bool m_bInitialized;
		protected int m_nKlass;
		protected int m_nMaxIndex;
		protected int[] m_arrayIndeces;
		protected int[] m_arrayIndecesDummy;
		protected object[] m_arrayCurrentObj;

		// A copy of the source, so the source may change or be used up while we enumerate.
		private object[] m_arrayObjects;

		#endregion

		#region Constructors

		protected CombinatorialBase( System.Array arrayObjects, int nKlass ) : this( (IList)arrayObjects, nKlass )
		{
		}

		protected CombinatorialBase( IList listObjects, int nKlass )
		{
			m_arrayObjects = new object[listObjects.Count];
			listObjects.CopyTo( m_arrayObjects, 0 );
			Initialize( nKlass );
		}

		protected CombinatorialBase( IEnumerator enumeratorObjects, int nKlass )
		{
			ArrayList list = new ArrayList();
			while( enumeratorObjects.MoveNext() )
				list.Add( enumeratorObjects.Current );
			m_arrayObjects = list.ToArray();
			Initialize( nKlass );
		}

		private void Initialize( int nKlass )
		{
			m_nKlass = nKlass;
			m_nMaxIndex = m_arrayObjects.Length - 1;
			m_arrayIndeces = new int[m_nKlass];
			m_arrayIndecesDummy = new int[m_nKlass];
			m_arrayCurrentObj = new object[m_nKlass];
		}

		#endregion

		#region Public Interface

		/// <summary>
		/// Returns the next combination of source objects, or null once all have been returned.
		/// The same array is filled again on every call.
		/// </summary>
		public object[] GetNext()
		{
			int[] arrayIndeces = NextIndeces( false );
			if( arrayIndeces.Length == 0 )
				return null;

			for ( int n = 0; n < m_nKlass; n++ )
				m_arrayCurrentObj[n] = m_arrayObjects[arrayIndeces[n]];
			return m_arrayCurrentObj;
		}

		#endregion

		#region Internal and Private Implementation

		/// <summary>
		/// FirstIndeces() starts the enumeration with the indices 0 .. m_nKlass - 1,
		/// or returns an empty array when the source has fewer than m_nKlass objects.
		/// </summary>
		protected int[] FirstIndeces( bool bReturnDublicate )
		{
			if( m_nKlass > m_nMaxIndex + 1 )
				return new int[0];

			m_bInitialized = true;

			for ( int n = 0; n < m_nKlass; n++ )
				m_arrayIndeces[n] = n;

			if( bReturnDublicate == true )
			{
				System.Array.Copy( m_arrayIndeces, 0, m_arrayIndecesDummy, 0, m_nKlass );
				return m_arrayIndecesDummy;
			}
			else
				return m_arrayIndeces;
		}

		/// <summary>
		/// NextIndeces() gives the indices of the next set, or an empty array when all are given.
		/// </summary>
		protected abstract int[] NextIndeces( bool bReturnDublicate );

		#endregion
	}
}
