/*
 * Wraps a long in a mutable, serializable reference. IBox.Value returns it as object, and Clone
 * copies the value into a new box that can then change independently.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class longBox : IBox, ICloneable
	{
		private long _value;

		#region Public Constructors

		public longBox()
		{
		}
		public longBox(long val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public long Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public override string ToString()
		{
			return _value.ToString();
		}

        object IBox.Value { get { return this.Value; } }

        public object Clone()
        {
            return new longBox(this.Value);
        }
		#endregion
	}
}
