/*
 * Encrypts text with a fixed RSA public key stored as XML, passing the work to ZJCryptoHelper,
 * which returns the cipher as Base64.
 */
using System.Security.Cryptography;

namespace CryptoLib
{
    public class ZJCryptoClient:IZJCryptoClient
    {
        /// <summary>
        /// Holds only Modulus and Exponent, so a provider loaded from it can encrypt but not
        /// decrypt.
        /// </summary>
        private static string rsaKey =
@"<RSAKeyValue><Modulus>sQkL479btlX2YnaeSrwYWWR9pKGXnvvv56Q33vLoq0SCr3yZBNMnN/fPeNq1gBtsE6CssfACUirGVt3qotJIO5lm2U7bSiyy5vuadsX0x80SQlfBSgEyL7XiKWN/C083W+q4NvrlYZtRVZwrUGUw2brkaRO7SXUhY9i/dX/DyEM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        #region 加密、解密方法
        public string PublicEncrept(string plainText)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(rsaKey);
                return ZJCryptoHelper.EncreptRSA(plainText, rsa);
            }
        }
        #endregion
    }
}
