/*
 * Converts a NameValueCollection to one string and back, and reads and writes whole files as
 * bytes. SerializeObject and DeserializeObject are inverses because Base64 output never contains
 * ':' or ',', so those characters can delimit names, values and entries. The encrypted-file pair
 * shares one layout, a four-byte length followed by the data bytes, and ReadEncryptedFile expects
 * files in the layout WriteEncryptedFile produces.
 */
namespace Bravevia
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Turns name/value collections into strings and back, and reads and writes files.
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Each entry becomes "Base64(name):Base64(value)", entries joined by commas, so any text,
        /// the order and empty values survive.
        /// </summary>
        public static string SerializeObject(NameValueCollection nameValues)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < nameValues.Count; i++)
            {
                if (i > 0) text.Append(',');
                // For name "a" and value "b" the entry is "YQ==:Yg=="; a null name or value is
                // written as empty text, so it reads back as an empty string, not null.
                text.Append(ToBase64(nameValues.GetKey(i))).Append(':').Append(ToBase64(nameValues.Get(i)));
            }
            return text.ToString();
        }

        public static NameValueCollection DeserializeObject(string serialized)
        {
            NameValueCollection nameValues = new NameValueCollection();
            // A null or empty input gives an empty collection, since RemoveEmptyEntries drops the
            // empty piece; an entry of only ":" still yields an empty name and an empty value.
            foreach (string entry in (serialized ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                // Each entry must hold two Base64 parts; an entry with no ':' throws when parts[1]
                // is read, and text that is not Base64 throws from FromBase64String.
                nameValues.Add(FromBase64(parts[0]), FromBase64(parts[1]));
            }
            return nameValues;
        }

        private static string ToBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        private static string FromBase64(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        public static byte[] ReadFile(string path)
        {
            return System.IO.File.ReadAllBytes(path);
        }

        public static byte[] ReadBinaryFile(string path)
        {
            return System.IO.File.ReadAllBytes(path);
        }

        /// <summary>
        /// Writes the first length bytes of data.
        /// </summary>
        public static void WriteBinaryFile(string path, byte[] data, int length)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                // FileMode.Create replaces any existing file; a length larger than data throws.
                stream.Write(data, 0, length);
            }
        }

        /// <summary>
        /// Writes the plain length, then the encrypted bytes.
        /// </summary>
        public static void WriteEncryptedFile(string path, byte[] data, int sourceLength)
        {
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
            {
                // BinaryWriter writes the int as four little-endian bytes and the array with no
                // length prefix, so the file is 4 + data.Length bytes long.
                writer.Write(sourceLength);
                writer.Write(data);
            }
        }

        public static byte[] ReadEncryptedFile(string path, out int sourceLength)
        {
            using (BinaryReader reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
            {
                sourceLength = reader.ReadInt32();
                // Everything after the four length bytes is data: a 100-byte file gives
                // sourceLength from its first four bytes and returns the other 96.
                return reader.ReadBytes((int)(reader.BaseStream.Length - 4));
            }
        }
    }
}
