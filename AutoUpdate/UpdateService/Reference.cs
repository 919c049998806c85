namespace LazyTest.Update.Updator.UpdateService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FileList", Namespace="http://schemas.datacontract.org/2004/07/LazyTest.StoreModels")]
    [System.SerializableAttribute()]
    public partial class FileList : LazyTest.Update.Updator.UpdateService.StoreModelBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LazyTest.Update.Updator.UpdateService.UpdateFileStoreModel[] UpdateFilesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LazyTest.Update.Updator.UpdateService.UpdateFileStoreModel[] UpdateFiles {
            get {
                return this.UpdateFilesField;
            }
            set {
                if ((object.ReferenceEquals(this.UpdateFilesField, value) != true)) {
                    this.UpdateFilesField = value;
                    this.RaisePropertyChanged("UpdateFiles");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateFileStoreModel", Namespace="http://schemas.datacontract.org/2004/07/LazyTest.StoreModels")]
    [System.SerializableAttribute()]
    public partial class UpdateFileStoreModel : LazyTest.Update.Updator.UpdateService.StoreModelBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DirField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] FileBinaryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid SchoolUIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid UIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long VersionCodeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dir {
            get {
                return this.DirField;
            }
            set {
                if ((object.ReferenceEquals(this.DirField, value) != true)) {
                    this.DirField = value;
                    this.RaisePropertyChanged("Dir");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] FileBinary {
            get {
                return this.FileBinaryField;
            }
            set {
                if ((object.ReferenceEquals(this.FileBinaryField, value) != true)) {
                    this.FileBinaryField = value;
                    this.RaisePropertyChanged("FileBinary");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FileName {
            get {
                return this.FileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FileNameField, value) != true)) {
                    this.FileNameField = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SchoolUID {
            get {
                return this.SchoolUIDField;
            }
            set {
                if ((this.SchoolUIDField.Equals(value) != true)) {
                    this.SchoolUIDField = value;
                    this.RaisePropertyChanged("SchoolUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid UID {
            get {
                return this.UIDField;
            }
            set {
                if ((this.UIDField.Equals(value) != true)) {
                    this.UIDField = value;
                    this.RaisePropertyChanged("UID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long VersionCode {
            get {
                return this.VersionCodeField;
            }
            set {
                if ((this.VersionCodeField.Equals(value) != true)) {
                    this.VersionCodeField = value;
                    this.RaisePropertyChanged("VersionCode");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UpdateService.IUpdateService")]
    public interface IUpdateService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/AskForUpdate", ReplyAction="http://tempuri.org/IUpdateService/AskForUpdateResponse")]
        LazyTest.Update.Updator.UpdateService.FileList AskForUpdate(LazyTest.Update.Updator.UpdateService.FileList files, System.Guid schoolUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/Download", ReplyAction="http://tempuri.org/IUpdateService/DownloadResponse")]
        byte[] Download(System.Guid uid);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UpdateServiceClient : System.ServiceModel.ClientBase<LazyTest.Update.Updator.UpdateService.IUpdateService>, LazyTest.Update.Updator.UpdateService.IUpdateService {
        
        public UpdateServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public LazyTest.Update.Updator.UpdateService.FileList AskForUpdate(LazyTest.Update.Updator.UpdateService.FileList files, System.Guid schoolUID) {
            return base.Channel.AskForUpdate(files, schoolUID);
        }
        
        public byte[] Download(System.Guid uid) {
            return base.Channel.Download(uid);
        }
    }
}
