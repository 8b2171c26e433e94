/*
 * Round-trip tests for the program's serializer of name/value collections and for its file
 * encryption. Each test checks that the data comes back identical after passing through both
 * directions.
 */
namespace Bravevia.Tests
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class ConvertersTests
    {
        [Fact]
        public void SerializedCollectionsKeepOrderEmptyValuesAndAnyText()
        {
            // The keys and values mix an empty value, separators (colon, comma, equals,
            // ampersand), a newline and non-ASCII letters. An escaping fault in the serialized
            // form would show as a changed key, value or order.
            NameValueCollection values = new NameValueCollection { { "Zeta", "" }, { "a:b,c", "line 1\nline 2: ünïcode, =&" }, { "Alpha", "x" } };
            NameValueCollection back = Converters.DeserializeObject(Converters.SerializeObject(values));
            Assert.Equal(values.AllKeys, back.AllKeys);
            Assert.Equal(values.AllKeys.Select(k => values[k]), back.AllKeys.Select(k => back[k]));
            // Empty text deserializes to an empty collection instead of failing.
            Assert.Empty(Converters.DeserializeObject(string.Empty));
        }

        [Fact]
        public void EncryptToFileThenDecryptFileGivesTheFileBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "plain.dat");
            // This gives 1003 bytes, which is not a multiple of the 16-byte AES block. The three
            // trailing zeros would expose padding that trims zero bytes.
            byte[] bytes = Enumerable.Range(0, 1000).Select(i => (byte)(i % 251)).Concat(new byte[] { 0, 0, 0 }).ToArray();
            System.IO.File.WriteAllBytes(path, bytes);

            string encrypted = AesDataSecurity.EncryptToFile(Database.Key, Database.Vector, path);
            Assert.NotEqual(bytes, System.IO.File.ReadAllBytes(encrypted).Skip(4).Take(bytes.Length).ToArray());
            string target = Path.Combine(folder, "out");
            Directory.CreateDirectory(target);
            // DecryptFile writes into the given target folder and returns the path of the file it
            // wrote, which the next line reads back.
            string decrypted = AesDataSecurity.DecryptFile(Database.Key, Database.Vector, target, encrypted);
            Assert.Equal(bytes, System.IO.File.ReadAllBytes(decrypted));
        }
    }
}
