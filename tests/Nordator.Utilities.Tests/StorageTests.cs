/*
 * Checks that ApplicationStorage saves to and reloads from a settings file, and that UserStorage
 * keeps values between two runs of a separate program. It also checks that ComponentConfiguration
 * keeps connection settings in ApplicationStorage with the password not stored as given, and
 * builds a connection string for each data provider. Each test gets its own temporary settings
 * file through SettingsFilePath, and Dispose clears that path and deletes the file.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.CSharp;
using Nordator.Utilities.Configuration;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps tests from reading each other's settings file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "nordator-settings-" + Guid.NewGuid().ToString("N") + ".dat");

        public StorageTests()
        {
            // Under the test runner the entry assembly is the runner, so the settings go to a
            // temporary file.
            ApplicationStorage.SettingsFilePath = file;
        }

        public void Dispose()
        {
            ApplicationStorage.SettingsFilePath = null;
            // File.Delete does not throw when the file was never written.
            File.Delete(file);
        }

        [Fact]
        public void U28_ApplicationStorageSavesAndReloads()
        {
            var storage = ApplicationStorage.Current;
            storage["Server"] = "db01";
            // A value of only spaces is stored but read back as missing, so the lookup with a
            // default returns "default".
            storage["Blank"] = " ";
            storage.Save();

            // Assigning the path again drops the cached instance, so Current is loaded fresh from
            // the saved file.
            ApplicationStorage.SettingsFilePath = file;
            Assert.NotSame(storage, ApplicationStorage.Current);
            Assert.Equal("db01", ApplicationStorage.Current["Server"]);
            Assert.Equal("default", ApplicationStorage.Current["Blank", "default"]);
            Assert.Equal("default", ApplicationStorage.Current["Missing", "default"]);

            ApplicationStorage.Current["Server"] = "changed";
            ApplicationStorage.Current["Unsaved"] = 1;
            // ReLoad restores the saved "Server" value but keeps the unsaved key. The file's
            // values are laid over the loaded ones rather than replacing them all.
            ApplicationStorage.Current.ReLoad();
            Assert.Equal("db01", ApplicationStorage.Current["Server"]);
            Assert.Equal(1, ApplicationStorage.Current["Unsaved"]);
        }

        [Fact]
        public void U28_SettingsFileNamingOtherTypesIsNotRead()
        {
            // The settings file holds text, flags and this library's enums; a file that names
            // any other type is refused.
            using (var fs = File.Create(file))
                new BinaryFormatter().Serialize(fs, new Hashtable { { "Server", new Version(1, 0) } });
            // Loading happens on first access to Current, so the refusal shows up there.
            Assert.Throws<SerializationException>(() => ApplicationStorage.Current);
        }

        /// <summary>
        /// Compiled into its own executable. The "save" run stores 42 and a null entry; any other
        /// argument returns the stored count when the null entry and the missing-key default behave
        /// as expected, and -1 otherwise.
        /// </summary>
        private const string ProbeSource = @"
using Nordator.Utilities.Configuration;
static class UserStorageProbe
{
    static int Main(string[] args)
    {
        UserStorage storage = UserStorage.Current;
        if (args[0] == ""save"")
        {
            storage[""count""] = 42;
            storage[""empty""] = null;
            storage.Save();
            return 0;
        }
        // A key saved with a null value is present, so its default is not used.
        return storage[""empty"", ""default""] == null && (string)storage[""missing"", ""default""] == ""default"" ? (int)storage[""count""] : -1;
    }
}";

        [Fact]
        public void U28_UserStorageSavesAndReloadsAcrossRuns()
        {
            // UserStorage names its file after the entry assembly, which the test runner's domain
            // lacks, so each run is a small program executed in a domain of its own.
            string dir = Path.Combine(Path.GetTempPath(), "nordator-userstorage-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "NordatorUserStorageProbe.exe");
            try
            {
                // The probe references the library by its file location, and the executable is
                // written into the temporary directory.
                var options = new CompilerParameters(new[] { "System.dll", typeof(UserStorage).Assembly.Location }, exe) { GenerateExecutable = true };
                var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, ProbeSource);
                Assert.Empty(result.Errors);
                Func<string, int> run = command =>
                {
                    // The new domain uses the test's base directory, so the library assembly
                    // resolves from there. Unloading it after each run means the read run cannot
                    // see static state from the save run and has to load from disk.
                    var domain = AppDomain.CreateDomain("UserStorageProbe", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                    try
                    {
                        return domain.ExecuteAssembly(exe, new[] { command });
                    }
                    finally
                    {
                        AppDomain.Unload(domain);
                    }
                };

                // ExecuteAssembly returns the probe's Main result: 0 after saving, 42 once the
                // read checks pass.
                Assert.Equal(0, run("save"));
                Assert.Equal(42, run("read"));
            }
            finally
            {
                Directory.Delete(dir, true);
                // The probe's storage file is left in a user-scoped isolated store. Every such
                // store is searched, the file is deleted, and a store left with no files or
                // directories is removed.
                IEnumerator stores = IsolatedStorageFile.GetEnumerator(IsolatedStorageScope.User);
                while (stores.MoveNext())
                {
                    var store = (IsolatedStorageFile)stores.Current;
                    if (store.GetFileNames("NordatorUserStorageProbe.dat").Length > 0)
                    {
                        store.DeleteFile("NordatorUserStorageProbe.dat");
                        if (store.GetFileNames("*").Length == 0 && store.GetDirectoryNames("*").Length == 0)
                            store.Remove();
                    }
                }
            }
        }

        [Fact]
        public void U29_ConnectionSettingsAreKeptEncryptedInApplicationStorage()
        {
            // AutoSave writes each property into ApplicationStorage as it is set.
            var cfg = new ComponentConfiguration { AutoSave = true };
            cfg.DataProvider = eComponentDataProvider.SqlServer;
            cfg.Server = "db01";
            cfg.Database = "Clinic";
            cfg.Username = "ana";
            cfg.Password = "s3cret";
            // The password is kept under its per-component key but not as the plain value.
            Assert.NotEqual("s3cret", ApplicationStorage.Current["Password." + ComponentConfiguration.GLOBAL_COMPONENT_NAME]);

            ApplicationStorage.SettingsFilePath = file;
            // After reloading, a configuration with no name reads the saved global values. Connect
            // Timeout=15 appears without being set.
            Assert.Equal("Server=db01;Database=Clinic;Trusted_Connection=False;User ID=ana;Password=s3cret;Connect Timeout=15",
                new ComponentConfiguration().ConnectionString);
            Assert.Null(new ComponentConfiguration("Lab").ConnectionString);

            // Settings written before the per-component names, and credentials stored in plain text.
            ApplicationStorage.Current["SQLServer_Server.Lab"] = "legacy-db";
            ApplicationStorage.Current["Username.Lab"] = "plain";
            var lab = new ComponentConfiguration("Lab") { UseMainConfiguration = false, DataProvider = eComponentDataProvider.SqlServer };
            Assert.Equal("legacy-db", lab.Server);
            Assert.Equal("plain", lab.Username);
            // A name of only spaces is rejected with exactly System.Exception.
            Assert.Throws<Exception>(() => new ComponentConfiguration(" "));
        }

        [Fact]
        public void U29_ConnectionStringPerProvider()
        {
            // With both flags off, the settings stay local to this object. The lambda switches
            // only the provider, so the same Server, Database and credentials are rendered for
            // each provider in turn.
            var cfg = new ComponentConfiguration("Comp") { UseAppStorage = false, UseMainConfiguration = false };
            Func<eComponentDataProvider, string> conn = p => { cfg.DataProvider = p; return cfg.ConnectionString; };

            cfg.Server = "srv";
            cfg.Database = "data.mdb";
            // The Default provider produces no connection string.
            Assert.Null(conn(eComponentDataProvider.Default));
            Assert.Equal("Data Source = srv;", conn(eComponentDataProvider.SqlServerCe));
            cfg.IntegratedAuthentication = true;
            // Integrated authentication gives Trusted_Connection=True and leaves out any user.
            Assert.Equal("Server=srv;Database=data.mdb;Trusted_Connection=True;Connect Timeout=15", conn(eComponentDataProvider.SqlServer));
            // The Oracle string depends on the process bitness, read from IntPtr.Size (8 in a
            // 64-bit process).
            Assert.Equal("Provider=" + (IntPtr.Size == 8 ? "OraOLEDB.Oracle.1;Data Source=data.mdb;OSAuthent=1" : "MSDAORA.1;Data Source=data.mdb;Integrated Security=Yes"),
                conn(eComponentDataProvider.OleDbOracle));

            cfg.SystemDatabase = "system.mdw";
            cfg.Username = "ana";
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=data.mdb;Jet OLEDB:System database=system.mdw;User Id=ana;", conn(eComponentDataProvider.OleDb));
            cfg.Database = @"c:\conn.UDL";
            // A Database ending in ".UDL" switches to the File Name form and drops Data Source and
            // the system database.
            Assert.Equal(@"File Name=c:\conn.UDL;User Id=ana;", conn(eComponentDataProvider.OleDb));

            cfg.Database = "clinic";
            cfg.Password = "pw";
            // For OleDbAccess the password becomes the database password. For OdbcFireBird the
            // Database value is used as the DSN.
            Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=clinic;Jet OLEDB:Database Password=pw;", conn(eComponentDataProvider.OleDbAccess));
            Assert.Equal("DSN=clinic;Uid=ana;Password=pw;", conn(eComponentDataProvider.OdbcFireBird));
        }
    }
}
