using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Nordator.Utilities
{
    /// <summary>
    /// Abstracts Windows API methods to read and write INI files. 
    /// </summary>
    public class IniFile
    {
        //Here are the methods we'll be using from the Windows API
        [DllImport("kernel32.dll")]
        private static extern bool WritePrivateProfileString(string section,
            string key, string val, string filePath);
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string section,
                 string key, string def, System.Text.StringBuilder retVal,
            int size, string filePath);

        public IniFile(string path)
        {
            FilePath = path;
        }
        public string FilePath { get; private set; }

        /// <summary>
        /// Write Data to the INI File  
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        public void WriteValue(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, this.FilePath);
        }
        /// <summary>
        /// Write Data to the INI File  
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        public void WriteValue(Enum section, Enum key, string value)
        {
            WritePrivateProfileString(section.ToString(), key.ToString(), value, this.FilePath);
        }
        /// <summary>
        /// Write Data to the INI File  
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        public void WriteValue(string section, string key, int value)
        {
            WritePrivateProfileString(section, key, value.ToString(), this.FilePath);
        }
        /// <summary>
        /// Write Data to the INI File  
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        public void WriteValue(Enum section, Enum key, int value)
        {
            WritePrivateProfileString(section.ToString(), key.ToString(), value.ToString(), this.FilePath);
        }

        /// <summary>
        /// Write Data to the INI File  
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        public void WriteValue(string section, string key, bool value)
        {
            WritePrivateProfileString(section, key, value.ToString(), this.FilePath);
        }
        /// <summary>
        /// Write Data to the INI File  
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        public void WriteValue(Enum section, Enum key, bool value)
        {
            WritePrivateProfileString(section.ToString(), key.ToString(), value.ToString(), this.FilePath);
        }

        /// <summary>
        /// Read Data Value from the INI File
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        /// <param name="defaultValue">The value returned when the key is not found.</param>
        public string ReadValue(string section, string key, string defaultValue = "")
        {
            int size = 255;
            System.Text.StringBuilder temp = new System.Text.StringBuilder(size);
            // A value that fills the buffer may have been cut, so it is read again with a larger one.
            while (GetPrivateProfileString(section, key, defaultValue, temp, size, this.FilePath) == size - 1)
                temp = new System.Text.StringBuilder(size *= 2);
            return temp.ToString();
        }

        /// <summary>
        /// Read Data Value from the INI File
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        /// <param name="defaultValue">The value returned when the key is not found.</param>
        public string ReadValue(Enum section, Enum key, string defaultValue = "")
        {
            return this.ReadValue(section.ToString(), key.ToString(), defaultValue);
        }

        /// <summary>
        /// Read Data Value from the INI File
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        /// <param name="defaultValue">The value returned when the key is not found or invalid.</param>
        public int ReadValueAsInt(Enum section, Enum key, int defaultValue = 0)
        {
            return this.ReadValueAsInt(section.ToString(), key.ToString(), defaultValue);
        }
        /// <summary>
        /// Read Data Value from the INI File
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        /// <param name="defaultValue">The value returned when the key is not found or invalid.</param>
        public int ReadValueAsInt(string section, string key, int defaultValue = 0)
        {
            int value;
            if (Int32.TryParse(this.ReadValue(section, key, defaultValue.ToString()), out value))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Read Data Value from the INI File
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        /// <param name="defaultValue">The value returned when the key is not found or invalid.</param>
        public bool ReadValueAsBool(Enum section, Enum key, bool defaultValue = false)
        {
            return this.ReadValueAsBool(section.ToString(), key.ToString(), defaultValue);
        }
        /// <summary>
        /// Read Data Value from the INI File
        /// <para>Note: Section names are surrounded by square brackets ([]). </para>
        /// </summary>
        /// <param name="section"> Section names</param>
        /// <param name="key">The key name is typically followed by an equal sign and the value.</param>
        /// <param name="defaultValue">The value returned when the key is not found or invalid.</param>
        public bool ReadValueAsBool(string section, string key, bool defaultValue = false)
        {
            bool value;
            if (Boolean.TryParse(this.ReadValue(section, key, defaultValue.ToString()), out value))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }
    }
}
