namespace BellaZo.Mapping.CreateReport.Properties {
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Resources;
    using System.Globalization;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;


    [DebuggerNonUserCode()]
    [CompilerGenerated()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Mapping.CreateReport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AccessCaption {
            get {
                return ResourceManager.GetString("AccessCaption", resourceCulture);
            }
        }
        
        internal static string AccessDescription {
            get {
                return ResourceManager.GetString("AccessDescription", resourceCulture);
            }
        }
        
        internal static string ActionNameCreate {
            get {
                return ResourceManager.GetString("ActionNameCreate", resourceCulture);
            }
        }
        
        internal static string MenuCaption {
            get {
                return ResourceManager.GetString("MenuCaption", resourceCulture);
            }
        }
        
        internal static string MenuCaptionBase {
            get {
                return ResourceManager.GetString("MenuCaptionBase", resourceCulture);
            }
        }
        
        internal static string ShortcutKeys {
            get {
                return ResourceManager.GetString("ShortcutKeys", resourceCulture);
            }
        }
        
        internal static string StatusInsertName {
            get {
                return ResourceManager.GetString("StatusInsertName", resourceCulture);
            }
        }
        
        internal static string StatusInsertNumber {
            get {
                return ResourceManager.GetString("StatusInsertNumber", resourceCulture);
            }
        }
        
        internal static string StatusNumberCollision {
            get {
                return ResourceManager.GetString("StatusNumberCollision", resourceCulture);
            }
        }
        
        internal static string StatusReady {
            get {
                return ResourceManager.GetString("StatusReady", resourceCulture);
            }
        }
    }
}
