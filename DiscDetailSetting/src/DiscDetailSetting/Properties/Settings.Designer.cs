namespace DiscDetailSetting.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.3.0.0")]
    public partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings m_Value;
        
        private static object m_SyncObject = new object();
        
        public static Settings Value {
            get {
                if ((m_Value == null)) {
                    System.Threading.Monitor.Enter(m_SyncObject);
                    if ((m_Value == null)) {
                        try {
                            m_Value = new Settings();
                        }
                        finally {
                            System.Threading.Monitor.Exit(m_SyncObject);
                        }
                    }
                }
                return m_Value;
            }
        }
    }
}
