using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CryptoLib;

namespace renledor.Helper
{
    public delegate void RegisterCodeGot(string result);

    /// <summary>
    /// Asks the register server (the appSettings entry after the four codes) for the serial of
    /// RegisterInfo. A serial has '-' after its first character; anything else is a message.
    /// </summary>
    public static class RegisterHelper
    {
        public static RegisterInfo RegisterInfo { get; set; }
        public static event RegisterCodeGot CodeGot;

        // The serial the server last returned for this machine, protected for this user and machine.
        private static string SerialFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dravero", "会计电算化", "register.sn"); }
        }

        /// <summary>
        /// Encrypts every field but SerialNumber on the caller's thread (one RSA block each), posts
        /// them in the background and raises CodeGot with the answer, or "网络连接错误!".
        /// </summary>
        public static void GetRegisterCode()
        {
            RegisterInfo info = RegisterInfo;
            ZJCryptoClient client = new ZJCryptoClient();
            NameValueCollection values = new NameValueCollection();
            foreach (PropertyInfo p in typeof(RegisterInfo).GetProperties())
            {
                if (p.Name != "SerialNumber")
                    values.Add(p.Name, client.PublicEncrept((string)p.GetValue(info, null) ?? ""));
            }
            string server = ConfigurationManager.AppSettings[4];
            ThreadPool.QueueUserWorkItem(delegate
            {
                string result;
                try
                {
                    using (WebClient web = new WebClient())
                        result = Encoding.UTF8.GetString(web.UploadValues(server, values));
                }
                catch (WebException)
                {
                    result = "网络连接错误!";
                }
                if (result.IndexOf("-") > 0 && info.MachineCode == GetMachineCode())
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(SerialFile));
                    File.WriteAllBytes(SerialFile, ProtectedData.Protect(Encoding.UTF8.GetBytes(result), Entropy, DataProtectionScope.CurrentUser));
                }
                RegisterCodeGot handler = CodeGot;
                if (handler != null)
                    handler(result);
            });
        }

        // Binds the kept serial to this machine as well as to this user.
        private static byte[] Entropy
        {
            get { return Encoding.UTF8.GetBytes(GetMachineCode()); }
        }

        /// <summary>
        /// The serial the register server last returned for this machine and user; empty when none
        /// or when the file does not unprotect here.
        /// </summary>
        public static string GetRegisterCode2()
        {
            if (!File.Exists(SerialFile))
                return "";
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(SerialFile), Entropy, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException)
            {
                return "";
            }
        }

        /// <summary>
        /// 16 hex digits derived from the machine's name.
        /// </summary>
        public static string GetMachineCode()
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)), 0, 8).Replace("-", "");
        }
    }
}
