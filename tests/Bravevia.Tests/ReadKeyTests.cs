/*
 * Tests that ReadKey.Read loads the key file from the folder named by the KeyDrive setting, and
 * that it reports the key's name and turns Bravevia on only for a key of the right length. Each
 * test makes a fresh temporary folder with KeyFolder and passes it to Read, which points the
 * setting at that folder before calling ReadKey.
 */
namespace Bravevia.Tests
{
    using System;
    using System.IO;
    using Bravevia.Properties;
    using Xunit;

    public class ReadKeyTests
    {
        private static string KeyFolder(int keyLength)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A keyLength of 0 writes no file, leaving an empty folder. Any other length writes
            // four lines: the key name, a blank line, that many key bytes in base64, and the
            // vector in base64.
            if (keyLength != 0)
            {
                System.IO.File.WriteAllLines(Path.Combine(folder, "Bravevia.key"), new[]
                {
                    "Work", "", Convert.ToBase64String(new byte[keyLength]), Convert.ToBase64String(Database.Vector)
                });
            }
            return folder;
        }

        private static bool Read(string folder, out byte[] key, out string keyName, out bool enabled)
        {
            // KeyDrive is a shared application setting, so each call sets it again rather than
            // relying on what an earlier test left.
            Settings.Default["KeyDrive"] = folder;
            byte[] vector = null;
            // The user name starts non-empty so the assertion below can tell whether Read cleared
            // it. A found key must come back with an empty user name.
            string userName = "unchanged";
            key = null;
            keyName = null;
            enabled = false;
            bool found = ReadKey.Read(ref key, ref vector, ref keyName, ref userName, ref enabled);
            Assert.True(!found || userName.Length == 0);
            return found;
        }

        [Fact]
        public void AKeyFileInTheKeyDriveFolderIsRead()
        {
            byte[] key;
            string keyName;
            bool enabled;
            Assert.True(Read(KeyFolder(32), out key, out keyName, out enabled));
            Assert.Equal("Work", keyName);
            // A 32-byte key is read and turns Bravevia on. The next test shows that a 16-byte key
            // is still read but leaves it off.
            Assert.Equal(32, key.Length);
            Assert.True(enabled);
        }

        [Fact]
        public void AKeyOfTheWrongLengthIsReadButLeavesBraveviaDisabled()
        {
            byte[] key;
            string keyName;
            bool enabled;
            Assert.True(Read(KeyFolder(16), out key, out keyName, out enabled));
            Assert.False(enabled);
        }

        [Fact]
        public void AFolderWithoutAKeyFileIsNotAKey()
        {
            byte[] key;
            string keyName;
            bool enabled;
            Assert.False(Read(KeyFolder(0), out key, out keyName, out enabled));
        }
    }
}
