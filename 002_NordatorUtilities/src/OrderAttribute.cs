/*
 * Lets enumeration fields carry a display order and a hidden mark, both read by reflection from
 * the field whose name matches the value's ToString. GetOrderedEnumerable drops hidden values and
 * sorts the rest by that order and then by name, for filling on-screen lists. GetLowestOrder gives
 * a combined flags value an order by finding its lowest-ordered contained member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// Indica a ordem no controlo
    /// </summary>
    [AttributeUsage( AttributeTargets.Field )]
    public class OrderAttribute : Attribute
    {
        /// <summary>
        /// Ordem (valor para ser usado em Orderby)
        /// </summary>
        public int Order
        {
            // Set only by the constructor, so the order is fixed where the attribute is declared.
            get; private set;
        }

        /// <summary>
        /// Construtor. Informar ordem,
        /// </summary>
        /// <param name="order">Ordem</param>
        public OrderAttribute( int order )
        {
            Order = order;
        }

        public static int GetOrder(Enum enumValue, int valueIfNull = 0)
        {
            var EnumType = enumValue.GetType();
            // A combined flags value or an undefined number has a ToString that names no field, so
            // Member is null and valueIfNull is returned.
            var Member = EnumType.GetField( enumValue.ToString() );

            if ( Member != null )
            {
                var attributes = (OrderAttribute)Attribute.GetCustomAttribute( Member, typeof( OrderAttribute ) );
                if ( attributes != null )
                    return attributes.Order;
            }

            return valueIfNull;
        }

        public static Enum GetLowestOrderFlag(Enum enumValue)
        {
            List<Enum> etrList = new List<Enum>();

            foreach ( var itemObj in Enum.GetValues( enumValue.GetType() ) )
            {
                etrList.Add( (Enum)itemObj );
            }

            // Members without an Order attribute sort as 0 here, because GetOrder is called with
            // its default.
            etrList.Sort( ( etr1, etr2 ) => GetOrder( etr1 ).CompareTo( GetOrder( etr2 ) ) );

            foreach ( var etrItem in etrList )
            {
                // The first member in this order whose bits are all set in enumValue wins. For
                // example, with A=1 at Order 5 and B=2 at Order 1, the value A|B (3) returns B
                // because 3 & 2 == 2. If no member matches, the value itself is returned.
                if ( ( Convert.ToInt32( enumValue ) & Convert.ToInt32( etrItem ) ) == Convert.ToInt32( etrItem ) )
                {
                    return etrItem;
                }
            }

            return enumValue;
        }

        public static int GetLowestOrder(Enum enumValue)
        {
            // A single defined member is read directly; only a combination that is not itself a
            // defined member is resolved through its contained flags.
            if ( FlagsAttributeHelper.IsFlagsDefined( enumValue ) && !Enum.IsDefined( enumValue.GetType(), enumValue ) )
                return GetOrder( GetLowestOrderFlag( enumValue ) );

            return GetOrder( enumValue );
        }

        public static IOrderedEnumerable<T> GetOrderedEnumerable<T>( bool excludeHidden = true )
        {
            Type enumType = typeof( T );
            // Only a direct subclass of System.Enum passes, which every enum type is; any other
            // type argument throws before enumeration starts.
            if ( enumType.BaseType != typeof( Enum ) )
                throw new ArgumentException( "T must be of type System.Enum" );

            // Values without an Order attribute get int.MaxValue, so they land after all ordered
            // values, with ties broken alphabetically by name.
            return Enum.GetValues( enumType ).OfType<T>()
                .Where( e => !excludeHidden || !HiddenInControlsAttribute.IsHidden( e as Enum ) )
                .OrderBy( e => GetOrder( e as Enum, int.MaxValue ) )
                .ThenBy( e => e.ToString() );

        }
    }


    [AttributeUsage( AttributeTargets.Field )]
    public class HiddenInControlsAttribute : Attribute
    {
        /// <summary>
        /// Looks up the field named by the value's ToString, so it expects a single defined member
        /// such as those returned by Enum.GetValues.
        /// </summary>
        public static bool IsHidden( Enum enumValue )
        {
            return Attribute.GetCustomAttribute( enumValue.GetType().GetField( enumValue.ToString() ), typeof( HiddenInControlsAttribute ) ) != null;
        }
    }
}
