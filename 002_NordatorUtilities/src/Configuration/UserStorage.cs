/*
 * Keeps per-user settings as a Hashtable that is written with BinaryFormatter to a file in user-
 * and assembly-scoped isolated storage, named after the entry assembly. Current hands out one
 * lazily created instance. Building that instance loads any saved file, ReLoad reads the file in
 * again, and Save writes the whole table back.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;

namespace Nordator.Utilities.Configuration
{
	///<summary>
	/// <b><u>Class UserStorage</u></b>
	/// <br></br>
	/// classe que armazena os valores de cada utilizador
	///</summary>
	[Serializable()]
    public class UserStorage : Hashtable
    {
        static UserStorage current;
        public static UserStorage Current
        {
            get
            {
                if (current == null) current = new UserStorage();
                return current;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the file name is already set when
        /// LoadData runs.
        /// </summary>
        string settingsFileName = Assembly.GetEntryAssembly().GetName().Name + ".dat";
		
		public UserStorage()
		{
            LoadData();
		}

        public object this[string key, string _default]
        {
            get
            {
                // A key stored with a null value still counts as present, so null is returned
                // rather than the default.
                if (!ContainsKey(key)) return _default;
                return this[key];
            }
        }

		protected UserStorage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		private void LoadData()
		{
			using(IsolatedStorageFile fle = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null))
			{
				// With no saved file the table is left as it is: empty on construction, unchanged on
				// ReLoad.
				if(fle.GetFileNames(settingsFileName).Length == 0)
					return;

				using(Stream strm = new IsolatedStorageFileStream(settingsFileName, FileMode.OpenOrCreate, fle))
				{
					IFormatter frmts = new BinaryFormatter();
					Hashtable deserialized = (Hashtable)frmts.Deserialize(strm);
					IDictionaryEnumerator ide = deserialized.GetEnumerator();
					// Entries from the file overwrite matching keys, but keys absent from the file are
					// kept, so ReLoad merges rather than replaces.
					while(ide.MoveNext())
						this[ide.Key] = ide.Value;
				}
			}
		}

        public void ReLoad()
        {
            LoadData();
        }
		
		public void Save()
		{
			using(IsolatedStorageFile fle = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null))
			// FileMode.Create truncates any earlier file, so afterwards the file holds exactly the
			// current entries.
			using(Stream strm = new IsolatedStorageFileStream(settingsFileName, FileMode.Create, fle))
			{
				IFormatter frmts = new BinaryFormatter();
				frmts.Serialize(strm, this);
			}
		}
	}
}
