/*
 * Wraps a short in a mutable, serializable reference. IBox.Value returns it as object, and Clone
 * copies the value into a new box that can then change independently.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class shortBox : IBox, ICloneable
	{
		private short _value;

		#region Public Constructors

		public shortBox()
		{
		}
		public shortBox(short val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public short Value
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
            return new shortBox(this.Value);
        }
		#endregion
	}
}
