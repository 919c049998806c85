using System;
using CryptoLib;

namespace CryptoLibExample
{
    /// <summary>
    /// Encrypts the text given on the command line with the program's public key and prints
    /// the Base64 block that the register server would receive.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string text = args.Length > 0 ? string.Join(" ", args) : "hello";
            Console.WriteLine(new ZJCryptoClient().PublicEncrept(text));
        }
    }
}
