/*
 * Describes one update file by UID, name, directory and version code, with its bytes optional;
 * FileList keys its entries by UID.
 */
using System;

namespace LazyTest.StoreModels {
    /// <summary>
    /// 一个更新文件: Dir 为 ProgramFilesDirectory 或 UserDataFilesDirectory
    /// </summary>
    public class UpdateFileStoreModel {
        public Guid UID { get; set; }
        public string FileName { get; set; }
        public string Dir { get; set; }
        public long VersionCode { get; set; }
        public Guid SchoolUID { get; set; }
        public byte[] FileBinary { get; set; }
    }
}
