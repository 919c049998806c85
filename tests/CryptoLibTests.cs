/*
 * Tests the CryptoLib RSA helpers. Public encryption yields one Base64 block that differs on each
 * call. Encrypting and decrypting with one key restores the text. Malformed Base64 throws
 * FormatException.
 */
using System;
using System.Security.Cryptography;
using CryptoLib;
using Xunit;

namespace renledor.Tests
{
    public class CryptoLibTests
    {
        [Fact]
        public void PublicEncrept_gives_one_random_padded_RSA_block_in_Base64()
        {
            var client = new ZJCryptoClient();
            string first = client.PublicEncrept("客户编码 0001");
            string second = client.PublicEncrept("客户编码 0001");

            // 128 bytes is 1024 bits, one RSA block at that size; two different ciphertexts for
            // the same text show the padding is random.
            Assert.Equal(128, Convert.FromBase64String(first).Length);
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void EncreptRSA_then_DecreptRSA_gives_the_text_back()
        {
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                string cipher = ZJCryptoHelper.EncreptRSA("会计电算化 abc 123", rsa);
                Assert.Equal("会计电算化 abc 123", ZJCryptoHelper.DecreptRSA(cipher, rsa));
            }
        }

        [Fact]
        public void DecodeFromBase64_refuses_text_that_is_not_Base64()
        {
            Assert.Throws<FormatException>(() => ZJCryptoHelper.DecodeFromBase64("不是Base64!"));
        }
    }
}
