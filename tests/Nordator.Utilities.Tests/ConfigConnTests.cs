/*
 * Checks the connection settings dialog frmConfigConn against a temporary settings file. It must
 * show a component's stored values, save edits and global settings back to the file, and show the
 * apply-all button only for the main node. The modal test works from an Application.Idle handler,
 * which runs once the dialog's message loop starts. That handler finds controls by name, clicks
 * Save and closes the dialog if still open. Both tests point ApplicationStorage at a unique file,
 * then reset the path and delete the file in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.Configuration;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ConfigConnTests
    {
        [Fact]
        public void U49_DialogShowsComponentAndSaves()
        {
            // A fresh GUID in the name keeps each run's settings apart.
            string file = Path.Combine(Path.GetTempPath(), "nordator-u49-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                // Without a path the file would be named after the test runner next to its binaries.
                ApplicationStorage.SettingsFilePath = file;
                // Seeds one global value so the grid has a stored value to show and keep.
                ApplicationStorage.Current["Other_Settings_Timeout"] = "30";
                var comp = new ComponentConfiguration("Stock", "Stock module")
                {
                    UseMainConfiguration = false,
                    DataProvider = eComponentDataProvider.SqlServer,
                    Server = "srv1",
                    Database = "stockdb",
                };
                // Writes the seeded settings to the temporary file before the dialog opens.
                ApplicationStorage.Current.Save();

                string shownServer = null, shownProvider = null, shownName = null;
                int otherRows = -1;
                DialogResult result;
                using (var frm = new frmConfigConn("Main"))
                {
                    frm.AddComponentConfig(comp);
                    // Two global settings are registered, one with a stored value and one without,
                    // which gives the grid its two rows.
                    frm.AddGlobalConfig("Language");
                    frm.AddGlobalConfig("Timeout");
                    EventHandler idle = null;
                    // The handler removes itself first, so it runs once though Idle fires
                    // repeatedly; its finally closes the dialog so ShowDialog returns even if a
                    // lookup throws.
                    idle = (s, e) =>
                    {
                        Application.Idle -= idle;
                        try
                        {
                            var tree = (TreeView)frm.Controls.Find("treeComponents", true)[0];
                            // Selecting the component's node under the main node loads its fields
                            // into the editors read below.
                            tree.SelectedNode = tree.Nodes[0].Nodes[0];
                            var txtServer = (TextBox)frm.Controls.Find("txtSQLServerName", true)[0];
                            shownServer = txtServer.Text;
                            shownProvider = frm.Controls.Find("cmbProvider", true)[0].Text;
                            shownName = frm.Controls.Find("lblComponentName", true)[0].Text;
                            // Edited before Save, so the file should then hold srv2.
                            txtServer.Text = "srv2";
                            var grid = (DataGrid)frm.Controls.Find("grdOtherValues", true)[0];
                            otherRows = ((System.Data.DataView)grid.DataSource).Count;
                            ((Button)frm.Controls.Find("cmdSave", true)[0]).PerformClick();
                        }
                        finally
                        {
                            // Save may already have closed the dialog; closing only while visible
                            // avoids a second Close.
                            if (frm.Visible) frm.Close();
                        }
                    };
                    Application.Idle += idle;
                    result = frm.ShowDialog();
                }

                Assert.Equal("srv1", shownServer);
                Assert.Equal("SQL Server / MSDE", shownProvider);
                Assert.Equal("Stock module", shownName);
                // Both global settings appear in the grid, including the one with no value yet.
                Assert.Equal(2, otherRows);
                Assert.Equal(DialogResult.OK, result);

                // Reading the file afresh shows what Save wrote.
                ApplicationStorage.SettingsFilePath = file;
                Assert.Equal("srv2", new ComponentConfiguration("Stock").Server);
                Assert.Equal("30", ApplicationStorage.Current["Other_Settings_Timeout"]);
                Assert.True(ApplicationStorage.Current.ContainsKey("Other_Settings_Language"));
                // Language was never given a value, yet Save writes it as a key with a null value.
                Assert.Null(ApplicationStorage.Current["Other_Settings_Language"]);
            }
            finally
            {
                // Clearing the path returns ApplicationStorage to its default file for later
                // tests.
                ApplicationStorage.SettingsFilePath = null;
                File.Delete(file);
            }
        }

        [Fact]
        public void U49_ApplyAllShowsForTheMainComponentAlone()
        {
            string file = Path.Combine(Path.GetTempPath(), "nordator-u49-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                ApplicationStorage.SettingsFilePath = file;
                var comp = new ComponentConfiguration("Stock", "Stock module") { UseMainConfiguration = false };
                ApplicationStorage.Current.Save();

                using (var frm = new frmConfigConn("Main"))
                {
                    frm.AddComponentConfig(comp);
                    // Show, not ShowDialog, keeps control in the test so it can select nodes
                    // directly.
                    frm.Show();
                    var tree = (TreeView)frm.Controls.Find("treeComponents", true)[0];
                    var applyAll = frm.Controls.Find("cmdApplyAll", true)[0];
                    // The main node and its child both keep the Default provider.
                    tree.SelectedNode = tree.Nodes[0];
                    tree.SelectedNode = tree.Nodes[1];
                    tree.SelectedNode = tree.Nodes[0];
                    // With the main node selected the button shows; on its child component it is
                    // hidden.
                    Assert.True(applyAll.Visible);
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Assert.False(applyAll.Visible);
                    frm.Close();
                }
            }
            finally
            {
                ApplicationStorage.SettingsFilePath = null;
                File.Delete(file);
            }
        }
    }
}
