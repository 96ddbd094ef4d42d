using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace Nordator.Utilities.Configuration {
    public class ComponentConfiguration {

        /// <summary>
        /// Configurações de conexão que serão utilizadas por padrão por qualquer outro
        /// <see cref="ComponentConfiguration"/> que seja criada sem nome de componente explícito.
        /// </summary>
        public const string GLOBAL_COMPONENT_NAME = "Geral";

        private Encryption crypt;
        private string componentName;
        private string componentDescr;
        /// <summary>
        /// Inicializa uma nova instância de que esta classe que utilizará o nome
        /// <see cref="GLOBAL_COMPONENT_NAME"/> como nome do componente. E ainda <see cref="UseMainConfiguration"/> será <see cref="true"/>.
        /// </summary>
        public ComponentConfiguration() 
            : this(GLOBAL_COMPONENT_NAME, null){}
        /// <summary>
        /// Inicializa uma nova instancia desta classe com um nome de componente e onde <see cref="UseMainConfiguration"/> será <see cref="true"/> caso o nome seja intefinalmente diferente dem <see cref="GLOBAL_COMPONENT_NAME"/>
        /// </summary>
        /// <param name="_componentName"></param>
        public ComponentConfiguration(string _componentName)
            : this(_componentName, null) { }
        // Dicionário para armazenar o valor da configuração quando <see cref="UseAppStorage"/> seja falso.
        private Dictionary<string, object> memStorage = new Dictionary<string, object>();
        /// <summary>
        /// Inicializa uma nova instancia desta classe
        /// </summary>
        /// <param name="_componentName"></param>
        /// <param name="_componentDescription"></param>
        public ComponentConfiguration(string _componentName, string _componentDescription) {
            crypt = new Encryption("<ENCRYPTION_KEY>");
            this.Name = _componentName;
            this.Description =  _componentDescription;
            this.ConnectionStringTimeoutSeconds = 15;
            this.UseAppStorage = true;
        }


        /// <summary>
        /// Indica se deve ser realizado o salvamento após cada <see cref="set"/> de propiedades desta configuração.
        /// E que sejam armazendas no <see cref="ApplicationStorage.Current"/>
        /// </summary>
        public bool AutoSave { get; set; }

        /// <summary>
        /// Obtém ou define o tempo limite de conexão. Apenas para SQL Server
        /// <para>Default: 15s</para>
        /// </summary>
        [System.ComponentModel.DefaultValue(15)]
        public int ConnectionStringTimeoutSeconds { get; set; }

        /// <summary>
        /// Indica se esta classe vai armazenar suas configurações no <see cref="ApplicationStorage"/> (Arquivo DAT).
        /// O padrão é <see cref="true"/>.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool UseAppStorage { get; set; }


        /// <summary>
        /// Nome do componente (Classe/ Formulário) a que esta configuração está destinada.
        /// </summary>
        public string Name {
            get { return this.componentName; }
            set {
                if (value.IsEmpty()) throw new Exception("Invalid parameter");
                this.componentName = value;
            }
        }

        /// <summary>
        /// Descrição do componente (Classe/ Formulário) a que esta configuração está destinada.
        /// </summary>
        public string Description {
            get { return this.componentDescr; }
            set { this.componentDescr = value ?? this.Name; }
        }

        /// <summary>
        /// Obtém ou define se este classe deve usar a configuração principal ou utilizar suas proprias.
        /// Por padrão este valor é Usar Main. Mas caso <see cref="Name"/> ou o mesmo que -> Geral. então Deverá ser <see cref="false"/>
        /// obrigatóriamente.
        /// </summary>
        public bool UseMainConfiguration {
            get {
                object val = this.GetFromStorage("UseMainConfiguration");
                return val==null || (bool)val;
            }
            set { this.SetOnStorage("UseMainConfiguration", value); }
        }

        /// <summary>
        /// Obtém ou define a data provider que será utilizada, caso esperado para o Database Name
        /// </summary>
        public eComponentDataProvider DataProvider {
            get {
                object val = this.GetFromStorage("DataProvider");
                if (val != null) return (eComponentDataProvider)val;
                return eComponentDataProvider.Default;
            }
            set {
                this.SetOnStorage("DataProvider", value);
            }
        }

        /// <summary>
        /// Obtém a String de conexão baseada nos parametros deste componente.
        /// (Depende da propriedade <see cref="DataProvider"/>
        /// </summary>
        public string ConnectionString {
            get {
                if (this.UseMainConfiguration && this.Name != GLOBAL_COMPONENT_NAME) {
                    return null;
                }
                string connStr = null;
                switch (this.DataProvider) {
                    case eComponentDataProvider.SqlServerCe:
                        connStr = "Data Source = " + this.Server + ";";
                        break;
                    case eComponentDataProvider.SqlServer:
                        connStr = string.Format("Server={0};Database={1};Trusted_Connection={2};", this.Server, this.Database, this.IntegratedAuthentication);
                        if (!this.IntegratedAuthentication) {
                            connStr += "User ID=" + this.Username + ";" + "Password=" + this.Password + ";";
                        }
                        connStr += "Connect Timeout=" + this.ConnectionStringTimeoutSeconds;
                        break;
                    case eComponentDataProvider.OleDb:
                    case eComponentDataProvider.OleDbOracle:
                        if ((this.Database ?? string.Empty).IndexOf(".udl", StringComparison.InvariantCultureIgnoreCase)>0) {
                            connStr = "File Name=" + this.Database + ";";
                        } else if (this.DataProvider == eComponentDataProvider.OleDbOracle) {
                            connStr = "Provider=" + (Win32.Is64BitProcess ? "OraOLEDB.Oracle.1" : "MSDAORA.1") + ";Data Source=" + this.Database + ";";
                            if (this.IntegratedAuthentication) {
                                connStr += Win32.Is64BitProcess ? "OSAuthent=1" : "Integrated Security=Yes";
                            }
                        } else {
                            connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.Database + ";";
                            if (!this.SystemDatabase.IsEmpty()) {
                                connStr += "Jet OLEDB:System database=" + this.SystemDatabase + ";";
                            }
                        }
                        if (!this.Username.IsEmpty()) {
                            connStr += "User Id=" + this.Username + ";";
                        }
                        if (!this.Password.IsEmpty()) {
                            connStr += "Password=" + this.Password + ";";
                        }
                        break;
                    case eComponentDataProvider.OleDbAccess:
                        connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.Database + ";";
                        if (!this.Password.IsEmpty()) {
                            connStr += "Jet OLEDB:Database Password=" + this.Password + ";";
                        }
                        break;
                    case eComponentDataProvider.Odbc:
                    case eComponentDataProvider.OdbcDataDirect:
                    case eComponentDataProvider.OdbcFireBird:
                        connStr = "DSN=" + this.Database + ";";
                        if (!this.Username.IsEmpty()) {
                            connStr += "Uid=" + this.Username + ";";
                        }
                        if (!this.Password.IsEmpty()) {
                            connStr += "Password=" + this.Password + ";";
                        }
                        break;
                }
                return connStr;
            }
        }

        /// <summary>
        /// Obtém ou define o servidor da conexão.
        /// </summary>
        public string Server {
            get {
                object val = GetFromStorage("Server");
                if (val == null && this.DataProvider == eComponentDataProvider.SqlServer) {
                    val = GetFromStorage("SQLServer_Server");
                } else if ((this.DataProvider == eComponentDataProvider.Odbc || this.DataProvider == eComponentDataProvider.OdbcDataDirect || this.DataProvider == eComponentDataProvider.OdbcFireBird) && val == null) {
                    val = GetFromStorage("ODBC_DataSourceName");
                }
                return (string)val;
            }
            set { SetOnStorage("Server", value); }
        }
        /// <summary>
        /// Obtém ou define o banco de dados de destido da conexão.
        /// </summary>
        public string Database {
            get {
                object val = GetFromStorage("Database");
                if (val == null && (this.DataProvider == eComponentDataProvider.SqlServerCe || this.DataProvider == eComponentDataProvider.SqlServer)) {
                    val = GetFromStorage("SQLServer_Database");
                } else if ((this.DataProvider == eComponentDataProvider.OleDb || this.DataProvider == eComponentDataProvider.OleDbOracle || this.DataProvider == eComponentDataProvider.OleDbAccess) && val == null) {
                    val = GetFromStorage("OleDb_Database");
                }
                return (string)val;
            }
            set { SetOnStorage("Database", value); }
        }
        /// <summary>
        /// Obtém ou define o Database do sistema, para bancos como Acess e outros do provider OleDb
        /// </summary>
        public string SystemDatabase {
            get {
                object val = GetFromStorage("SystemDatabase");
                if (val == null) {
                    val = GetFromStorage("OleDb_SystemDatabase");
                }
                if (val == null && this.DataProvider == eComponentDataProvider.OleDb) {
                    val = GetFromStorage("SQLServer_Database");
                }
                return (string)val;
            }
            set { SetOnStorage("SystemDatabase", value); }
        }
        /// <summary>
        /// Obtém ou define o indicativo de SQL user with windows autentication
        /// </summary>
        public bool IntegratedAuthentication {
            get {
                object val = this.GetFromStorage("IntegratedAuthentication");
                if (val == null && this.DataProvider == eComponentDataProvider.SqlServer) {
                    val = GetFromStorage("SQLServer_IntegratedAuthentication");
                }
                return val != null && (bool)val;
            }
            set { this.SetOnStorage("IntegratedAuthentication", value); }
        }

        /// <summary>
        /// Obtém ou define o nome do usuário
        /// </summary>
        public string Username {
            get {
                object val = this.GetFromStorage("Username");
                string decrypted = null;
                if (val != null) {
                    this.crypt.TryDecrypt((string)val,out decrypted);
                }
                
                return decrypted;
            }
            set { this.SetOnStorage("Username", this.crypt.Encrypt(value)); }
        }
        /// <summary>
        /// Obtém ou define a senha para acesso aos dados.
        /// </summary>
        public string Password {
            get {
                object val = this.GetFromStorage("Password");
                string decrypted = null;
                if (val != null) {
                    this.crypt.TryDecrypt((string)val, out decrypted);
                }

                return decrypted;
            }
            set { this.SetOnStorage("Password", this.crypt.Encrypt(value)); }
        }
        /// <summary>
        /// Obtém ou define se o acesso a conexão deve ser persistente. DESCONTINUADO.
        /// </summary>
        public bool PersistentConnection {
            get {
                object val = this.GetFromStorage("PersistenConnection");
                return val != null && (bool)val;
            }
            set { this.SetOnStorage("PersistenConnection", value); }
        }

        /// <summary>
        /// Obtém um vallor específico definido no Storage do componente atual.
        /// </summary>
        /// <param name="key">Chave</param>
        /// <returns></returns>
        private object GetFromStorage(string key) {
            key = key + "." + this.componentName;
            if (this.UseAppStorage) {
                if (ApplicationStorage.Current.ContainsKey(key)) {
                    return ApplicationStorage.Current[key];
                }
            } else {
                if (this.memStorage.ContainsKey(key)) return memStorage[key];
            }
            return null;
        }
        /// <summary>
        /// Define um valor específico no storage do componente atual.
        /// </summary>
        /// <param name="key">Chave</param>
        /// <param name="value">Valor</param>
        private void SetOnStorage(string key, object value) {
            key = key + "." + this.componentName;
            if (this.UseAppStorage) {
                ApplicationStorage.Current[key] = value;
                if (this.AutoSave) {
                    ApplicationStorage.Current.Save();
                }
            } else {
                if (this.memStorage.ContainsKey(key)) memStorage[key] = value;
                else memStorage.Add(key, value);
            }
        }

        /// <summary>
        /// Faz reload deste componente apenas.
        /// </summary>
        public void Reload() {
            if (this.UseAppStorage) {
                ApplicationStorage.Current.ReLoad();
            }
        }

    }
}
