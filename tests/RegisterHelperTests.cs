/*
 * Tests RegisterHelper without making a real registration. GetRegisterCode runs against a local
 * listener that refuses, and again with nothing listening, and the text its CodeGot event delivers
 * is compared each time. GetRegisterCode2 must return empty when a serial file is written
 * directly. The ApplicationData collection keeps these tests from running alongside others that
 * change the same environment.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using renledor.Helper;
using Xunit;

namespace renledor.Tests
{
    /// <summary>
    /// Unregistered: the tests' App.config points RegisterServer at this machine, where the refusing
    /// stand-in listens or nothing does. No serial is made or used.
    /// </summary>
    [Collection("ApplicationData")]
    public class RegisterHelperTests
    {
        /// <summary>
        /// Sets RegisterInfo, starts GetRegisterCode and blocks until CodeGot fires or 30 seconds
        /// pass, so a timeout returns null. The handler is removed afterwards so that later calls
        /// don't write into this call's result.
        /// </summary>
        static string Ask()
        {
            string got = null;
            var done = new ManualResetEvent(false);
            RegisterCodeGot handler = result => { got = result; done.Set(); };
            RegisterHelper.CodeGot += handler;
            RegisterHelper.RegisterInfo = new RegisterInfo { CustomerCode = "00000001", VerificationCode = "12345", MachineCode = RegisterHelper.GetMachineCode(), CEmail = "a@b.cn" };
            RegisterHelper.GetRegisterCode();
            done.WaitOne(30000);
            RegisterHelper.CodeGot -= handler;
            return got;
        }

        [Fact]
        public void GetRegisterCodeRaisesCodeGotWithTheServersRefusal()
        {
            HttpListener server = RegisterServer.Program.Listen(new Uri(ConfigurationManager.AppSettings["RegisterServer"]).Port);
            // The listener is closed in finally, so a failed assertion still frees the port for
            // the test that expects nothing to be listening.
            try
            {
                Assert.Equal(RegisterServer.Program.Refused, Ask());
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void GetRegisterCodeRaisesCodeGotWithTheNetworkErrorWhenNothingListens()
        {
            Assert.Equal("网络连接错误!", Ask());
        }

        [Fact]
        public void GetRegisterCode2IgnoresASerialWrittenByHand()
        {
            // XDG_CONFIG_HOME points at a fresh temporary folder so the serial file lands there,
            // and it is restored in finally.
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dravero", "会计电算化", "register.sn");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "X-1");
                Assert.Equal("", RegisterHelper.GetRegisterCode2());
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                Directory.Delete(folder, true);
            }
        }
    }
}
