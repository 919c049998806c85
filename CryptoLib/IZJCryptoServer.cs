/*
 * Declares server-side string encryption and decryption, both symmetric (DES) and
 * public/private-key.
 */
namespace CryptoLib
{
    public interface IZJCryptoServer
    {
        string DesEncrept(string plainText);
        string DesDecrepty(string cipherText);
        string PublicEncrept(string plainText);

        string PrivateDecrept(string cipherText);
    }
}
