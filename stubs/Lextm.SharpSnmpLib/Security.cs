// Stand-in for #SNMP (Lextm.SharpSnmpLib, not served by any registry): the user-based security
// model of RFC 3414 (password-to-key localisation, HMAC-MD5-96, HMAC-SHA1-96, DES-CBC) and the
// AES-128-CFB privacy of RFC 3826.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace Lextm.SharpSnmpLib.Security
{
    /// <summary>
    /// In #SNMP, ComputeHash takes the version, header, security parameters, data and privacy
    /// provider rather than a finished byte array. Only PasswordToKey has the same shape as here.
    /// </summary>
    public interface IAuthenticationProvider
    {
        /// <summary>The password localised to the engine (RFC 3414, A.2).</summary>
        byte[] PasswordToKey(byte[] password, byte[] engineId);

        /// <summary>The 12-byte HMAC-96 of a whole message, keyed with this provider's localised password.</summary>
        byte[] ComputeHash(byte[] message, byte[] engineId);
    }

    /// <summary>
    /// In #SNMP, Encrypt and Decrypt work on ISnmpData together with a SecurityParameters object.
    /// This stub takes the raw scoped-PDU bytes and passes the engine fields one by one.
    /// </summary>
    public interface IPrivacyProvider
    {
        IAuthenticationProvider AuthenticationProvider { get; }

        byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters);

        byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters);
    }

    internal sealed class KeyedHash
    {
        private readonly byte[] password;
        private readonly Func<HashAlgorithm> createHash;
        private readonly Func<byte[], HMAC> createHmac;

        internal KeyedHash(OctetString phrase, Func<HashAlgorithm> createHash, Func<byte[], HMAC> createHmac)
        {
            password = phrase.Raw;
            this.createHash = createHash;
            this.createHmac = createHmac;
        }

        internal byte[] PasswordToKey(byte[] secret, byte[] engineId)
        {
            using (HashAlgorithm hash = createHash())
            {
                byte[] megabyte = new byte[1048576];
                for (int i = 0; i < megabyte.Length; i++)
                {
                    megabyte[i] = secret[i % secret.Length];
                }
                byte[] key = hash.ComputeHash(megabyte);
                return hash.ComputeHash(key.Concat(engineId).Concat(key).ToArray());
            }
        }

        internal byte[] ComputeHash(byte[] message, byte[] engineId)
        {
            using (HMAC hmac = createHmac(PasswordToKey(password, engineId)))
            {
                return hmac.ComputeHash(message).Take(12).ToArray();
            }
        }
    }

    public sealed class MD5AuthenticationProvider : IAuthenticationProvider
    {
        private readonly KeyedHash hash;

        public MD5AuthenticationProvider(OctetString phrase)
        {
            hash = new KeyedHash(phrase, MD5.Create, key => new HMACMD5(key));
        }

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            return hash.PasswordToKey(password, engineId);
        }

        public byte[] ComputeHash(byte[] message, byte[] engineId)
        {
            return hash.ComputeHash(message, engineId);
        }
    }

    public sealed class SHA1AuthenticationProvider : IAuthenticationProvider
    {
        private readonly KeyedHash hash;

        public SHA1AuthenticationProvider(OctetString phrase)
        {
            hash = new KeyedHash(phrase, SHA1.Create, key => new HMACSHA1(key));
        }

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            return hash.PasswordToKey(password, engineId);
        }

        public byte[] ComputeHash(byte[] message, byte[] engineId)
        {
            return hash.ComputeHash(message, engineId);
        }
    }

    public sealed class DESPrivacyProvider : IPrivacyProvider
    {
        private static int salt = new Random().Next();
        private readonly byte[] phrase;

        public DESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth)
        {
            this.phrase = phrase.Raw;
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }

        public byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = BigEndian(engineBoots).Concat(BigEndian(Interlocked.Increment(ref salt))).ToArray();
            byte[] padded = new byte[(data.Length + 7) / 8 * 8];
            Array.Copy(data, padded, data.Length);
            return Transform(padded, engineId, privacyParameters, true);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            return Transform(data, engineId, privacyParameters, false);
        }

        private byte[] Transform(byte[] data, byte[] engineId, byte[] privacyParameters, bool encrypt)
        {
            byte[] key = AuthenticationProvider.PasswordToKey(phrase, engineId);
            byte[] iv = key.Skip(8).Take(8).Select((b, i) => (byte)(b ^ privacyParameters[i])).ToArray();
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.None;
                des.Key = key.Take(8).ToArray();
                des.IV = iv;
                using (ICryptoTransform transform = encrypt ? des.CreateEncryptor() : des.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        internal static byte[] BigEndian(int value)
        {
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }
    }

    public sealed class AESPrivacyProvider : IPrivacyProvider
    {
        private static long salt = new Random().Next();
        private readonly byte[] phrase;

        public AESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth)
        {
            this.phrase = phrase.Raw;
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }

        public byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = BitConverter.GetBytes(Interlocked.Increment(ref salt)).Reverse().ToArray();
            return Transform(data, engineId, engineBoots, engineTime, privacyParameters, true);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            return Transform(data, engineId, engineBoots, engineTime, privacyParameters, false);
        }

        /// <summary>AES-128 in 128-bit cipher feedback mode (RFC 3826, 3.1.3-3.1.4).</summary>
        private byte[] Transform(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters, bool encrypt)
        {
            byte[] key = AuthenticationProvider.PasswordToKey(phrase, engineId).Take(16).ToArray();
            byte[] feedback = DESPrivacyProvider.BigEndian(engineBoots).Concat(DESPrivacyProvider.BigEndian(engineTime)).Concat(privacyParameters).ToArray();
            byte[] result = new byte[data.Length];
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                using (ICryptoTransform cipher = aes.CreateEncryptor())
                {
                    for (int block = 0; block < data.Length; block += 16)
                    {
                        byte[] stream = cipher.TransformFinalBlock(feedback, 0, 16);
                        int count = Math.Min(16, data.Length - block);
                        for (int i = 0; i < count; i++)
                        {
                            result[block + i] = (byte)(data[block + i] ^ stream[i]);
                        }
                        feedback = (encrypt ? result : data).Skip(block).Take(16).ToArray();
                    }
                }
            }
            return result;
        }
    }
}
