/*
 * Wraps a double in a mutable, serializable reference with value equality: ==, != and Equals
 * compare the wrapped numbers, and GetHashCode hashes that same value.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class doubleBox : IBox, ICloneable
	{
		private double _value;

		#region Public Constructors

		public doubleBox()
		{
		}
		public doubleBox(double val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public double Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public override string ToString()
		{
			return _value.ToString();
		}

        object IBox.Value { get { return this.Value; } }

        public static bool operator ==(doubleBox val1, doubleBox val2)
        {
            // object.Equals is used for the null checks because writing val1 == null here would
            // call this operator again and recurse.
            try
            {
                //If both are null, or both are same instance, return true.
                if (object.Equals(val1, null) && object.Equals(val2, null))
                    return true;

                //If one is null, but not both, return false.
                if (object.Equals(val1, null))
                    return false;
                if (object.Equals(val2, null))
                    return false;

                // double.Equals treats NaN as equal to NaN, unlike the == operator on plain
                // doubles.
                return val1.Value.Equals(val2.Value);
            }
            catch
            {
                return false;
            }
        }

        public static bool operator !=(doubleBox val1, doubleBox val2)
        {
            return !(val1 == val2);
        }


        public override bool Equals(object obj)
        {
            try
            {
                // A null obj or an object of another type throws inside the cast or the Value
                // read, and the catch turns that into false.
                return _value.Equals(((doubleBox)obj).Value);
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public object Clone()
        {
            return new doubleBox(this.Value);
        }
		#endregion
	}
}
