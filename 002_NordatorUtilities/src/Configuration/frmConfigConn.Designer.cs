namespace Nordator.Utilities.Configuration
{
    partial class frmConfigConn
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeComponents = new System.Windows.Forms.TreeView();
            this.pnlComponent = new System.Windows.Forms.Panel();
            this.pnlDefComponente = new System.Windows.Forms.Panel();
            this.pnlOleDb = new System.Windows.Forms.FlowLayoutPanel();
            this.lblOleDbDatabase = new System.Windows.Forms.Label();
            this.txtOleDbDatabase = new System.Windows.Forms.TextBox();
            this.cmdBrowseBD = new System.Windows.Forms.Button();
            this.lblOleDbSystemDB = new System.Windows.Forms.Label();
            this.txtOleDbSystemDatabase = new System.Windows.Forms.TextBox();
            this.cmdBrowseSys = new System.Windows.Forms.Button();
            this.pnlSQLServer = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSQLServerName = new System.Windows.Forms.Label();
            this.txtSQLBDName = new System.Windows.Forms.TextBox();
            this.lblSQLBDName = new System.Windows.Forms.Label();
            this.txtSQLServerName = new System.Windows.Forms.TextBox();
            this.lblSQLAuth = new System.Windows.Forms.Label();
            this.optAuthManual = new System.Windows.Forms.RadioButton();
            this.optAuthSSPI = new System.Windows.Forms.RadioButton();
            this.pnlODBC = new System.Windows.Forms.Panel();
            this.txtODBC_DataSourceName = new System.Windows.Forms.TextBox();
            this.lblODBC_DataSourceName = new System.Windows.Forms.Label();
            this.chkPersistent = new System.Windows.Forms.CheckBox();
            this.cmbProvider = new System.Windows.Forms.ComboBox();
            this.lblProvider = new System.Windows.Forms.Label();
            this.pnlUserPass = new System.Windows.Forms.FlowLayoutPanel();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkUseMainComponent = new System.Windows.Forms.CheckBox();
            this.lblComponentName = new System.Windows.Forms.Label();
            this.lblComponent = new System.Windows.Forms.Label();
            this.cmdApplyAll = new System.Windows.Forms.Button();
            this.openFileMDB = new System.Windows.Forms.OpenFileDialog();
            this.openFileMDW = new System.Windows.Forms.OpenFileDialog();
            this.openFileEXE = new System.Windows.Forms.OpenFileDialog();
            this.pnlOtherValues = new System.Windows.Forms.Panel();
            this.grdOtherValues = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.lblSoftwareConfig = new System.Windows.Forms.Label();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdExit = new System.Windows.Forms.Button();
            this.cmdGetTracer = new System.Windows.Forms.Button();
            this.pnlComponent.SuspendLayout();
            this.pnlDefComponente.SuspendLayout();
            this.pnlOleDb.SuspendLayout();
            this.pnlSQLServer.SuspendLayout();
            this.pnlODBC.SuspendLayout();
            this.pnlUserPass.SuspendLayout();
            this.pnlOtherValues.SuspendLayout();
            (
            (System.ComponentModel.ISupportInitialize)(this.grdOtherValues)).BeginInit();
            this.SuspendLayout();
            // 
            // treeComponents
            // 
            this.treeComponents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeComponents.Font = new System.Drawing.Font("Verdana", 7.5F);
            this.treeComponents.HideSelection = false;
            this.treeComponents.Location = new System.Drawing.Point(8, 7);
            this.treeComponents.Name = "treeComponents";
            this.treeComponents.Scrollable = false;
            this.treeComponents.Size = new System.Drawing.Size(128, 113);
            this.treeComponents.TabIndex = 0;
            this.treeComponents.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeComponents_AfterSelect);
            // 
            // pnlComponent
            // 
            this.pnlComponent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlComponent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlComponent.Controls.Add(this.pnlDefComponente);
            this.pnlComponent.Controls.Add(this.chkUseMainComponent);
            this.pnlComponent.Controls.Add(this.lblComponentName);
            this.pnlComponent.Controls.Add(this.lblComponent);
            this.pnlComponent.Location = new System.Drawing.Point(142, 7);
            this.pnlComponent.Name = "pnlComponent";
            this.pnlComponent.Size = new System.Drawing.Size(340, 281);
            this.pnlComponent.TabIndex = 1;
            this.pnlComponent.Visible = false;
            // 
            // pnlDefComponente
            // 
            this.pnlDefComponente.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDefComponente.Controls.Add(this.pnlSQLServer);
            this.pnlDefComponente.Controls.Add(this.pnlODBC);
            this.pnlDefComponente.Controls.Add(this.pnlOleDb);
            this.pnlDefComponente.Controls.Add(this.chkPersistent);
            this.pnlDefComponente.Controls.Add(this.cmbProvider);
            this.pnlDefComponente.Controls.Add(this.lblProvider);
            this.pnlDefComponente.Controls.Add(this.pnlUserPass);
            this.pnlDefComponente.Location = new System.Drawing.Point(8, 64);
            this.pnlDefComponente.Name = "pnlDefComponente";
            this.pnlDefComponente.Size = new System.Drawing.Size(326, 206);
            this.pnlDefComponente.TabIndex = 9;
            // 
            // pnlOleDb
            // 
            this.pnlOleDb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOleDb.Controls.Add(this.lblOleDbDatabase);
            this.pnlOleDb.Controls.Add(this.txtOleDbDatabase);
            this.pnlOleDb.Controls.Add(this.cmdBrowseBD);
            this.pnlOleDb.Controls.Add(this.lblOleDbSystemDB);
            this.pnlOleDb.Controls.Add(this.txtOleDbSystemDatabase);
            this.pnlOleDb.Controls.Add(this.cmdBrowseSys);
            this.pnlOleDb.Location = new System.Drawing.Point(12, 44);
            this.pnlOleDb.Name = "pnlOleDb";
            this.pnlOleDb.Size = new System.Drawing.Size(314, 52);
            this.pnlOleDb.TabIndex = 20;
            // 
            // lblOleDbDatabase
            // 
            this.lblOleDbDatabase.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Bold);
            this.lblOleDbDatabase.Location = new System.Drawing.Point(3, 3);
            this.lblOleDbDatabase.Margin = new System.Windows.Forms.Padding(3);
            this.lblOleDbDatabase.Name = "lblOleDbDatabase";
            this.lblOleDbDatabase.Size = new System.Drawing.Size(93, 19);
            this.lblOleDbDatabase.TabIndex = 9;
            this.lblOleDbDatabase.Text = "Database/UDL";
            this.lblOleDbDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOleDbDatabase
            // 
            this.txtOleDbDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOleDbDatabase.Location = new System.Drawing.Point(102, 3);
            this.txtOleDbDatabase.Name = "txtOleDbDatabase";
            this.txtOleDbDatabase.Size = new System.Drawing.Size(183, 20);
            this.txtOleDbDatabase.TabIndex = 8;
            this.txtOleDbDatabase.TextChanged += new System.EventHandler(this.txtOleDbDatabase_TextChanged);
            // 
            // cmdBrowseBD
            // 
            this.cmdBrowseBD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlOleDb.SetFlowBreak(this.cmdBrowseBD, true);
            this.cmdBrowseBD.Font = new System.Drawing.Font("Verdana", 7.5F);
            this.cmdBrowseBD.Location = new System.Drawing.Point(288, 3);
            this.cmdBrowseBD.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cmdBrowseBD.Name = "cmdBrowseBD";
            this.cmdBrowseBD.Size = new System.Drawing.Size(26, 20);
            this.cmdBrowseBD.TabIndex = 9;
            this.cmdBrowseBD.Text = "...";
            this.cmdBrowseBD.UseVisualStyleBackColor = true;
            this.cmdBrowseBD.Click += new System.EventHandler(this.cmdBrowseBD_Click);
            // 
            // lblOleDbSystemDB
            // 
            this.lblOleDbSystemDB.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblOleDbSystemDB.Location = new System.Drawing.Point(3, 29);
            this.lblOleDbSystemDB.Margin = new System.Windows.Forms.Padding(3);
            this.lblOleDbSystemDB.Name = "lblOleDbSystemDB";
            this.lblOleDbSystemDB.Size = new System.Drawing.Size(93, 19);
            this.lblOleDbSystemDB.TabIndex = 10;
            this.lblOleDbSystemDB.Text = "System DB";
            this.lblOleDbSystemDB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOleDbSystemDatabase
            // 
            this.txtOleDbSystemDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOleDbSystemDatabase.Location = new System.Drawing.Point(102, 29);
            this.txtOleDbSystemDatabase.Name = "txtOleDbSystemDatabase";
            this.txtOleDbSystemDatabase.Size = new System.Drawing.Size(183, 20);
            this.txtOleDbSystemDatabase.TabIndex = 10;
            this.txtOleDbSystemDatabase.TextChanged += new System.EventHandler(this.txtOleDbSystemDatabase_TextChanged);
            // 
            // cmdBrowseSys
            // 
            this.cmdBrowseSys.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlOleDb.SetFlowBreak(this.cmdBrowseSys, true);
            this.cmdBrowseSys.Font = new System.Drawing.Font("Verdana", 7.5F);
            this.cmdBrowseSys.Location = new System.Drawing.Point(288, 29);
            this.cmdBrowseSys.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cmdBrowseSys.Name = "cmdBrowseSys";
            this.cmdBrowseSys.Size = new System.Drawing.Size(26, 20);
            this.cmdBrowseSys.TabIndex = 11;
            this.cmdBrowseSys.Text = "...";
            this.cmdBrowseSys.UseVisualStyleBackColor = true;
            this.cmdBrowseSys.Click += new System.EventHandler(this.cmdBrowseSys_Click);
            // 
            // pnlSQLServer
            // 
            this.pnlSQLServer.Controls.Add(this.lblSQLServerName);
            this.pnlSQLServer.Controls.Add(this.txtSQLServerName);
            this.pnlSQLServer.Controls.Add(this.lblSQLBDName);
            this.pnlSQLServer.Controls.Add(this.txtSQLBDName);
            this.pnlSQLServer.Controls.Add(this.lblSQLAuth);
            this.pnlSQLServer.Controls.Add(this.optAuthManual);
            this.pnlSQLServer.Controls.Add(this.optAuthSSPI);
            this.pnlSQLServer.Location = new System.Drawing.Point(12, 44);
            this.pnlSQLServer.Name = "pnlSQLServer";
            this.pnlSQLServer.Size = new System.Drawing.Size(288, 78);
            this.pnlSQLServer.TabIndex = 7;
            // 
            // lblSQLServerName
            // 
            this.lblSQLServerName.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblSQLServerName.Location = new System.Drawing.Point(3, 3);
            this.lblSQLServerName.Margin = new System.Windows.Forms.Padding(3);
            this.lblSQLServerName.Name = "lblSQLServerName";
            this.lblSQLServerName.Size = new System.Drawing.Size(93, 19);
            this.lblSQLServerName.TabIndex = 9;
            this.lblSQLServerName.Text = "Server";
            this.lblSQLServerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSQLBDName
            // 
            this.pnlSQLServer.SetFlowBreak(this.txtSQLBDName, true);
            this.txtSQLBDName.Location = new System.Drawing.Point(102, 29);
            this.txtSQLBDName.Name = "txtSQLBDName";
            this.txtSQLBDName.Size = new System.Drawing.Size(183, 20);
            this.txtSQLBDName.TabIndex = 4;
            this.txtSQLBDName.Text = "SolsariaMED";
            this.txtSQLBDName.TextChanged += new System.EventHandler(this.txtSQLBDName_TextChanged);
            // 
            // lblSQLBDName
            // 
            this.lblSQLBDName.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblSQLBDName.Location = new System.Drawing.Point(3, 29);
            this.lblSQLBDName.Margin = new System.Windows.Forms.Padding(3);
            this.lblSQLBDName.Name = "lblSQLBDName";
            this.lblSQLBDName.Size = new System.Drawing.Size(93, 19);
            this.lblSQLBDName.TabIndex = 10;
            this.lblSQLBDName.Text = "Database";
            this.lblSQLBDName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSQLServerName
            // 
            this.pnlSQLServer.SetFlowBreak(this.txtSQLServerName, true);
            this.txtSQLServerName.Location = new System.Drawing.Point(102, 3);
            this.txtSQLServerName.Name = "txtSQLServerName";
            this.txtSQLServerName.Size = new System.Drawing.Size(128, 20);
            this.txtSQLServerName.TabIndex = 3;
            this.txtSQLServerName.Text = "(local)";
            this.txtSQLServerName.TextChanged += new System.EventHandler(this.txtSQLServerName_TextChanged);
            // 
            // lblSQLAuth
            // 
            this.lblSQLAuth.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblSQLAuth.Location = new System.Drawing.Point(3, 55);
            this.lblSQLAuth.Margin = new System.Windows.Forms.Padding(3);
            this.lblSQLAuth.Name = "lblSQLAuth";
            this.lblSQLAuth.Size = new System.Drawing.Size(93, 19);
            this.lblSQLAuth.TabIndex = 6;
            this.lblSQLAuth.Text = "Authorization";
            this.lblSQLAuth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // optAuthManual
            // 
            this.optAuthManual.Location = new System.Drawing.Point(102, 57);
            this.optAuthManual.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.optAuthManual.Name = "optAuthManual";
            this.optAuthManual.Size = new System.Drawing.Size(64, 16);
            this.optAuthManual.TabIndex = 5;
            this.optAuthManual.Text = "Manual";
            this.optAuthManual.CheckedChanged += new System.EventHandler(this.optAuth_CheckedChanged);
            // 
            // optAuthSSPI
            // 
            this.pnlSQLServer.SetFlowBreak(this.optAuthSSPI, true);
            this.optAuthSSPI.Location = new System.Drawing.Point(172, 57);
            this.optAuthSSPI.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.optAuthSSPI.Name = "optAuthSSPI";
            this.optAuthSSPI.Size = new System.Drawing.Size(54, 16);
            this.optAuthSSPI.TabIndex = 6;
            this.optAuthSSPI.Text = "SSPI";
            this.optAuthSSPI.CheckedChanged += new System.EventHandler(this.optAuth_CheckedChanged);
            // 
            // pnlODBC
            // 
            this.pnlODBC.Controls.Add(this.txtODBC_DataSourceName);
            this.pnlODBC.Controls.Add(this.lblODBC_DataSourceName);
            this.pnlODBC.Location = new System.Drawing.Point(12, 44);
            this.pnlODBC.Name = "pnlODBC";
            this.pnlODBC.Size = new System.Drawing.Size(313, 26);
            this.pnlODBC.TabIndex = 21;
            // 
            // txtODBC_DataSourceName
            // 
            this.txtODBC_DataSourceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtODBC_DataSourceName.Location = new System.Drawing.Point(102, 3);
            this.txtODBC_DataSourceName.Name = "txtODBC_DataSourceName";
            this.txtODBC_DataSourceName.Size = new System.Drawing.Size(183, 20);
            this.txtODBC_DataSourceName.TabIndex = 15;
            this.txtODBC_DataSourceName.TextChanged += new System.EventHandler(this.txtODBC_DataSourceName_TextChanged);
            // 
            // lblODBC_DataSourceName
            // 
            this.lblODBC_DataSourceName.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblODBC_DataSourceName.Location = new System.Drawing.Point(3, 3);
            this.lblODBC_DataSourceName.Name = "lblODBC_DataSourceName";
            this.lblODBC_DataSourceName.Size = new System.Drawing.Size(88, 19);
            this.lblODBC_DataSourceName.TabIndex = 9;
            this.lblODBC_DataSourceName.Text = "DSN";
            this.lblODBC_DataSourceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkPersistent
            // 
            this.chkPersistent.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.chkPersistent.Location = new System.Drawing.Point(114, 184);
            this.chkPersistent.Name = "chkPersistent";
            this.chkPersistent.Size = new System.Drawing.Size(186, 16);
            this.chkPersistent.TabIndex = 25;
            this.chkPersistent.Text = "Persistent connection";
            this.chkPersistent.CheckedChanged += new System.EventHandler(this.chkPersistent_CheckedChanged);
            // 
            // cmbProvider
            // 
            this.cmbProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProvider.Location = new System.Drawing.Point(114, 12);
            this.cmbProvider.Name = "cmbProvider";
            this.cmbProvider.Size = new System.Drawing.Size(163, 20);
            this.cmbProvider.TabIndex = 2;
            this.cmbProvider.SelectedIndexChanged += new System.EventHandler(this.cmbProvider_SelectedIndexChanged);
            // 
            // lblProvider
            // 
            this.lblProvider.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblProvider.Location = new System.Drawing.Point(15, 12);
            this.lblProvider.Name = "lblProvider";
            this.lblProvider.Size = new System.Drawing.Size(76, 20);
            this.lblProvider.TabIndex = 5;
            this.lblProvider.Text = "Provider";
            this.lblProvider.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlUserPass
            // 
            this.pnlUserPass.Controls.Add(this.lblUsername);
            this.pnlUserPass.Controls.Add(this.txtUsername);
            this.pnlUserPass.Controls.Add(this.lblPassword);
            this.pnlUserPass.Controls.Add(this.txtPassword);
            this.pnlUserPass.Location = new System.Drawing.Point(12, 130);
            this.pnlUserPass.Name = "pnlUserPass";
            this.pnlUserPass.Size = new System.Drawing.Size(288, 51);
            this.pnlUserPass.TabIndex = 22;
            // 
            // lblUsername
            // 
            this.lblUsername.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblUsername.Location = new System.Drawing.Point(3, 3);
            this.lblUsername.Margin = new System.Windows.Forms.Padding(3);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(93, 19);
            this.lblUsername.TabIndex = 21;
            this.lblUsername.Text = "Username";
            this.lblUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUsername
            // 
            this.pnlUserPass.SetFlowBreak(this.txtUsername, true);
            this.txtUsername.Location = new System.Drawing.Point(102, 3);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(128, 20);
            this.txtUsername.TabIndex = 20;
            this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            // 
            // lblPassword
            // 
            this.lblPassword.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.lblPassword.Location = new System.Drawing.Point(3, 29);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(3);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(93, 19);
            this.lblPassword.TabIndex = 22;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPassword
            // 
            this.pnlUserPass.SetFlowBreak(this.txtPassword, true);
            this.txtPassword.Location = new System.Drawing.Point(102, 29);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(128, 20);
            this.txtPassword.TabIndex = 23;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // chkUseMainComponent
            // 
            this.chkUseMainComponent.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.chkUseMainComponent.Location = new System.Drawing.Point(28, 44);
            this.chkUseMainComponent.Name = "chkUseMainComponent";
            this.chkUseMainComponent.Size = new System.Drawing.Size(296, 16);
            this.chkUseMainComponent.TabIndex = 1;
            this.chkUseMainComponent.Text = "Use definitions from main component";
            this.chkUseMainComponent.CheckedChanged += new System.EventHandler(this.chkUseMainComponent_CheckedChanged);
            // 
            // lblComponentName
            //
            this.lblComponentName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblComponentName.Location = new System.Drawing.Point(108, 16);
            this.lblComponentName.Name = "lblComponentName";
            this.lblComponentName.Size = new System.Drawing.Size(216, 16);
            this.lblComponentName.TabIndex = 8;
            // 
            // lblComponent
            // 
            this.lblComponent.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblComponent.Location = new System.Drawing.Point(16, 16);
            this.lblComponent.Name = "lblComponent";
            this.lblComponent.Size = new System.Drawing.Size(92, 16);
            this.lblComponent.TabIndex = 7;
            this.lblComponent.Text = "Component:";
            // 
            // cmdApplyAll
            // 
            this.cmdApplyAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdApplyAll.BackColor = System.Drawing.Color.LightSteelBlue;
            this.cmdApplyAll.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.cmdApplyAll.Location = new System.Drawing.Point(20, 132);
            this.cmdApplyAll.Name = "cmdApplyAll";
            this.cmdApplyAll.Size = new System.Drawing.Size(112, 39);
            this.cmdApplyAll.TabIndex = 4;
            this.cmdApplyAll.Text = "&Apply to all Components";
            this.cmdApplyAll.UseVisualStyleBackColor = true;
            this.cmdApplyAll.Click += new System.EventHandler(this.cmdApplyAll_Click);
            // 
            // openFileMDB
            // 
            this.openFileMDB.Filter = "Bases de Dados MS Access|*.mdb;*.accdb|Todos os ficheiros|*.*";
            // 
            // openFileMDW
            // 
            this.openFileMDW.Filter = "Bases de Dados de Sistema MS Access|*.mdw|Todos os ficheiros|*.*";
            // 
            // openFileEXE
            // 
            this.openFileEXE.Filter = "EXE Files|*.exe";
            // 
            // pnlOtherValues
            // 
            this.pnlOtherValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOtherValues.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlOtherValues.Controls.Add(this.grdOtherValues);
            this.pnlOtherValues.Controls.Add(this.lblSoftwareConfig);
            this.pnlOtherValues.Location = new System.Drawing.Point(142, 7);
            this.pnlOtherValues.Name = "pnlOtherValues";
            this.pnlOtherValues.Size = new System.Drawing.Size(340, 281);
            this.pnlOtherValues.TabIndex = 23;
            this.pnlOtherValues.Visible = false;
            // 
            // grdOtherValues
            // 
            this.grdOtherValues.CaptionVisible = false;
            this.grdOtherValues.DataMember = "";
            this.grdOtherValues.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grdOtherValues.Location = new System.Drawing.Point(12, 44);
            this.grdOtherValues.Name = "grdOtherValues";
            this.grdOtherValues.PreferredColumnWidth = 150;
            this.grdOtherValues.Size = new System.Drawing.Size(312, 224);
            this.grdOtherValues.TabIndex = 8;
            this.grdOtherValues.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle1});
            this.grdOtherValues.Visible = false;
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.White;
            this.dataGridTableStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridTableStyle1.DataGrid = this.grdOtherValues;
            this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dataGridTextBoxColumn1,
            this.dataGridTextBoxColumn2});
            this.dataGridTableStyle1.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dataGridTableStyle1.HeaderBackColor = System.Drawing.Color.SteelBlue;
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.Color.White;
            this.dataGridTableStyle1.MappingName = "OtherValues";
            this.dataGridTableStyle1.SelectionBackColor = System.Drawing.Color.MidnightBlue;
            this.dataGridTableStyle1.SelectionForeColor = System.Drawing.Color.White;
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.HeaderText = "Setting";
            this.dataGridTextBoxColumn1.MappingName = "Setting";
            this.dataGridTextBoxColumn1.Width = 75;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            this.dataGridTextBoxColumn2.HeaderText = "Value";
            this.dataGridTextBoxColumn2.MappingName = "Value";
            this.dataGridTextBoxColumn2.Width = 200;
            // 
            // lblSoftwareConfig
            // 
            this.lblSoftwareConfig.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSoftwareConfig.Location = new System.Drawing.Point(16, 16);
            this.lblSoftwareConfig.Name = "lblSoftwareConfig";
            this.lblSoftwareConfig.Size = new System.Drawing.Size(308, 16);
            this.lblSoftwareConfig.TabIndex = 7;
            this.lblSoftwareConfig.Text = "Software Configuration";
            this.lblSoftwareConfig.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSave.BackColor = System.Drawing.Color.LightSteelBlue;
            this.cmdSave.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.cmdSave.Location = new System.Drawing.Point(488, 7);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(97, 34);
            this.cmdSave.TabIndex = 30;
            this.cmdSave.Text = "&Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // cmdExit
            // 
            this.cmdExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdExit.BackColor = System.Drawing.Color.LightSteelBlue;
            this.cmdExit.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.cmdExit.Location = new System.Drawing.Point(488, 43);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(97, 34);
            this.cmdExit.TabIndex = 31;
            this.cmdExit.Text = "&Exit";
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // cmdGetTracer
            // 
            this.cmdGetTracer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdGetTracer.BackColor = System.Drawing.Color.LightSteelBlue;
            this.cmdGetTracer.Font = new System.Drawing.Font("Verdana", 7.5F, System.Drawing.FontStyle.Bold);
            this.cmdGetTracer.Location = new System.Drawing.Point(488, 254);
            this.cmdGetTracer.Name = "cmdGetTracer";
            this.cmdGetTracer.Size = new System.Drawing.Size(97, 34);
            this.cmdGetTracer.TabIndex = 32;
            this.cmdGetTracer.Text = "Tracer";
            this.cmdGetTracer.UseVisualStyleBackColor = true;
            this.cmdGetTracer.Click += new System.EventHandler(this.cmdGetTracer_Click);
            // 
            // frmConfigConn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(597, 299);
            this.Controls.Add(this.cmdGetTracer);
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.treeComponents);
            this.Controls.Add(this.cmdApplyAll);
            this.Controls.Add(this.pnlComponent);
            this.Controls.Add(this.pnlOtherValues);
            this.Font = new System.Drawing.Font("Verdana", 7.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfigConn";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Components Configuration";
            this.pnlComponent.ResumeLayout(false);
            this.pnlDefComponente.ResumeLayout(false);
            this.pnlOleDb.ResumeLayout(false);
            this.pnlOleDb.PerformLayout();
            this.pnlSQLServer.ResumeLayout(false);
            this.pnlSQLServer.PerformLayout();
            this.pnlODBC.ResumeLayout(false);
            this.pnlODBC.PerformLayout();
            this.pnlUserPass.ResumeLayout(false);
            this.pnlUserPass.PerformLayout();
            this.pnlOtherValues.ResumeLayout(false);
            (
            (System.ComponentModel.ISupportInitialize)(this.grdOtherValues)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeComponents;
        private System.Windows.Forms.Label lblProvider;
        private System.Windows.Forms.ComboBox cmbProvider;
        private System.Windows.Forms.Label lblComponent;
        private System.Windows.Forms.Label lblComponentName;
        private System.Windows.Forms.CheckBox chkUseMainComponent;
        private System.Windows.Forms.RadioButton optAuthSSPI;
        private System.Windows.Forms.Label lblSQLAuth;
        private System.Windows.Forms.RadioButton optAuthManual;
        private System.Windows.Forms.TextBox txtSQLServerName;
        private System.Windows.Forms.Label lblSQLServerName;
        private System.Windows.Forms.Label lblSQLBDName;
        private System.Windows.Forms.TextBox txtSQLBDName;
        private System.Windows.Forms.FlowLayoutPanel pnlSQLServer;
        private System.Windows.Forms.Panel pnlDefComponente;
        private System.Windows.Forms.FlowLayoutPanel pnlOleDb;
        private System.Windows.Forms.Label lblOleDbDatabase;
        private System.Windows.Forms.Button cmdBrowseBD;
        private System.Windows.Forms.Button cmdBrowseSys;
        private System.Windows.Forms.TextBox txtOleDbSystemDatabase;
        private System.Windows.Forms.TextBox txtOleDbDatabase;
        private System.Windows.Forms.TextBox txtODBC_DataSourceName;
        private System.Windows.Forms.Label lblODBC_DataSourceName;
        private System.Windows.Forms.OpenFileDialog openFileMDB;
        private System.Windows.Forms.OpenFileDialog openFileMDW;
        private System.Windows.Forms.Panel pnlODBC;
        private System.Windows.Forms.Button cmdApplyAll;
        private System.Windows.Forms.FlowLayoutPanel pnlUserPass;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Panel pnlComponent;
        private System.Windows.Forms.OpenFileDialog openFileEXE;
        private System.Windows.Forms.Panel pnlOtherValues;
        private System.Windows.Forms.Label lblSoftwareConfig;
        private System.Windows.Forms.DataGrid grdOtherValues;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
        private System.Windows.Forms.Label lblOleDbSystemDB;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdExit;
        private System.Windows.Forms.Button cmdGetTracer;
        private System.Windows.Forms.CheckBox chkPersistent;
    }
}
