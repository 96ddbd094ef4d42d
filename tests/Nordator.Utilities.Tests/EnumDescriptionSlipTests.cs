/*
 * Pins down how EnumDescription handles [Flags] enums and the enum eTipoDuracao. A combined value
 * is described by joining its members' descriptions with commas, and a member with no description
 * falls back to its name. A contains-lookup that finds nothing returns the enum's zero value.
 * LoadControl fills both a WinForms ComboBox and a System.Web DropDownList, and the WinForms check
 * runs on a shown form.
 */
using System;
using System.Windows.Forms;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class EnumDescriptionSlipTests
    {
        [Flags]
        public enum Parts
        {
            [EnumDescription("Alpha")] A = 1,
            [EnumDescription("Beta")] B = 2,
            C = 4
        }

        [Flags]
        public enum Rights
        {
            [EnumDescription("Nenhuma")] None = 0,
            [EnumDescription("Leitura")] Read = 1,
            [EnumDescription("Escrita")] Write = 2
        }

        // Issue 13 item 2: the zero member matches the value 0 alone.
        [Fact]
        public void U8_FlagsZeroMemberOnlyDescribesZero()
        {
            // The expected text lists descriptions alphabetically, so Escrita comes before Leitura
            // even though Write has the higher value, and the zero member None is not included in
            // the combination.
            Assert.Equal("Escrita, Leitura", EnumDescription.GetDescription(Rights.Read | Rights.Write));
            Assert.Equal("Nenhuma", EnumDescription.GetDescription(Rights.None));
            Assert.Equal(Rights.Read, EnumDescription.GetByDescription<Rights>("Leitura"));
        }

        // Issue 6 items 1 and 2.
        [Fact]
        public void U8_FlagsDescriptionsAndZeroWhenNotFound()
        {
            Assert.Equal("Alpha, Beta", EnumDescription.GetDescription(Parts.A | Parts.B));
            // C has no EnumDescription, so its member name "C" stands in for a description.
            Assert.Equal("Alpha, C", EnumDescription.GetDescription(Parts.A | Parts.C));
            // Parts declares no zero member, yet the not-found result is still (Parts)0.
            Assert.Equal((Parts)0, EnumDescription.GetByDescriptionContains(typeof(Parts), "zzz", false));
            Assert.Equal((eTipoDuracao)0, EnumDescription.GetByDescriptionContains(typeof(eTipoDuracao), "zzz", false));
        }

        // Issue 6 item 3: byte-based enums load into WinForms and System.Web list controls.
        [Fact]
        public void U8_LoadControlWithByteEnum()
        {
            using (var form = new Form())
            {
                var combo = new ComboBox();
                form.Controls.Add(combo);
                form.Show();
                // Passing true adds an empty item, which is why this combo holds 9 items and the
                // web list, loaded without the flag, holds 8. The empty item also shifts WinForms
                // indices by one, so value 3 ("Meses") sits at index 3 here and at index 2 in the
                // web list.
                EnumDescription.LoadControl(combo, typeof(eTipoDuracao), true);
                Assert.Equal(9, combo.Items.Count);
                Assert.Equal(3, ((ListItem)combo.Items[3]).Value);
                Assert.Equal("Meses", combo.GetItemText(combo.Items[3]));
                form.Close();
            }

            var web = new System.Web.UI.WebControls.DropDownList();
            EnumDescription.LoadControl(web, typeof(eTipoDuracao));
            Assert.Equal(8, web.Items.Count);
            // The web list stores values as strings, while the combo holds ListItem objects with
            // int values.
            Assert.Equal("3", web.Items[2].Value);
            Assert.Equal("Meses", web.Items[2].Text);
        }
    }
}
