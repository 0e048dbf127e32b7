namespace BellaZo.Connectors.ExportAccountContacts.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Connectors.ExportAccountContacts.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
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
        
        internal static string MessageCaptionDeletionImpossible {
            get {
                return ResourceManager.GetString("MessageCaptionDeletionImpossible", resourceCulture);
            }
        }
        
        internal static string MessageCaptionExportError {
            get {
                return ResourceManager.GetString("MessageCaptionExportError", resourceCulture);
            }
        }
        
        internal static string MessageCaptionNoAccountContacts {
            get {
                return ResourceManager.GetString("MessageCaptionNoAccountContacts", resourceCulture);
            }
        }
        
        internal static string MessageTextDeletionImpossible {
            get {
                return ResourceManager.GetString("MessageTextDeletionImpossible", resourceCulture);
            }
        }
        
        internal static string MessageTextExportError {
            get {
                return ResourceManager.GetString("MessageTextExportError", resourceCulture);
            }
        }
        
        internal static string MessageTextNoAccountContacts {
            get {
                return ResourceManager.GetString("MessageTextNoAccountContacts", resourceCulture);
            }
        }
        
        internal static string QuestionCaptionOpenFile {
            get {
                return ResourceManager.GetString("QuestionCaptionOpenFile", resourceCulture);
            }
        }
        
        internal static string QuestionTextOpenFile {
            get {
                return ResourceManager.GetString("QuestionTextOpenFile", resourceCulture);
            }
        }
        
        internal static string RowCaptionBankAccountNumber {
            get {
                return ResourceManager.GetString("RowCaptionBankAccountNumber", resourceCulture);
            }
        }
        
        internal static string RowCaptionBankAccountOwner {
            get {
                return ResourceManager.GetString("RowCaptionBankAccountOwner", resourceCulture);
            }
        }
        
        internal static string RowCaptionBankCodeNumber {
            get {
                return ResourceManager.GetString("RowCaptionBankCodeNumber", resourceCulture);
            }
        }
        
        internal static string RowCaptionBic {
            get {
                return ResourceManager.GetString("RowCaptionBic", resourceCulture);
            }
        }
        
        internal static string RowCaptionCity {
            get {
                return ResourceManager.GetString("RowCaptionCity", resourceCulture);
            }
        }
        
        internal static string RowCaptionCountry {
            get {
                return ResourceManager.GetString("RowCaptionCountry", resourceCulture);
            }
        }
        
        internal static string RowCaptionIban {
            get {
                return ResourceManager.GetString("RowCaptionIban", resourceCulture);
            }
        }
        
        internal static string RowCaptionName {
            get {
                return ResourceManager.GetString("RowCaptionName", resourceCulture);
            }
        }
        
        internal static string RowCaptionNumber {
            get {
                return ResourceManager.GetString("RowCaptionNumber", resourceCulture);
            }
        }
        
        internal static string RowCaptionStreet {
            get {
                return ResourceManager.GetString("RowCaptionStreet", resourceCulture);
            }
        }
        
        internal static string RowCaptionZipCode {
            get {
                return ResourceManager.GetString("RowCaptionZipCode", resourceCulture);
            }
        }
    }
}
