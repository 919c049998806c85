namespace selnetix.Coursewares.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        public Settings() {
        }
        /// <summary>
        /// Synchronized wraps the one shared instance that Default returns, so settings access from
        /// several threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
    }
}
