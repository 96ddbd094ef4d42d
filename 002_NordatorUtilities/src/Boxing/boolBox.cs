/*
 * Wraps a bool in a mutable, serializable reference that can be cloned and read as an object
 * through IBox.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class boolBox : IBox, ICloneable
	{
		private bool _value;

		#region Public Constructors

		public boolBox()
		{
		}
		public boolBox(bool val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public bool Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public override string ToString()
		{
			return _value.ToString();
		}

        /// <summary>
        /// The explicit IBox member returns the same value boxed as object.
        /// </summary>
        object IBox.Value { get { return this.Value; } }

		public static bool Null2Bool(boolBox b)
		{
			return Null2Bool(b, false);
		}

		/// <summary>
		/// A null box yields nullValue, and the one-argument overload passes false.
		/// </summary>
		public static bool Null2Bool(boolBox b, bool nullValue)
		{
			if (b != null)
				return b.Value;
			return nullValue;
		}

        public object Clone()
        {
            return new boolBox(this.Value);
        }
		#endregion
	}
}
