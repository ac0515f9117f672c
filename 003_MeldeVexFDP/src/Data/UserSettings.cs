using System;
using System.IO;

/// <summary>
/// Data choosen by the user is stored in a singleton object instance of userdata. All data
/// is stored in the strongly typed MeldeVex.FDP.Properties.Settings class. 
/// <para>Every setting that is user chosen and shoud be remembered when the program starts 
/// again should be included in this class</para>
/// </summary>
namespace MeldeVex.FDP.Data
{
    public class UserSettings
    {
        #region create singleton instance
        private static UserSettings _Instance;

        private UserSettings() { }

        public static UserSettings Instance
        {

            get
            {
                // Created on first access and reused after that.
                if (_Instance == null) _Instance = new UserSettings();
                return _Instance;
            }
        }
        #endregion

        public string FileFolder
        {
            get 
            {
                // An empty stored value falls back to an FDP folder under the user's documents.
                // This default is returned but not written back to the settings.
                string f = Properties.Settings.Default.FileFolder;
                if (f == "")
                {
                    /// user settings do not contain a value
                    /// set the default
                    f = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), "FDP");
                }
                return f;
            }

            set 
            {
                // Compares with the stored value, not with the defaulted getter. Assigning the
                // default path while the setting is still empty therefore saves it.
                if (Properties.Settings.Default.FileFolder != value)
                {
                    /// only if it has changed
                    /// do we save the setting
                    Properties.Settings.Default.FileFolder = value;
                    Properties.Settings.Default.Save();                
                }
            }
        }

        public static string BackupFolder
        {
            get 
            {
              // This path ignores the user's FileFolder. The folder is created on any read where
              // it is missing.
              string p = string.Format("{0}\\{1}\\Backup", Environment.GetFolderPath(Environment.SpecialFolder.Personal), "FDP");
              if (!Directory.Exists(p))
              {
                  // create if it does not exist
                  Directory.CreateDirectory(p);
              }
              return p;
            }
        }



        /// <summary>
        /// Persists every setting in Properties.Settings, not only the ones changed through this
        /// class.
        /// </summary>
        public void Save()
        {
            Properties.Settings.Default.Save();
        }

    }
}
