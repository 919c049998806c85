/*
 * Declares the client-side contract: turning plain text into an encrypted string.
 */
namespace CryptoLib
{
    public interface IZJCryptoClient
    {
        string PublicEncrept(string plainText);
    }
}
