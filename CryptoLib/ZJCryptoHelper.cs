/*
 * Static conversions for RSA string encryption: text becomes UTF-8 bytes, is encrypted with PKCS#1
 * v1.5 padding, and the cipher is returned as Base64, while decryption undoes these steps in
 * reverse. The caller must load the key into the provider before calling.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace CryptoLib
{
    public class ZJCryptoHelper
    {
        #region
        public static string EncreptyDes()
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            des.GenerateKey();
            return null;
        }
        public static string DecreptRSA(string base64Cipher, RSACryptoServiceProvider rsa)
        {
            byte[] cipher = DecodeFromBase64(base64Cipher);
            // Uses the same padding flag as EncreptRSA; a mismatch makes decryption fail.
            byte[] plainbytes = rsa.Decrypt(cipher, false);
            return ToUtf8String(plainbytes);
        }

        #endregion

        #region
        public static string ToUtf8String(byte[] plainbytes)
        {
            return new UTF8Encoding().GetString(plainbytes);
        }

        #endregion

        #region 从Base64String到byte[]
        public static byte[] DecodeFromBase64(string base64Cipher)
        {
            // Throws FormatException when the input is not valid Base64.
            return Convert.FromBase64String(base64Cipher);
        }

        #endregion

        #region 加密

        public static string EncreptRSA(string plainText, RSACryptoServiceProvider rsa)
        {
            //将要加密的字符串保存为 UTF8 的byte格式
            byte[] plainbytes = GetUtf8bytes(plainText);
            // With PKCS#1 v1.5 padding the UTF-8 input may be at most the key size in bytes minus
            // 11, so a 1024-bit key allows 117 bytes, and longer input makes Encrypt throw.
            byte[] cipher = rsa.Encrypt(plainbytes, false);
            return EncodeToBase64(cipher);
        }
        //将cipher（byte[]格式）转换成Base64字符串
        public static string EncodeToBase64(byte[] cipher)
        {
            return Convert.ToBase64String(cipher);
        }
        #endregion
        #region 从字符串转换到UTF的byte[]
        //A:从字符串转换到UTF的byte[].
        public static byte[] GetUtf8bytes(string plainText)
        {
            //将字符串保存为 UTF8 的byte格式
            return Encoding.UTF8.GetBytes(plainText);
        }
        #endregion

    }
}
