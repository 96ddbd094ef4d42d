/*
 * Reports whether an enum value or type has [Flags] declared directly on it; EnumDescription uses
 * this to choose its flags path.
 */
using System;

namespace Nordator.Utilities 
{
    public class FlagsAttributeHelper : FlagsAttribute
    {
        public static bool IsFlagsDefined(Enum enumValue)
        {
            return IsFlagsDefined(enumValue.GetType());
        }
        public static bool IsFlagsDefined(Type enumType)
        {
		    return enumType.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0;
	    }   
    }
}
