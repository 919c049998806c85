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
        public static string DecreptRSA(string base64Username, RSACryptoServiceProvider rsa)
        {
            byte[] cipher = DecodeFromBase64(base64Username);
            byte[] plainbytes = rsa.Decrypt(cipher, false);
            string plaintext = ToUtf8String(plainbytes);
            return plaintext;
        }

        #endregion

        #region
        public static string ToUtf8String(byte[] plainbytes)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            string plainText = utf8.GetString(plainbytes);
            return plainText;
        }

        #endregion

        #region 从Base64String到byte[]
        public static byte[] DecodeFromBase64(string base64Username)
        {
            byte[] result = Convert.FromBase64String(base64Username);
            return result;
        }

        #endregion

        #region 加密

        public static string EncreptRSA(string plainText, RSACryptoServiceProvider rsa)
        {
            //将要加密的字符串保存为 UTF8 的byte格式
            byte[] plainbytes = GetUtf8bytes(plainText);
            byte[] cipher = rsa.Encrypt(plainbytes, false);
            string base64Username = EncodeToBase64(cipher);
            return base64Username;
        }
        //将cipher（byte[]格式）转换成Base64字符串
        public static string EncodeToBase64(byte[] cipher)
        {
            string result = Convert.ToBase64String(cipher);
            return result;
        }
        #endregion
        #region 从字符串转换到UTF的byte[]
        //A:从字符串转换到UTF的byte[].
        public static byte[] GetUtf8bytes(string plainText)
        {
            //将字符串保存为 UTF8 的byte格式
            byte[] result = Encoding.UTF8.GetBytes(plainText);
            return result;
        }
        #endregion

    }
}
