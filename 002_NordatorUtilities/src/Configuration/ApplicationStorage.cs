using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Security.Permissions;
using System.ComponentModel;

namespace Nordator.Utilities.Configuration {
    /// <summary>
    /// Container for ALL application settings.
    /// Only one instance is avaiable for the entire application.
    /// </summary>
	[Serializable]
    public class ApplicationStorage : Hashtable
    {

        private static ApplicationStorage current;
        
        /// <summary>
        /// reference to the current ApplicationStorage object.
        /// Only one ApplicationStorage object is available in the entire aplication.
        /// </summary>
        public static ApplicationStorage Current {
            get {
                if (current==null) {
                    current = new ApplicationStorage();
                }
                return current;
            }
        }

        private static string settingsFilePath;
        /// <summary>
        /// Path to the settings file. It is in the AppDomain.CurrentDomain.BaseDirectory directory (above any \bin\ folder)
        /// and is named after the entry assembly, with a "Worker" suffix removed and "Service" names mapped to "Services".
        /// </summary>
        public static string SettingsFilePath {
            get {
                if (settingsFilePath == null) {
                    settingsFilePath = AppDomain.CurrentDomain.BaseDirectory;
                    int p = settingsFilePath.LastIndexOf("\\bin\\");
                    if (p > 0) {
                        settingsFilePath = settingsFilePath.Substring(0, p);
                    }
                    if (System.Reflection.Assembly.GetEntryAssembly() != null) {
                        var asn = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
                        
                        if (asn.EndsWith("Worker")) {
                            asn = asn.Substring(0, asn.LastIndexOf("Worker"));
                        } else if (asn.Contains("Service")) {
                            asn = asn.Substring(0, asn.LastIndexOf("Service")) + "Services";
                        }
                        
                        settingsFilePath = System.IO.Path.Combine(settingsFilePath, asn + ".dat");
                    }

                }
                return settingsFilePath;
			}
            set {
                settingsFilePath = value;
                current = null;
            }
        }

        public const string OTHER_SETTINGS_NS = "Other_Settings_";

        internal ApplicationStorage() {
            this.LoadData();
        }

        public object this[string key, string _default] {
            get {
                
                if (!this.ContainsKey(key) || this[key] == null || this[key].ToString().Trim().Length == 0) {
                    return _default ;
                }
                return this[key];
            }
        }

		protected ApplicationStorage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

        /// <summary>
        /// Loads all settings data from the SettingsFilePath.
        /// </summary>
		private void LoadData() {
            if (!System.IO.File.Exists(SettingsFilePath)) { // if no file
                return; // nothing to load
            }

            using (System.IO.Stream sw = new System.IO.FileStream(SettingsFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new PreMergeToMergedDeserializationBinder();
                Object loaded = bf.Deserialize(sw);
                foreach (System.Collections.DictionaryEntry item in (Hashtable)loaded) { // adds each item to own collection
                    this[item.Key] = item.Value;
                }
            }
        }

        /// <summary>
        /// Loads all settings in the SettingsFilePath.
        /// </summary>
        public void ReLoad() {
            this.LoadData();
        }

        /// <summary>
        /// Saves the entire data in SettingsFilePath.
        /// </summary>
        public void Save() {
            using (System.IO.Stream sw = new System.IO.FileStream(SettingsFilePath, System.IO.FileMode.Create)) {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(sw, this);
            }
        }
    }

    /// <summary>
    /// Este deserializador redireciona os tipos para o assembly em execução,
    /// permitindo carregar DATs gerados antes da fusão dos assemblies.
    /// Any other type is refused, save the comparer interfaces that Hashtable declares for its
    /// fields, so the formatter never falls back to loading a type the file names.
    /// </summary>
    internal sealed class PreMergeToMergedDeserializationBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            var exeAssembly = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            Type type = Type.GetType(String.Format("{0}, {1}", typeName, exeAssembly));
            if (type == null && (typeName == typeof(IComparer).FullName || typeName == typeof(IHashCodeProvider).FullName))
                type = Type.GetType(typeName);
            if (type == null)
                throw new SerializationException("Type not allowed in the settings file: " + typeName);
            return type;
        }
    }
}
