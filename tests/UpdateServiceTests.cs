/*
 * Runs the update service in-process on a free loopback port, over a temporary folder that holds
 * one file in each served directory. The tests drive it through the proxy client: they post the
 * local list, download each returned file and merge it into the local FileList. Each test gets its
 * own folder and host, and Dispose removes both.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using LazyTest.StoreModels;
using Xunit;
using Proxy = LazyTest.Update.Updator.UpdateService;

namespace renledor.Tests
{
    public class UpdateServiceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly ServiceHost host;
        private readonly Proxy.UpdateServiceClient client;

        public UpdateServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "ProgramFilesDirectory"));
            Directory.CreateDirectory(Path.Combine(folder, "UserDataFilesDirectory"));
            File.WriteAllText(Path.Combine(folder, "ProgramFilesDirectory", "a.dll"), "a1");
            File.WriteAllText(Path.Combine(folder, "UserDataFilesDirectory", "b.z"), "b1");
            // Binding to port 0 lets the system pick a free port. The listener stops at once so
            // the service host can open that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = UpdateService.UpdateService.Open(port, folder);
            client = new Proxy.UpdateServiceClient(new BasicHttpBinding(),
                new EndpointAddress("http://127.0.0.1:" + port + "/UpdateService.svc"));
        }

        public void Dispose()
        {
            host.Close();
            Directory.Delete(folder, true);
        }

        // What Begin_Click does with the lists: posts the local list, keeps each answered file with its bytes.
        private Proxy.FileList Update(FileList local)
        {
            // Each local model is copied field by field into the proxy type because the two are
            // distinct classes.
            var post = new Proxy.FileList();
            post.UpdateFiles = local.UpdateFiles.Select(f => new Proxy.UpdateFileStoreModel { UID = f.UID, Dir = f.Dir,
                FileName = f.FileName, VersionCode = f.VersionCode, SchoolUID = f.SchoolUID, FileBinary = f.FileBinary }).ToArray();
            var updates = client.AskForUpdate(post, Guid.Empty);
            foreach (var item in updates.UpdateFiles)
            {
                // FileBinary is left unset here because SetFile fills it from Download's bytes
                // before it inserts or replaces the entry by UID.
                local.SetFile(new UpdateFileStoreModel { UID = item.UID, FileName = item.FileName, Dir = item.Dir,
                    VersionCode = item.VersionCode, SchoolUID = item.SchoolUID }, client.Download(item.UID));
            }
            return updates;
        }

        [Fact]
        public void A_first_ask_with_an_empty_list_returns_every_served_file_and_Download_its_bytes()
        {
            var local = new FileList();
            var updates = Update(local);

            Assert.Equal(new[] { "ProgramFilesDirectory/a.dll", "UserDataFilesDirectory/b.z" },
                updates.UpdateFiles.Select(f => f.Dir + "/" + f.FileName).OrderBy(n => n));
            Assert.Equal("a1", Encoding.UTF8.GetString(local.UpdateFiles.Single(f => f.FileName == "a.dll").FileBinary));
        }

        [Fact]
        public void After_SaveToJson_and_LoadFromJson_a_second_ask_returns_only_the_changed_file()
        {
            // Before the first save the package file does not exist, so LoadFromJson returns null.
            string pkg = Path.Combine(folder, "update.pkg");
            Assert.Null(FileList.LoadFromJson(pkg));
            var first = new FileList();
            Update(first);
            first.SaveToJson(pkg);
            string b = Path.Combine(folder, "UserDataFilesDirectory", "b.z");
            File.WriteAllText(b, "b2");
            // Rewriting b.z and moving its write time forward is the only change between the two
            // asks, so the second ask must return b.z alone.
            File.SetLastWriteTimeUtc(b, DateTime.UtcNow.AddMinutes(1));

            var local = FileList.LoadFromJson(pkg);
            Assert.Equal("b.z", Update(local).UpdateFiles.Single().FileName);
            // Count stays 2 because SetFile replaced b.z's entry by UID instead of adding a new
            // one.
            Assert.Equal(2, local.UpdateFiles.Count);
            Assert.Equal("b2", Encoding.UTF8.GetString(local.UpdateFiles.Single(f => f.FileName == "b.z").FileBinary));
        }
    }
}
