using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Security;

namespace BrowserLib
{
    /// <summary>
    /// OpenPGP files, the protection of passphrases kept in the config files, and password hashes.
    /// </summary>
    public static partial class Shared
    {
        /// <summary>Encrypts a file for the first encryption key of an OpenPGP public key file (binary or armored).</summary>
        public static void PGPEncrypt(String inputFile, String outputFile, String publicKeyFile)
        {
            PgpPublicKey key;
            using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(publicKeyFile)))
            {
                key = new PgpPublicKeyRingBundle(keyIn).GetKeyRings()
                    .SelectMany(ring => ring.GetPublicKeys())
                    .First(k => k.IsEncryptionKey);
            }
            PgpEncryptedDataGenerator encryptor = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithmTag.Aes256, true, new SecureRandom());
            encryptor.AddMethod(key);
            using (Stream output = File.Create(outputFile))
            using (Stream encrypted = encryptor.Open(output, new byte[1 << 16]))
            using (Stream compressed = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip).Open(encrypted))
            {
                PgpUtilities.WriteFileToLiteralData(compressed, PgpLiteralData.Binary, new FileInfo(inputFile));
            }
        }

        /// <summary>Decrypts an OpenPGP file with a secret key file and its passphrase ("" for a key without one).</summary>
        public static void PGPDecrypt(String inputFile, String privateKeyFile, String passPhrase, String outputFile)
        {
            using (Stream input = PgpUtilities.GetDecoderStream(File.OpenRead(inputFile)))
            using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(privateKeyFile)))
            {
                PgpSecretKeyRingBundle secretKeys = new PgpSecretKeyRingBundle(keyIn);
                PgpObjectFactory factory = new PgpObjectFactory(input);
                PgpObject first = factory.NextPgpObject();
                PgpEncryptedDataList list = first as PgpEncryptedDataList ?? (PgpEncryptedDataList)factory.NextPgpObject();
                foreach (PgpPublicKeyEncryptedData data in list.GetEncryptedDataObjects().OfType<PgpPublicKeyEncryptedData>())
                {
                    PgpSecretKey secretKey = secretKeys.GetSecretKey(data.KeyId);
                    if (secretKey == null) continue;
                    PgpPrivateKey privateKey = secretKey.ExtractPrivateKey(passPhrase.ToCharArray());
                    PgpObjectFactory message = new PgpObjectFactory(data.GetDataStream(privateKey));
                    PgpObject part;
                    while ((part = message.NextPgpObject()) != null)
                    {
                        if (part is PgpCompressedData) message = new PgpObjectFactory(((PgpCompressedData)part).GetDataStream());
                        if (!(part is PgpLiteralData)) continue;
                        using (Stream output = File.Create(outputFile))
                        {
                            ((PgpLiteralData)part).GetInputStream().CopyTo(output);
                        }
                        return;
                    }
                }
                throw new PgpException("No literal data for a key of " + privateKeyFile + " in " + inputFile);
            }
        }

        /// <summary>Where ContentHandler writes the decrypted copy of a file that it sends.</summary>
        public static String getPGPDecryptedFileName(String file)
        {
            return Path.Combine(Path.GetTempPath(), "decrypted_" + Path.GetFileName(file));
        }

        /// <summary>Protects a text for this machine, as base64 that fits an appSettings value; "" when it fails.</summary>
        public static String EncryptString(String text)
        {
            try
            {
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                writeLog("Encryption failed: " + ex.Message, System.Diagnostics.EventLogEntryType.Warning);
                return "";
            }
        }

        /// <summary>Opens a text from EncryptString; "" when it fails.</summary>
        public static String DecryptString(String encryptedText)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encryptedText), null, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                writeLog("Decryption failed: " + ex.Message, System.Diagnostics.EventLogEntryType.Warning);
                return "";
            }
        }

        private static byte[] sha256(String text)
        {
            using (SHA256 hash = SHA256.Create())
            {
                return hash.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }

        /// <summary>The SHA-256 of the text as lower-case hex.</summary>
        public static String ComputeSha256Hash(String text)
        {
            return BitConverter.ToString(sha256(text)).Replace("-", "").ToLower();
        }

        /// <summary>The SHA-256 of the text as base64, as stored users keep their passwords.</summary>
        public static String ComputeSha256Base64(String text)
        {
            return Convert.ToBase64String(sha256(text));
        }
    }
}
