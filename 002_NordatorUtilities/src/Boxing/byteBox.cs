/*
 * Wraps a byte in a mutable, serializable reference. IBox.Value returns it as object, and Clone
 * copies the value into a new box, so the two can then change independently.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class byteBox : IBox, ICloneable
	{
		private byte _value;

		#region Public Constructors

		public byteBox()
		{
		}
		public byteBox(byte val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public byte Value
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
            return new byteBox(this.Value);
        }
		#endregion
	}
}
