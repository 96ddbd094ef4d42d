/*
 * Exercises the enum helpers on three sample enums. EnumDescription handles text lookups and fills
 * WinForms, grid-column and System.Web list controls, OrderAttribute and HiddenInControlsAttribute
 * order and hide members, and FlagsAttributeHelper detects [Flags]. eColour mixes described and
 * undescribed members with a negative value. ePriority mixes explicit orders, unordered members
 * and a hidden one. eRights combines flags with orders and one description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public enum eColour
    {
        [EnumDescription("Dark red")] Red = 1,
        [EnumDescription("Sky blue")] Blue = 2,
        Green = 3,
        Unknown = -1
    }

    public enum ePriority
    {
        [Order(2)] Low = 1,
        [Order(1)] High = 2,
        [HiddenInControls] Internal = 3,
        Medium = 4,
        Alpha = 5
    }

    [Flags]
    public enum eRights
    {
        [Order(5), EnumDescription("May read")] Read = 1,
        [Order(1)] Write = 2,
        [Order(3)] Exec = 4
    }

    public class EnumTests
    {
        [Fact]
        public void U8_DescriptionsAndLoadControl()
        {
            Assert.Equal("Dark red", EnumDescription.GetDescription(eColour.Red));
            Assert.Equal("Green", EnumDescription.GetDescription(eColour.Green));
            // Lookup by description ignores case.
            Assert.Equal(eColour.Blue, EnumDescription.GetByDescription<eColour>("SKY BLUE"));
            // A member with no description is found by its name, again ignoring case.
            Assert.Equal(eColour.Green, EnumDescription.GetByDescription(typeof(eColour), "green"));
            // This is a substring match: "red" lies inside "Dark red".
            Assert.Equal(eColour.Red, EnumDescription.GetByDescriptionContains(typeof(eColour), "red"));
            // Assert.Throws requires exactly System.Exception, not a subclass, when no member
            // matches.
            Assert.Throws<Exception>(() => EnumDescription.GetByDescription<eColour>("nothing"));
            Assert.True(EnumDescription.HasDescription(eColour.Blue));
            Assert.False(EnumDescription.HasDescription(eColour.Green));
            // A combination counts as described when any member has a description; here Read does.
            Assert.True(EnumDescription.HasDescription(eRights.Read | eRights.Exec));
            // Neither Write nor Exec has a description.
            Assert.False(EnumDescription.HasDescription(eRights.Write | eRights.Exec));
            // The stable OrderBy moves "Unknown" to the end, so the check does not depend on where
            // the negative member is returned, while the other three keep their returned order.
            Assert.Equal(new[] { "Dark red", "Sky blue", "Green", "Unknown" }, EnumDescription.GetDescriptions(typeof(eColour)).OrderBy(d => d == "Unknown").ToArray());

            using (var form = new Form())
            {
                var cmb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                var lst = new ListBox { Top = 30 };
                form.Controls.AddRange(new Control[] { cmb, lst });
                form.Show();

                // Negative values stay out of WinForms lists; the empty item takes -1.
                EnumDescription.LoadControl(cmb, typeof(eColour), true);
                // Four items: the three non-negative members plus the empty item.
                Assert.Equal(4, cmb.Items.Count);
                // SelectedValue is matched against each item's value, and 2 is Blue.
                cmb.SelectedValue = 2;
                Assert.Equal("Sky blue", cmb.Text);
                // Here -1 selects the empty item; Unknown, also -1, is not in the list.
                cmb.SelectedValue = -1;
                Assert.Equal("", cmb.Text);

                // With no flag argument no empty item is added, as the three texts show.
                EnumDescription.LoadControl(lst, typeof(eColour));
                Assert.Equal(new[] { "Dark red", "Sky blue", "Green" }, lst.Items.Cast<object>().Select(lst.GetItemText).ToArray());

                form.Close();
            }

            // Mono's grid cell does not map values through the column's list, so the list is read.
            using (var col = new DataGridViewComboBoxColumn())
            {
                // The column gets a list of ListItem as its DataSource, bound by Value and
                // Description. The negative member is left out here too.
                EnumDescription.LoadControl(col, typeof(eColour), false);
                Assert.Equal(new[] { "1 Dark red", "2 Sky blue", "3 Green" }, ((IEnumerable<ListItem>)col.DataSource).Select(i => i.Value + " " + i.Description).ToArray());
                Assert.Equal("Value", col.ValueMember);
                Assert.Equal("Description", col.DisplayMember);
            }

            var ddl = new System.Web.UI.WebControls.DropDownList();
            // This pre-existing item must be cleared, since "old" is absent from the texts
            // asserted below.
            ddl.Items.Add("old");
            EnumDescription.LoadControl(ddl, typeof(eColour), true);
            // Unlike the WinForms lists, the System.Web list keeps the negative member.
            Assert.Equal(new[] { "", "Dark red", "Sky blue", "Green", "Unknown" }, ddl.Items.Cast<System.Web.UI.WebControls.ListItem>().Select(i => i.Text).OrderBy(t => t == "Unknown").ToArray());
            Assert.Equal("2", ddl.Items.FindByText("Sky blue").Value);
            Assert.Equal("-1", ddl.Items.FindByText("Unknown").Value);
            // The leading empty item is the selected one.
            Assert.Equal(0, ddl.SelectedIndex);
        }

        [Fact]
        public void U9_OrderHiddenAndFlags()
        {
            // First come High (order 1) and Low (order 2), then the unordered members by name:
            // Alpha, then Medium. Internal is hidden and left out.
            Assert.Equal(new[] { ePriority.High, ePriority.Low, ePriority.Alpha, ePriority.Medium }, OrderAttribute.GetOrderedEnumerable<ePriority>().ToArray());
            // Passing false keeps hidden members, so Internal falls alphabetically between Alpha
            // and Medium.
            Assert.Equal(new[] { ePriority.High, ePriority.Low, ePriority.Alpha, ePriority.Internal, ePriority.Medium }, OrderAttribute.GetOrderedEnumerable<ePriority>(false).ToArray());
            // A type that is not an enum is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => OrderAttribute.GetOrderedEnumerable<int>());
            Assert.True(HiddenInControlsAttribute.IsHidden(ePriority.Internal));
            // The 7 is the fallback returned for a member without an Order attribute.
            Assert.Equal(7, OrderAttribute.GetOrder(ePriority.Medium, 7));

            // A combination takes the order of its lowest-ordered member; a single member its own.
            Assert.Equal(3, OrderAttribute.GetLowestOrder(eRights.Read | eRights.Exec));
            Assert.Equal(5, OrderAttribute.GetLowestOrder(eRights.Read));
            // Of the orders 5, 1 and 3, Write's order 1 is lowest.
            Assert.Equal(eRights.Write, OrderAttribute.GetLowestOrderFlag(eRights.Read | eRights.Write | eRights.Exec));

            // The helper accepts an enum value as well as a Type, as the next line shows.
            Assert.True(FlagsAttributeHelper.IsFlagsDefined(eRights.Read));
            Assert.False(FlagsAttributeHelper.IsFlagsDefined(typeof(ePriority)));
        }
    }
}
