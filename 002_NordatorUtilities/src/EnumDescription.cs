/*
 * Maps enum values to readable text taken from EnumDescriptionAttribute on their fields, and maps
 * text back to values. For [Flags] enums a value is described by every defined member whose bits
 * it contains, joined in sorted order; for other enums only the field named by the value is looked
 * up. The reverse lookups scan Enum.GetValues in order and compare lowercased descriptions, and
 * the LoadControl overloads feed the same descriptions into WinForms and ASP.NET list controls.
 */
using System;
using System.Collections.Generic;

namespace Nordator.Utilities 
{ 
    /// <summary>
    /// Only fields may carry it, which for enums means individual members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        string description;

        public EnumDescriptionAttribute(string description)
        {
            this.description = description;
        }
        public string Description
        {
            get { return this.description; }
        }
    } 
    
    public class EnumDescription
    {
        /// <summary>
        /// Verifica se o Enum está associado a algum atributo de descrição.
        /// </summary>
        public static bool HasDescription(Enum e)
        {
            Type t;
            EnumDescriptionAttribute ed;
            if (FlagsAttributeHelper.IsFlagsDefined(e))
            {
                t = e.GetType();
                // Example with None=0, Read=1, Write=2: for e=3 Read and Write match, for e=0 only
                // None matches; the first matching member with a non-empty description decides.
                foreach (object val in Enum.GetValues(t))
                {
                    // A zero member is in no other value, though 0 & x == 0.
                    if (((int)val & Convert.ToInt32(e)) == (int)val && ((int)val != 0 || Convert.ToInt32(e) == 0))
                    {
                        ed = (EnumDescriptionAttribute)Attribute.GetCustomAttribute(t.GetField(Enum.ToObject(t, val).ToString()), typeof(EnumDescriptionAttribute));
                        if (ed != null && !string.IsNullOrEmpty(ed.Description))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                EnumDescriptionAttribute eda = (EnumDescriptionAttribute)Attribute.GetCustomAttribute(e.GetType().GetField(e.ToString()), typeof(EnumDescriptionAttribute)); 
                if (eda != null)
                {
                    // A present attribute with an empty description counts as no description, the
                    // same rule the flags branch applies.
                    return !string.IsNullOrEmpty(eda.Description);
                }
                return false;
            }
        }

        public static string GetDescription(Enum e)
        {
            try
            {
                if (FlagsAttributeHelper.IsFlagsDefined(e))
                {
                    Type t = e.GetType();
                    List<string> items = new List<string>();

                    foreach (object val in Enum.GetValues(t))
                    {
                        // A member matches when all its bits are set in e and it is non-zero
                        // unless e is zero, so a combined member such as ReadWrite=3 is listed
                        // along with Read and Write for e=3.
                        if ((Convert.ToInt64(val) & Convert.ToInt64(e)) == Convert.ToInt64(val) && (Convert.ToInt64(val) != 0 || Convert.ToInt64(e) == 0))
                        {
                            EnumDescriptionAttribute ed = (EnumDescriptionAttribute)Attribute.GetCustomAttribute(t.GetField(Enum.ToObject(t, val).ToString()), typeof(EnumDescriptionAttribute));
                            // Members without the attribute contribute their name.
                            items.Add((ed == null) ? val.ToString() : ed.Description);
                        }
                    }
                    // Sorting by text makes the output independent of declaration order:
                    // Write|Read with descriptions "Write" and "Read" yields "Read, Write".
                    items.Sort((a,b)=> { return a.CompareTo(b); });
                    return string.Join(", ", items.ToArray());
                }
                else
                {
                    EnumDescriptionAttribute ed = (EnumDescriptionAttribute)Attribute.GetCustomAttribute(e.GetType().GetField(e.ToString()), typeof(EnumDescriptionAttribute));
                    if (ed == null) return e.ToString();
                    else return ed.Description;
                }
            }
            catch (Exception)
            {
                // Any exception during the lookup falls back to the plain enum name or number.
                return e.ToString();
            }

        }
        /// <summary>
        /// Returns the enumarator by the description.
        /// </summary>
        public static T GetByDescription<T>(string description, bool throwErrorIfNotFound = true)
        {
            // GetValues orders by value, so when two members share a description the lower one
            // wins; a null description throws on ToLower.
            Array values = Enum.GetValues(typeof(T));
            for (int i = 0; i < values.Length; i++)
            {
                if (GetDescription((Enum)values.GetValue(i)).ToLower() == description.ToLower())
                {
                    return (T) values.GetValue(i);
                }
            }
            if (throwErrorIfNotFound)
            {
                throw new Exception("Description not found in Enum type");
            }
            else
            {
                // When nothing matches and no exception is wanted, a boxed Int32 zero is cast to
                // T.
                return (T)(object)0;
            }
        }

        /// <summary>
        /// Returns the enumarator by the description.
        /// </summary>
        public static Enum GetByDescription(Type enumType, string description, bool throwErrorIfNotFound = true)
        {
            Array values = Enum.GetValues(enumType);
            for (int i = 0; i < values.Length; i++)
            {
                if (GetDescription((Enum)values.GetValue(i)).ToLower() == description.ToLower())
                {
                    return (Enum)values.GetValue(i);
                }
            }
            if (throwErrorIfNotFound)
            {
                throw new Exception("Description not found in Enum type");
            }
            else
            {
                // Activator yields the enum's default zero value, whether or not a member is
                // defined for it.
                return (Enum)Activator.CreateInstance(enumType);
            }
        }
        /// <summary>
        /// Returns the enumarator by the description. If not found, returns 0.
        /// </summary>
        public static Enum GetByDescriptionContains(Type enumType, string description, bool throwErrorIfNotFound = true)
        {
            Array values = Enum.GetValues(enumType);
            for (int i = 0; i < values.Length; i++)
            {
                // Takes the first value whose description contains the text, so "act" picks
                // whichever of "Active" and "Inactive" has the lower value, and an empty string
                // matches the first value.
                if (GetDescription((Enum)values.GetValue(i)).ToLower().Contains(description.ToLower()))
                {
                    return (Enum)values.GetValue(i);
                }
            }
            if (throwErrorIfNotFound)
            {
                throw new Exception("Description not found in Enum type");
            }
            else
            {
                return (Enum)Enum.ToObject(enumType, 0);
            }
        }
        /// <summary>
        /// Returns a list of the enumerator descriptions.
        /// </summary>
        public static List<string> GetDescriptions(Type enumType)
        {
            // One entry per value in GetValues order; aliases sharing a value each add an entry.
            Array values = Enum.GetValues(enumType);
            List<string> lst = new List<string>(values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                lst.Add(GetDescription((Enum)values.GetValue(i)));
            }
            return lst;
        }

        /// <summary>
        /// Binds a Full enumerator description to a List Control.
        /// </summary>
        public static void LoadControl(System.Windows.Forms.ListControl ctrl, Type enumType)
        {
            LoadControl(ctrl, enumType, false);
        }
        /// <summary>
        /// Binds a Full enumerator description to a List Control.
        /// </summary>
        public static void LoadControl(System.Windows.Forms.ListControl ctrl, Type enumType, bool bAddEmpty)
        {
            try
            {
                List<ListItem> items = BuildList(enumType, bAddEmpty);
                ctrl.ValueMember = "Value";
                ctrl.DisplayMember = "Description";
                // The display and value member names are set before DataSource. Any exception,
                // such as a type that is not an enum, is swallowed without a report.
                ctrl.DataSource = items;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Binds a Full enumerator description to a DataGridViewComboBoxColumn.
        /// </summary>
        public static void LoadControl(System.Windows.Forms.DataGridViewComboBoxColumn ctrl, Type enumType, bool bAddEmpty)
        {
            try
            {
                List<ListItem> items = BuildList(enumType, bAddEmpty);
                ctrl.ValueMember = "Value";
                ctrl.DisplayMember = "Description";
                // Same binding as the ListControl overload, applied to a grid combo column; errors
                // are likewise swallowed.
                ctrl.DataSource = items;
            }
            catch
            {
            }
        }

        private static List<ListItem> BuildList(Type enumType, bool bAddEmpty)
        {
            Array arrType = Enum.GetValues(enumType);
            // Create a list with the enum values and descriptions
            List<ListItem> items = new List<ListItem>(arrType.Length);
            // Negative values are left out. Each value goes through Convert.ToInt32, which throws
            // for values outside Int32 range; the LoadControl callers swallow that.
            foreach (object el in arrType)
                if (Convert.ToInt32(el) >= 0)
                    items.Add(new ListItem(Convert.ToInt32(el), GetDescription((Enum)el)));

            if (bAddEmpty)
            {
                // The blank entry takes -1 at the top, a value no listed item can have since
                // negatives were skipped.
                items.Insert(0, new ListItem(-1, ""));
            }
            return items;
        }

        public static void LoadControl(System.Web.UI.WebControls.ListControl ctrl, Type enumType, bool addEmpty = false)
        {
            // Unlike the WinForms overloads, this keeps negative values, adds a blank item whose
            // text and value are both empty, and lets exceptions propagate.
            ctrl.Items.Clear();
            if (addEmpty) ctrl.Items.Add("");

            System.Collections.ArrayList arrType = new System.Collections.ArrayList(Enum.GetValues(enumType));
            for (int i = 0; i < arrType.Count; i++)
            {
                ctrl.Items.Add(new System.Web.UI.WebControls.ListItem(EnumDescription.GetDescription((Enum)arrType[i]), Convert.ToInt32(arrType[i]).ToString()));
            }
            // Selects the first item, which is the blank one when addEmpty is set; an empty list
            // clears the selection instead.
            if (ctrl.Items.Count > 0)
                ctrl.SelectedIndex = 0;
            else
                ctrl.ClearSelection();
        }
    }
}
