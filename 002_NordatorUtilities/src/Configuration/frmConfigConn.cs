/*
 * Builds a tree whose root node carries the main "Geral" ComponentConfiguration, with child nodes
 * added by callers and a separate "Other Config." node, and edits whichever configuration is
 * selected. Selecting a node sets curComponent, and every control's change handler writes its
 * value straight into that object, so edits land in memory at once rather than at save time. Free
 * settings are read from ApplicationStorage keys prefixed "Other_Settings_" into a DataTable shown
 * in the grid. Save writes those rows back under the same prefix, calls ApplicationStorage.Save
 * and closes the form with an OK result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using Nordator.Utilities.SystemManagement;

namespace Nordator.Utilities.Configuration
{
    public partial class frmConfigConn : Form
    {
        /// <summary>
        /// The configuration the panel edits; every TextChanged and CheckedChanged handler writes
        /// into it, so it must be set before any of those handlers can fire.
        /// </summary>
        private ComponentConfiguration curComponent;
        /// <summary>
        /// Table name "OtherValues" matches the grid table style's MappingName, which is what
        /// applies the styled Setting and Value columns.
        /// </summary>
        private readonly DataTable dtOtherValues;

        #region Criar ComboBox

        public frmConfigConn(string mainComponentDescription = null, bool reload = true)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            cmbProvider.Items.Clear();

            // Each item's Value is the provider enum as an int, which lets ListItem.FindItem
            // select an entry from a configuration's DataProvider.
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.Default, ""));
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.SqlServer, "SQL Server / MSDE"));
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.OleDb, "Jet OleDb"));
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.OleDbAccess, "Access OleDb"));
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.OleDbOracle, "Oracle OleDb"));
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.Odbc, "Odbc"));
            cmbProvider.Items.Add(new ListItem((int)eComponentDataProvider.OdbcFireBird, "Odbc FireBird"));

            // The name "Geral" marks the main configuration; later code compares Name with it to
            // hide chkUseMainComponent and to show cmdApplyAll.
            var comp = new ComponentConfiguration("Geral", mainComponentDescription);
            componentsNode = new TreeNode("Components")
            {
                Tag = comp
            };
            this.treeComponents.Nodes.Add(this.componentsNode);
            this.treeComponents.SelectedNode = this.componentsNode;

            this.dtOtherValues = new DataTable("OtherValues");
            this.dtOtherValues.Columns.Add("Setting", typeof(string));
            this.dtOtherValues.Columns.Add("Value", typeof(string));

            // With reload false the keys are read from whatever the storage already holds in
            // memory.
            if (reload)
                ApplicationStorage.Current.ReLoad();

            foreach (string sKey in ApplicationStorage.Current.Keys)
            {
                if (sKey.StartsWith("Other_Settings_") == false)
                    continue;

                DataRow dRow = this.dtOtherValues.NewRow();
                // The prefix is stripped for display, e.g. "Other_Settings_Timeout" shows as
                // "Timeout"; cmdSave_Click adds it back.
                dRow["Setting"] = sKey.Replace("Other_Settings_", string.Empty);
                dRow["Value"] = ApplicationStorage.Current[sKey, ""];
                this.dtOtherValues.Rows.Add(dRow);
            }

            // Rows added later through AddGlobalConfig appear in the grid because the view tracks
            // the table.
            var viewOtherValues = new DataView(this.dtOtherValues);
            this.grdOtherValues.DataSource = viewOtherValues;

            // The Tag here is a string, so AfterSelect routes this node by identity rather than by
            // the type test.
            this.nodeOtherValues = new TreeNode
            {
                Tag = "Other Config.",
                Text = "Other Config."
            };
            this.treeComponents.Nodes.Add(this.nodeOtherValues);


        }

        #endregion

        /// <summary>
        /// Child nodes must carry a ComponentConfiguration Tag, because cmdApplyAll_Click casts
        /// every child's Tag to that type.
        /// </summary>
        public void AddComponentConfig(ComponentConfiguration comp)
        {
            var compNode = new TreeNode
            {
                Text = comp.Description,
                Tag = comp
            };
            this.componentsNode.Nodes.Add(compNode);
            compNode.EnsureVisible();
        }

        readonly System.Windows.Forms.TreeNode componentsNode;
        readonly System.Windows.Forms.TreeNode nodeOtherValues;

        private void treeComponents_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                // The type test is exact, so a subclass of ComponentConfiguration would not load;
                // a node with no Tag throws, and the exception is shown by HandleErro.
                if (e.Node.Tag.GetType() == typeof(ComponentConfiguration))
                    this.LoadComponentConfig((ComponentConfiguration)e.Node.Tag);
                else if (Equals(e.Node, nodeOtherValues))
                    this.LoadOtherValuesConfig();
            }
            catch (Exception ex)
            {
                this.HandleErro(ex);
            }
        }

        /// <summary>
        /// Adds an empty row only when the prefixed key is absent from storage; its DBNull value is
        /// saved as null by cmdSave_Click.
        /// </summary>
        public void AddGlobalConfig(string key)
        {
            if (ApplicationStorage.Current.ContainsKey("Other_Settings_" + key) == false)
            {
                var rw = this.dtOtherValues.NewRow();
                rw["Setting"] = key;
                rw["Value"] = DBNull.Value;
                this.dtOtherValues.Rows.Add(rw);
            }
        }

        /// <summary>
        /// Assigning each control fires its change handler, which writes the trimmed value back
        /// into curComponent; setting SelectedIndex also runs cmbProvider_SelectedIndexChanged,
        /// which lays out the panels, but only when the index actually changes, so the handler is
        /// called directly when the new configuration keeps the index.
        /// </summary>
        private void LoadComponentConfig(ComponentConfiguration compConfig)
        {
            this.pnlComponent.Visible = true;
            this.pnlOtherValues.Visible = false;

            this.curComponent = compConfig;
            this.lblComponentName.Text = compConfig.Description;

            int providerIndex = ListItem.FindItem(this.cmbProvider, (int)this.curComponent.DataProvider);
            if (providerIndex >= 0 && providerIndex == this.cmbProvider.SelectedIndex)
                this.cmbProvider_SelectedIndexChanged(this.cmbProvider, EventArgs.Empty);
            this.cmbProvider.SelectedIndex = providerIndex;
            this.chkUseMainComponent.Visible = this.curComponent.Name != "Geral";
            // For "Geral" this forces the box off, and its handler then stores
            // UseMainConfiguration = false on the main configuration.
            this.chkUseMainComponent.Checked = this.curComponent.Name != "Geral" && this.curComponent.UseMainConfiguration;
            this.txtUsername.Text = this.curComponent.Username;
            this.txtPassword.Text = this.curComponent.Password;

            this.txtSQLServerName.Text = this.curComponent.Server;
            this.txtSQLBDName.Text = this.curComponent.Database;
            this.optAuthSSPI.Checked = this.curComponent.IntegratedAuthentication;
            this.optAuthManual.Checked = !this.curComponent.IntegratedAuthentication;

            // The SQL, OLE DB and ODBC boxes all show and write the same Database property, so
            // whichever panel is visible edits one shared value.
            this.txtOleDbDatabase.Text = this.curComponent.Database;
            this.txtOleDbSystemDatabase.Text = this.curComponent.SystemDatabase;

            this.txtODBC_DataSourceName.Text = this.curComponent.Database;

            this.chkPersistent.Checked = this.curComponent.PersistentConnection;
        }

        private void LoadOtherValuesConfig()
        {
            // cmdApplyAll is hidden here and becomes visible again only when
            // cmbProvider_SelectedIndexChanged runs for "Geral".
            this.pnlComponent.Visible = this.cmdApplyAll.Visible = false;
            this.pnlOtherValues.Visible = this.grdOtherValues.Visible = true;
        }

        private void cmdExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void cmbProvider_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any provider without a case below is stored back as Default, so an unlisted value
            // never survives a selection.
            this.curComponent.DataProvider = (eComponentDataProvider)((ListItem)this.cmbProvider.SelectedItem).Value;

            switch (this.curComponent.DataProvider)
            {
                case eComponentDataProvider.SqlServer:
                    // All provider panels sit at the same spot, so the login panel is moved under
                    // the one in use; pnlSQLServer at Top 44 with height 78 gives Bottom 122, so
                    // pnlUserPass.Top becomes 122.
                    this.pnlUserPass.Top = this.pnlSQLServer.Bottom;
                    break;
                case eComponentDataProvider.OleDb:
                case eComponentDataProvider.OleDbOracle:
                case eComponentDataProvider.OleDbAccess:
                    this.pnlUserPass.Top = this.pnlOleDb.Bottom;
                    break;
                case eComponentDataProvider.Odbc:
                case eComponentDataProvider.OdbcDataDirect:
                case eComponentDataProvider.OdbcFireBird:
                    this.pnlUserPass.Top = this.pnlODBC.Bottom;
                    break;
                default:
                    this.curComponent.DataProvider = eComponentDataProvider.Default;
                    this.pnlUserPass.Top = this.pnlODBC.Bottom;
                    break;
            }

            this.pnlSQLServer.Visible = this.curComponent.DataProvider == eComponentDataProvider.SqlServer;
            this.pnlOleDb.Visible =  this.curComponent.DataProvider == eComponentDataProvider.OleDb || 
                                     this.curComponent.DataProvider == eComponentDataProvider.OleDbOracle ||
                                     this.curComponent.DataProvider == eComponentDataProvider.OleDbAccess;
        
            // The system database row is shown only for plain Jet OleDb, not for the Access or
            // Oracle variants.
            this.txtOleDbSystemDatabase.Visible = this.cmdBrowseSys.Visible = this.lblOleDbSystemDB.Visible = this.curComponent.DataProvider == eComponentDataProvider.OleDb;

            this.pnlODBC.Visible = this.curComponent.DataProvider == eComponentDataProvider.Odbc ||
                                    this.curComponent.DataProvider == eComponentDataProvider.OdbcFireBird ||
                                    this.curComponent.DataProvider == eComponentDataProvider.OdbcDataDirect;

            // The main configuration always shows its definition panel, whatever its
            // UseMainConfiguration flag holds.
            this.pnlDefComponente.Visible = !this.curComponent.UseMainConfiguration || this.curComponent.Name == "Geral";

            // Login fields show for SQL Server with manual authentication, or for any provider
            // that is neither SQL Server nor Default.
            this.pnlUserPass.Visible = (this.curComponent.DataProvider == eComponentDataProvider.SqlServer && this.curComponent.IntegratedAuthentication == false) ||
                                        this.curComponent.DataProvider != eComponentDataProvider.SqlServer && this.curComponent.DataProvider != eComponentDataProvider.Default;
            // Access OleDb keeps the password field but hides the username.
            this.lblUsername.Visible = this.txtUsername.Visible = !(this.curComponent.DataProvider == eComponentDataProvider.OleDbAccess);

            this.chkPersistent.Visible = this.curComponent.DataProvider != eComponentDataProvider.Default;
            this.cmdApplyAll.Visible = this.curComponent.Name == "Geral";
        }

        private void chkUseMainComponent_CheckedChanged(object sender, System.EventArgs e)
        {
            this.curComponent.UseMainConfiguration = this.chkUseMainComponent.Checked;
            // Unlike the provider handler, this does not exempt "Geral"; the checkbox is hidden
            // for it, so only child components reach here.
            this.pnlDefComponente.Visible = !this.curComponent.UseMainConfiguration;
        }

        private void txtSQLServerName_TextChanged(object sender, System.EventArgs e)
        {
            // Server, database and username are trimmed, while the password handler keeps the text
            // exactly as typed.
            curComponent.Server = txtSQLServerName.Text.Trim();
        }

        private void txtSQLBDName_TextChanged(object sender, System.EventArgs e)
        {
            curComponent.Database = txtSQLBDName.Text.Trim();
        }

        private void txtUsername_TextChanged(object sender, System.EventArgs e)
        {
            curComponent.Username = txtUsername.Text.Trim();
        }

        private void txtPassword_TextChanged(object sender, System.EventArgs e)
        {
            curComponent.Password = txtPassword.Text;
        }

        private void chkPersistent_CheckedChanged(object sender, System.EventArgs e)
        {
            curComponent.PersistentConnection = chkPersistent.Checked;
        }

        private void txtOleDbDatabase_TextChanged(object sender, System.EventArgs e)
        {
            this.curComponent.Database = txtOleDbDatabase.Text.Trim();

            // A match at index 0 does not count; "C:\x.udl" finds ".udl" at index 4, so the system
            // database controls are disabled because the UDL file supplies the connection.
            bool udlDatabase = this.txtOleDbDatabase.Text.IndexOf(".udl", StringComparison.InvariantCultureIgnoreCase) > 0;

            this.lblOleDbSystemDB.Enabled = !udlDatabase;
            this.txtOleDbSystemDatabase.Enabled = !udlDatabase;
            this.cmdBrowseSys.Enabled = !udlDatabase;
        }

        private void txtOleDbSystemDatabase_TextChanged(object sender, System.EventArgs e)
        {
            this.curComponent.SystemDatabase = txtOleDbSystemDatabase.Text.Trim();
        }

        private void txtODBC_DataSourceName_TextChanged(object sender, System.EventArgs e)
        {
            this.curComponent.Database = txtODBC_DataSourceName.Text.Trim();
        }

        private void cmdBrowseBD_Click(object sender, System.EventArgs e)
        {
            this.openFileMDB.FileName = this.txtOleDbDatabase.Text;
            this.openFileMDB.ShowDialog(this);
            // The dialog result is ignored; after Cancel, FileName still holds the text set above,
            // so the box is reassigned its own value unless that was empty.
            if (openFileMDB.FileName != "")
            {
                this.txtOleDbDatabase.Text = this.openFileMDB.FileName;	
            }
        }

        private void cmdBrowseSys_Click(object sender, System.EventArgs e)
        {
            this.openFileMDW.FileName = txtOleDbSystemDatabase.Text;
            this.openFileMDW.ShowDialog(this);
            if (openFileMDW.FileName != "")
            {
                this.txtOleDbSystemDatabase.Text = this.openFileMDW.FileName;
            }
        }

        private void cmdApplyAll_Click(object sender, System.EventArgs e)
        {
            // Only child nodes are changed; the "Geral" configuration in the root Tag is left as
            // it is, and the open panel is not refreshed.
            if (this.componentsNode.Nodes != null)
            {
                foreach (TreeNode node in this.componentsNode.Nodes)
                    ((ComponentConfiguration)(node).Tag).UseMainConfiguration = true;
            }
        }

        private void HandleErro(Exception ex)
        {
            System.Windows.Forms.MessageBox.Show("An error has occurred: \r\n" + ex.Message, "Nordator - Connection Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void optAuth_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons share this handler and it fires on uncheck as well as check, so
            // the stored flag always follows the SSPI button.
            this.curComponent.IntegratedAuthentication = optAuthSSPI.Checked;
            if (curComponent.DataProvider == eComponentDataProvider.SqlServer)
            {
                pnlUserPass.Visible =  !curComponent.IntegratedAuthentication;
            }
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            try
            {

                // Every row is written back under the prefix, with DBNull values stored as null.
                foreach (DataRow rw in dtOtherValues.Rows)
                    ApplicationStorage.Current["Other_Settings_" + rw["Setting"].ToString()] = (rw.IsNull("Value")
                                                                                                    ? null
                                                                                                    : rw["Value"].
                                                                                                          ToString());
                ApplicationStorage.Current.Save();

                // The dialog closes with OK only after Save returns; if anything throws, the form
                // stays open and shows the message.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                this.HandleErro(ex);
            }
        }

        private void cmdGetTracer_Click(object sender, EventArgs e)
        {
            // The call takes nothing from the form, so it does not depend on which node is
            // selected.
            WinTraceListener.Attach();
        }
    }

}
