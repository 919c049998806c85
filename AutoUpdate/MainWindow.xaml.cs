/*
 * Runs one update pass when the user clicks begin. It reads the local record of installed files
 * from update.pkg in the per-user data folder and sends it to the update service. It downloads
 * each file the service returns and writes it under the program folder or the data folder. Each
 * write is recorded in the local list, and the list is saved only once the loop ends. The finish
 * button then launches renledor.exe from the program folder and closes the window.
 */
using LazyTest.StoreModels;
using LazyTest.Update.Updator.UpdateService;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;

namespace LazyTest.Update.Updator {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window {
        private static Guid SchoolUID = new Guid("00000000-0000-0000-0000-000000000000");
        private static string dataPath = @"dravero/会计电算化/Data";
        public static string AppDataPath {
            // Rebuilt on every read from the roaming ApplicationData folder, so each caller gets
            // the same full path.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), dataPath); }
        }
        public MainWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Directory of the running executable, found through the Windows Forms Application class;
        /// program files are written here and renledor.exe is started from here.
        /// </summary>
        private string ExePath => Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

        private void Begin_Click(object sender, RoutedEventArgs e) {
            try {
                // Transport security means the call runs over HTTPS. The size and reader quotas
                // are raised to their maximum and the timeouts set to ten minutes so that whole
                // file binaries fit in one message.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.MaxBufferPoolSize = int.MaxValue;
                binding.ReceiveTimeout = new TimeSpan(0, 10, 0);
                binding.SendTimeout = new TimeSpan(0, 10, 0);
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = 128;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                // Created first so that both loading update.pkg and the final save have a folder
                // to use.
                if (!Directory.Exists(AppDataPath)) {
                    Directory.CreateDirectory(AppDataPath);
                }
                var endpointAddress = new EndpointAddress("https://upd.updates.example/UpdateService.svc");
                UpdateServiceClient updateService = new UpdateServiceClient(binding, endpointAddress);
                txbInfo.Text += "正在连接更新服务器……\r\n";
                LazyTest.StoreModels.FileList localFilelist = LazyTest.StoreModels.FileList.LoadFromJson(System.IO.Path.Combine(AppDataPath, "update.pkg"));
                txbInfo.Text += "正在获取更新列表……\r\n";
                // A null load is treated as an empty list, so nothing is posted and the service
                // decides every file.
                if(localFilelist == null) {
                    localFilelist = new LazyTest.StoreModels.FileList();
                }
                // The service proxy FileList and the local StoreModels FileList are separate
                // types, so each entry is copied field by field.
                LazyTest.Update.Updator.UpdateService.FileList post = new LazyTest.Update.Updator.UpdateService.FileList();
                post.UpdateFiles = new UpdateService.UpdateFileStoreModel[localFilelist.UpdateFiles.Count];
                for(int i = 0; i < localFilelist.UpdateFiles.Count; i++) {
                    post.UpdateFiles[i] = new UpdateService.UpdateFileStoreModel();
                    post.UpdateFiles[i].FileBinary = localFilelist.UpdateFiles[i].FileBinary;
                    post.UpdateFiles[i].UID = localFilelist.UpdateFiles[i].UID;
                    post.UpdateFiles[i].Dir = localFilelist.UpdateFiles[i].Dir;
                    post.UpdateFiles[i].FileName = localFilelist.UpdateFiles[i].FileName;
                    post.UpdateFiles[i].VersionCode = localFilelist.UpdateFiles[i].VersionCode;
                    post.UpdateFiles[i].SchoolUID = localFilelist.UpdateFiles[i].SchoolUID;
                }
                var updates = updateService.AskForUpdate(post, SchoolUID);
                // This only prints a message; the loop below then runs zero times and the
                // unchanged list is still saved.
                if (updates.UpdateFiles.Count() == 0) {
                    txbInfo.Text += "没有文件需要更新\r\n";
                }
                foreach (var item in updates.UpdateFiles) {
                    // The bytes are downloaded before the folder kind is checked, so skipped files
                    // are still fetched.
                    var buff = updateService.Download(item.UID);
                    txbInfo.Text += "正在更新文件" + item.FileName + "\r\n";
                    string path = "";
                    switch (item.Dir) {
                        case "ProgramFilesDirectory":
                            path = CombineWithinFolder(ExePath, item.FileName);
                            break;
                        case "UserDataFilesDirectory":
                            path = CombineWithinFolder(AppDataPath, item.FileName);
                            break;
                        case "UserConfigFilesDirectory":
                            break;
                        case "SystemFilesDirectory":
                            break;
                        default:
                            break;
                    }
                    // A folder kind this updater does not place is skipped, so the other files still land and the list is saved.
                    if (path == "") {
                        txbInfo.Text += "跳过文件" + item.FileName + "\r\n";
                        continue;
                    }
                    // WriteAllBytes replaces any existing file at that path.
                    File.WriteAllBytes(path, buff);
                    LazyTest.StoreModels.UpdateFileStoreModel updatedFile = new LazyTest.StoreModels.UpdateFileStoreModel();
                    updatedFile.FileName = item.FileName;
                    updatedFile.FileBinary = item.FileBinary;
                    updatedFile.Dir = item.Dir;
                    updatedFile.SchoolUID = item.SchoolUID;
                    updatedFile.VersionCode = item.VersionCode;
                    updatedFile.UID = item.UID;

                    // If a later step throws, the catch skips the save below, so files already
                    // written are not recorded in update.pkg.
                    localFilelist.SetFile(updatedFile, buff);
                }
                localFilelist.SaveToJson(Path.Combine(AppDataPath, "update.pkg"));
                txbInfo.Text += "完成……\r\n";
                // The buttons only change after a full pass. After a failure they stay as they
                // were, so the user can try again.
                btnFinish.IsEnabled = true;
                btnUpdate.IsEnabled = false;
                btnCancel.IsEnabled = false;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
         }

        /// <summary>
        /// Resolves fileName under baseDir and throws if the result leaves it. For example, baseDir
        /// C:\App with ..\x.dll resolves to C:\x.dll, which lacks the prefix C:\App\ and is
        /// rejected. A rooted fileName replaces the base in Path.Combine and fails the same way.
        /// </summary>
        private static string CombineWithinFolder(string baseDir, string fileName) {
            string root = Path.GetFullPath(baseDir);
            string full = Path.GetFullPath(Path.Combine(root, fileName));
            // The trailing separator keeps a sibling such as C:\AppOther from matching C:\App. The
            // ignore-case comparison matches how Windows treats paths.
            string prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            if (!full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                throw new InvalidDataException("文件名无效: " + fileName);
            }
            return full;
        }

        private void Return_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void Finish_Click(object sender, RoutedEventArgs e) {
            // Started before Close, so the update window ends after the launch call returns.
            Process.Start(Path.Combine(ExePath, "renledor.exe"));
            this.Close();
        }
    }
}
