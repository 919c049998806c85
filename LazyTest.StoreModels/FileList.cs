/*
 * Keeps the client's list of updated files and stores it as JSON. LoadFromJson reads a saved list
 * back and SaveToJson overwrites the file. SetFile attaches a file's bytes, then adds or replaces
 * the file's entry by UID.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace LazyTest.StoreModels {
    /// <summary>
    /// 已更新文件的列表, 以 JSON 存在 update.pkg 中
    /// </summary>
    public class FileList {
        public List<UpdateFileStoreModel> UpdateFiles { get; set; } = new List<UpdateFileStoreModel>();

        public static FileList LoadFromJson(string path) {
            // A missing file gives null rather than an empty list, so callers must check before
            // using the result.
            if (!File.Exists(path)) {
                return null;
            }
            using (var stream = File.OpenRead(path)) {
                return (FileList)new DataContractJsonSerializer(typeof(FileList)).ReadObject(stream);
            }
        }

        public void SaveToJson(string path) {
            using (var stream = File.Create(path)) {
                new DataContractJsonSerializer(typeof(FileList)).WriteObject(stream, this);
            }
        }

        public void SetFile(UpdateFileStoreModel file, byte[] bytes) {
            file.FileBinary = bytes;
            // Matching is by UID alone, so repeated calls for one UID replace the whole entry and
            // never add a second one.
            int i = UpdateFiles.FindIndex(f => f.UID == file.UID);
            if (i < 0) {
                UpdateFiles.Add(file);
            } else {
                UpdateFiles[i] = file;
            }
        }
    }
}
