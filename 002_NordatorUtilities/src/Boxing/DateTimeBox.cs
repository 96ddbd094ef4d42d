/*
 * Wraps a DateTime in a mutable, serializable reference. IBox.Value returns it as object, Clone
 * copies it into a new box, and ToString uses DateTime's current-culture format.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class DateTimeBox : IBox, ICloneable
	{
		private DateTime _value;

		#region Public Constructors

		public DateTimeBox()
		{
		}
		public DateTimeBox(DateTime val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public DateTime Value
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
            return new DateTimeBox(this.Value);
        }
		#endregion
	}
}
