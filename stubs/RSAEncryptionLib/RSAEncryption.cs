// Stand-in for the outside RSAEncryptionLib: raw RSA with the private exponent (PKCS#1 v1.5
// type-1 padding) and its inverse with the public key, for keys given as <RSAKeyValue> XML.
using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;

namespace RSAEncryptionLib
{
    public class RSAEncryption
    {
        private RSAParameters key;

        public void LoadPublicFromString(string xmlKey) => key = Parse(xmlKey, false);

        public void LoadPrivateFromString(string xmlKey) => key = Parse(xmlKey, true);

        /// <summary>Pads the data as one PKCS#1 type-1 block and raises it to the private exponent.</summary>
        public byte[] PrivateEncryption(byte[] data)
        {
            int k = key.Modulus.Length;
            if (data.Length > k - 11) throw new CryptographicException("Data too long for the key.");
            byte[] block = new byte[k];
            block[1] = 1;
            for (int i = 2; i < k - data.Length - 1; i++) block[i] = 0xFF;
            Buffer.BlockCopy(data, 0, block, k - data.Length, data.Length);
            return ModPow(block, key.D);
        }

        /// <summary>Raises one block to the public exponent and strips its type-1 padding.</summary>
        public byte[] PublicDecryption(byte[] data)
        {
            byte[] block = ModPow(data, key.Exponent);
            int i = 2;
            while (i < block.Length && block[i] == 0xFF) i++;
            if (block[0] != 0 || block[1] != 1 || i < 10 || i == block.Length || block[i] != 0)
                throw new CryptographicException("Bad padding.");
            return block.Skip(i + 1).ToArray();
        }

        private static RSAParameters Parse(string xmlKey, bool withPrivate)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(xmlKey);
                return rsa.ExportParameters(withPrivate);
            }
        }

        private byte[] ModPow(byte[] value, byte[] exponent)
        {
            int k = key.Modulus.Length;
            BigInteger n = ToBig(key.Modulus), m = ToBig(value);
            if (value.Length > k || m >= n) throw new CryptographicException("Data out of range for the key.");
            byte[] r = BigInteger.ModPow(m, ToBig(exponent), n).ToByteArray().Reverse().SkipWhile(b => b == 0).ToArray();
            byte[] result = new byte[k];
            Buffer.BlockCopy(r, 0, result, k - r.Length, r.Length);
            return result;
        }

        // Big-endian unsigned bytes to BigInteger (which reads little-endian two's complement).
        private static BigInteger ToBig(byte[] bigEndian) => new BigInteger(bigEndian.Reverse().Concat(new byte[] { 0 }).ToArray());
    }
}
