namespace Bravevia
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Bravevia.Properties;

    /// <summary>
    /// Reads the Bravevia Security USB key: the file Bravevia.key at the root of a removable
    /// drive, or in the KeyDrive folder when that setting is set. The file holds the key name, the
    /// user name, the AES key (32 bytes) and the vector (16 bytes), the last two in Base64.
    /// </summary>
    public static class ReadKey
    {
        public const string KeyFileName = "Bravevia.key";

        public static bool Read(ref byte[] key, ref byte[] vector, ref string keyName, ref string userName, ref bool braveviaEnabled)
        {
            List<string> folders = new List<string>();
            if (Settings.Default.KeyDrive.Length != 0)
            {
                folders.Add(Settings.Default.KeyDrive);
            }
            else
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.Removable && drive.IsReady)
                    {
                        folders.Add(drive.RootDirectory.FullName);
                    }
                }
            }

            foreach (string folder in folders)
            {
                string path = Path.Combine(folder, KeyFileName);
                if (System.IO.File.Exists(path))
                {
                    string[] lines = System.IO.File.ReadAllLines(path);
                    keyName = lines[0].Trim();
                    userName = lines[1].Trim();
                    key = Convert.FromBase64String(lines[2].Trim());
                    vector = Convert.FromBase64String(lines[3].Trim());
                    braveviaEnabled = key.Length == 32 && vector.Length == 16;
                    return true;
                }
            }
            return false;
        }
    }
}
