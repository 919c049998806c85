// Stand-in for the update web service that AutoUpdate.exe asks, which
// cannot be had. It serves the files of a folder over WCF (BasicHttpBinding) on 127.0.0.1: the files
// in <folder>/ProgramFilesDirectory and <folder>/UserDataFilesDirectory, each with that subfolder as
// its Dir, a UID made from Dir and file name, and its last write time as VersionCode.
// Start: UpdateService.exe <port> <folder> [https]  (mono UpdateService.exe ... on Linux); Enter stops it.
// With https it serves over TLS, as AutoUpdate.exe asks; the port then needs a certificate bound to it.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Xml;
using LazyTest.StoreModels;

namespace UpdateService {
    [ServiceContract]
    public interface IUpdateService {
        [OperationContract]
        FileList AskForUpdate(FileList files, Guid schoolUID);

        [OperationContract]
        byte[] Download(Guid uid);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdateService : IUpdateService {
        private static readonly string[] Dirs = { "ProgramFilesDirectory", "UserDataFilesDirectory" };
        private readonly string folder;

        public UpdateService(string folder) {
            this.folder = folder;
        }

        private UpdateFileStoreModel[] Files() {
            return (from dir in Dirs
                    where Directory.Exists(Path.Combine(folder, dir))
                    from path in Directory.GetFiles(Path.Combine(folder, dir))
                    let name = Path.GetFileName(path)
                    select new UpdateFileStoreModel {
                        UID = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(dir + "/" + name))),
                        FileName = name,
                        Dir = dir,
                        VersionCode = File.GetLastWriteTimeUtc(path).Ticks
                    }).ToArray();
        }

        public FileList AskForUpdate(FileList files, Guid schoolUID) {
            var answer = new FileList();
            foreach (var file in Files()) {
                if (!files.UpdateFiles.Any(f => f.UID == file.UID && f.VersionCode >= file.VersionCode)) {
                    file.SchoolUID = schoolUID;
                    answer.UpdateFiles.Add(file);
                }
            }
            return answer;
        }

        public byte[] Download(Guid uid) {
            var file = Files().Single(f => f.UID == uid);
            return File.ReadAllBytes(Path.Combine(folder, file.Dir, file.FileName));
        }

        public static ServiceHost Open(int port, string folder, string scheme = "http") {
            var host = new ServiceHost(new UpdateService(folder), new Uri(scheme + "://127.0.0.1:" + port + "/UpdateService.svc"));
            var binding = new BasicHttpBinding(scheme == "https" ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            host.AddServiceEndpoint(typeof(IUpdateService), binding, "");
            host.Open();
            return host;
        }

        private static void Main(string[] args) {
            string scheme = args.Length > 2 ? args[2] : "http";
            var host = Open(int.Parse(args[0]), args[1], scheme);
            Console.WriteLine("UpdateService: " + scheme + "://127.0.0.1:" + args[0] + "/UpdateService.svc serves " + Path.GetFullPath(args[1]));
            Console.ReadLine();
            host.Close();
        }
    }
}
