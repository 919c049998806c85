/*
 * Starts the WPF application and checks whether this copy is registered. Main grants the current
 * user full control of the folder above the working directory, hooks a handler that reports any
 * uncaught UI exception and ends the process, then runs the app. OnStartup shows a splash screen
 * and reads four app settings. If all four are present, it asks RegisterHelper for a register
 * code, and GotCode decides RegisteVersion from the answer. An unregistered result clears those
 * settings on disk, so the next start finds them empty. Every change to RegisteVersion raises
 * RegisteVersionPropertyChanged.
 */
using System;
using System.Configuration;
using System.Windows;
using renledor.Helper;
using System.IO;
using renledor.Properties;
using System.Threading;
using System.Windows.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
namespace renledor
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public class App : Application
    {
        #region 注册相关内容

        /// <summary>
        /// Handlers receive the new registration state.
        /// </summary>
        public delegate void RegisterStatusChangedEventHandler(bool newValue);
        /// <summary>
        /// Backing field for RegisteVersion; it stays false until a registration check sets it.
        /// </summary>
        private bool _registeVersion;
        public event RegisterStatusChangedEventHandler RegisteVersionPropertyChanged;
        protected void OnRegisteVersionPropertyChanged(bool newValue)
        {
            // With no subscribers the change is silently dropped.
            if (RegisteVersionPropertyChanged != null)
                RegisteVersionPropertyChanged(newValue);
        }
        #endregion
        /// <summary>
        /// 程序入口
        /// </summary>
        [STAThread]
        [LoaderOptimization(LoaderOptimization.MultiDomainHost)]
        public static void Main()
        {
            // The folder is the parent of the current working directory, not of the executable, so
            // it depends on where the process was launched from.
            string folder = Directory.GetParent(Directory.GetCurrentDirectory()).ToString();
            // This runs before the App object exists; any failure inside is swallowed and startup
            // continues.
            SetFileRole(folder);
            App app = new App();
            // Hooked before Run so exceptions thrown on the UI thread from the very first window
            // are caught.
            app.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(app_DispatcherUnhandledException);
            app.Run();
        }
        public static void SetFileRole(string foldPath)
        {
            try
            {
                // The user running the program is added to the folder's access list, which keeps its other entries.
                DirectorySecurity fileSecurity = Directory.GetAccessControl(foldPath);
                // The rule inherits to subfolders and files; the ACL's other entries are kept.
                fileSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                Directory.SetAccessControl(foldPath, fileSecurity);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 捕捉全局异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void app_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("程序运行时发生异常:\r\n错误信息:" + e.Exception.Message, "发生异常",
                MessageBoxButton.OK,MessageBoxImage.Exclamation);
            e.Handled = false;
            // The process ends right after the message box closes, so no later code in the app
            // runs.
            System.Environment.Exit(0);
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Show(false) means the splash is not closed automatically; it stays up until
            // something closes it through the SplashScreen property.
            _splashScreen = new SplashScreen("splashscreen.jpg");//显示启动动画窗口
            _splashScreen.Show(false);
            //检测版本
            string customerCode = ConfigurationManager.AppSettings[0];
            string versionCode = ConfigurationManager.AppSettings[1];
            string machineCode = ConfigurationManager.AppSettings[2];
            string code = ConfigurationManager.AppSettings[3];
            // Any missing setting marks the copy unregistered at once, and no register-code
            // request is made.
            if (string.IsNullOrEmpty(customerCode) || string.IsNullOrEmpty(versionCode) || string.IsNullOrEmpty(machineCode) || string.IsNullOrEmpty(code))
            {
                RegisteVersion = false;
            }
            else
            {
                Version softVersion = new Version(System.Windows.Forms.Application.ProductVersion);
                // VerificationCode takes the second setting, and the fourth setting is the code
                // checked later in GotCode.
                RegisterInfo info = new RegisterInfo()//创建软件注册信息类
                {
                   CustomerCode=customerCode,
                   MachineCode=machineCode,
                   VerificationCode=versionCode
                };
                RegisterHelper.RegisterInfo = info;
                // The handler is attached before the request so the result cannot arrive unheard.
                RegisterHelper.CodeGot += new RegisterCodeGot(RegisterHelper_CodeGot);
                RegisterHelper.GetRegisterCode();
            }
            CurrentTestMode = TestMode.Studing;
            this.StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
           
        }
        void RegisterHelper_CodeGot(string result)
        {
            // Invoke runs GotCode on the App's dispatcher thread and blocks the caller until
            // GotCode has finished.
            this.Dispatcher.Invoke(new RegisterCodeGot(GotCode),result);
        }
        void GotCode(string result)
        {
            // A result with a dash after its first character is treated as a register code. The
            // stored code is upper-cased before comparing, so a stored "ab-12" matches a result of
            // "AB-12".
            if (result.IndexOf("-") > 0)
            {
                if (ConfigurationManager.AppSettings[3].ToUpper() == result)
                {
                    RegisteVersion = true;
                }
                else
                {
                    RegisteVersion = false;
                }
            }
            else if (result == "网络连接错误!")
            {
                if (ConfigurationManager.AppSettings[3].ToUpper() == RegisterHelper.GetRegisterCode2())
                {
                    RegisteVersion = true;
                }
                else
                {
                    RegisteVersion = false;
                }
            }
            if (!RegisteVersion)
            {
                // Settings are cleared in the executable's own config file by name and saved, so
                // the next OnStartup takes the empty-settings branch.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings["CustomerCode"].Value = "";
                config.AppSettings.Settings["VerificationCode"].Value = "";
                config.AppSettings.Settings["MachineCode"].Value = "";
                config.AppSettings.Settings["RegisterCode"].Value = "";
                config.Save(ConfigurationSaveMode.Modified);
            }
        }
        private SplashScreen _splashScreen;//启动动画
        public SplashScreen SplashScreen
        {
            get { return _splashScreen; }
        }

        public TestMode CurrentTestMode { get; set; }
        public bool RegisteVersion
        {
            get
            {
                return _registeVersion;
            }
            set
            {
                // The event fires on every assignment, even when the value does not change.
                _registeVersion = value;
                OnRegisteVersionPropertyChanged(value);
            }
        }
    }
}
