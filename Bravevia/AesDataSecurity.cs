namespace Bravevia
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// This class provides AES encryption and decryption of files and strings.
    /// </summary>
    public static class AesDataSecurity
    {
        /// <summary>
        /// Encrypts a string 
        /// </summary>
        public static  string Encrypt(byte[] key, byte[] vector, string message)
        {

            UTF8Encoding encoder = new UTF8Encoding();
            Rijndael rijAlg = Rijndael.Create();

            // Create a Rijndael key.
            rijAlg.KeySize = 256;
            rijAlg.Padding = PaddingMode.Zeros;
            
            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = rijAlg.CreateEncryptor(key, vector);

            // Encode the string to a byte array.
            byte[] strBuffer = encoder.GetBytes( message );       
            
            // Create the streams to handle the results.
            using (MemoryStream mstrmCiphertext = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(mstrmCiphertext, encryptor, CryptoStreamMode.Write))
                {
                    // Write the encrypted byte array to the memory stream.
                    csEncrypt.Write(strBuffer, 0, strBuffer.Length);
                    csEncrypt.FlushFinalBlock();

                    // Convert the encrypted stream to a printable string.
                    byte[] resultArray = mstrmCiphertext.ToArray();
                    csEncrypt.Dispose();
                    return Convert.ToBase64String(resultArray);
                }
            }
        }

        /// <summary>
        /// Encrypts some content of a byte array.
        /// </summary>
        public static byte[] EncryptBinaryData(byte[] key, byte[] vector, byte[] message)
        {
            Rijndael rijAlg = Rijndael.Create();
            
            // Create a Rijndael key.
            rijAlg.KeySize = 256;
            rijAlg.Padding = PaddingMode.Zeros;
            
            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = rijAlg.CreateEncryptor(key, vector);
            
            // Create the streams to handle the results.
            using (MemoryStream mstrmCiphertext = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(mstrmCiphertext, encryptor, CryptoStreamMode.Write))
                {
                    // Write the encrypted byte array to the memory stream.
                    csEncrypt.Write(message, 0, message.Length);
                    csEncrypt.FlushFinalBlock();

                    // Convert the encrypted stream to a byte array.
                    byte[] resultArray = mstrmCiphertext.ToArray();
                    csEncrypt.Dispose();
                    return resultArray;
                }
            }
        }

        public static string EncryptToFile(byte[] key, byte[] vector, string filePath)
        {
            if (filePath == null) {
                throw new ArgumentNullException("filePath");
            }

            byte[] data = Converters.ReadBinaryFile(filePath);
            byte[] encryptedByte = AesDataSecurity.EncryptBinaryData(key, vector, data);

            // Write the encrypted data to a file.

            Converters.WriteEncryptedFile(filePath + ".kfa", encryptedByte, data.Length);


            return filePath + ".kfa";

        }

        public static string DecryptFile(byte[] key, byte[] vector, string targetFolder, string filePath)
        {
            if (filePath == null) {
                throw new ArgumentNullException("filePath");
            }

            int sourceLength = 0;

            byte[] dataEncrypted = Converters.ReadEncryptedFile(filePath, out sourceLength);
          
            byte[] dataDecrypted = DecryptBinaryData(key, vector, dataEncrypted);

            FileInfo fi = new FileInfo(filePath);

            Converters.WriteBinaryFile(targetFolder + "\\" + fi.Name.Substring(0, fi.Name.Length-4), dataDecrypted, sourceLength);

            return targetFolder + "\\" + fi.Name.Substring(0, fi.Name.Length - 4);
        }

        public static string Decrypt(byte[] key, byte[] vector, string encryptedMessage)
        {
            if (string.IsNullOrEmpty(encryptedMessage))
            {
                return string.Empty;
            }
            byte[] encryptedBytes = Convert.FromBase64String(encryptedMessage);

            UTF8Encoding encoder = new UTF8Encoding();

            Rijndael rijAlg = Rijndael.Create();

            // Create a Rijndael key.
            rijAlg.KeySize = 256;
            rijAlg.Padding = PaddingMode.Zeros;

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(key, vector);

            // Create the streams used for decryption.                
            using (MemoryStream msDecrypt = new MemoryStream(encryptedBytes))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    byte[] decryptedBytes = new byte[encryptedBytes.Length];

                    // Read may return fewer bytes than asked for, so it is called until the end.
                    int offset = 0, count;
                    while ((count = csDecrypt.Read(decryptedBytes, offset, decryptedBytes.Length - offset)) > 0)
                    {
                        offset += count;
                    }

                    string plainText = encoder.GetString( decryptedBytes);

                    // Only the zero bytes that pad the last block are removed.
                    plainText = plainText.TrimEnd('\0');
                    csDecrypt.Dispose();
                    return plainText;

                } // End using CryptoStream


            } // End Using memory stream.

        }

        public static byte[] DecryptBinaryData(byte[] key, byte[] vector, byte[] encryptedMessage)
        {
            Rijndael rijAlg = Rijndael.Create();

            // Create a Rijndael key.
            rijAlg.KeySize = 256;
          
            rijAlg.Padding = PaddingMode.Zeros;

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(key, vector);

            // Create the streams used for decryption.                
            using (MemoryStream msDecrypt = new MemoryStream(encryptedMessage))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    byte[] decryptedBytes = new byte[encryptedMessage.Length];

                    int offset = 0, count;
                    while ((count = csDecrypt.Read(decryptedBytes, offset, decryptedBytes.Length - offset)) > 0)
                    {
                        offset += count;
                    }


                    csDecrypt.Dispose();

                    return decryptedBytes;

                } // End using CryptoStream     
                

                
            } // End Using memory stream.


        }
    }
}
