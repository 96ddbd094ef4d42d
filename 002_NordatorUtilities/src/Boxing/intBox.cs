/*
 * Wraps an int in a mutable, serializable reference with value equality: ==, != and Equals compare
 * the wrapped numbers, and GetHashCode hashes that same value.
 */
using System.Xml.Serialization;
using System;

namespace Nordator.Utilities.Boxing
{
	[Serializable]
	public class intBox : IBox, ICloneable
	{
		private int _value;

		#region Public Constructors

		public intBox()
		{
		}
		public intBox(int val)
		{
			_value = val;
		}

		#endregion

		#region Public Methods

		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}

        public static bool operator ==(intBox val1, intBox val2)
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

                return (val1.Value == val2.Value);
            }
            catch
            {
                return false;
            }
        }

        public static bool operator !=(intBox val1, intBox val2)
        {
            return !(val1 == val2);
        }

        public override bool Equals(object obj)
        {
            try
            {
                // Only another intBox can be equal. Comparing with a plain int 5 fails the cast
                // and returns false, even when this box holds 5.
                return _value.Equals(((intBox)obj).Value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The hash follows the current value, so equal boxes hash alike, and a box changed after
        /// being added to a hash table is looked up under its new value.
        /// </summary>
        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }


		public override string ToString()
		{
			return _value.ToString();
		}

        object IBox.Value { get { return this.Value; } }

        public object Clone()
        {
            return new intBox(this.Value);
        }
		#endregion
	}
}
