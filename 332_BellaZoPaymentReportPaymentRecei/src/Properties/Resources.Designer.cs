namespace BellaZo.Payment.ReportPaymentReceipt.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Payment.ReportPaymentReceipt.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CaptionAcceptance {
            get {
                return ResourceManager.GetString("CaptionAcceptance", resourceCulture);
            }
        }
        
        internal static string CaptionAcceptanceMultiple {
            get {
                return ResourceManager.GetString("CaptionAcceptanceMultiple", resourceCulture);
            }
        }
        
        internal static string CaptionNoneRelevantAccountingCircles {
            get {
                return ResourceManager.GetString("CaptionNoneRelevantAccountingCircles", resourceCulture);
            }
        }
        
        internal static string CaptionNotReportedErrorOccured {
            get {
                return ResourceManager.GetString("CaptionNotReportedErrorOccured", resourceCulture);
            }
        }
        
        internal static string CaptionPayout {
            get {
                return ResourceManager.GetString("CaptionPayout", resourceCulture);
            }
        }
        
        internal static string CaptionPayoutMultiple {
            get {
                return ResourceManager.GetString("CaptionPayoutMultiple", resourceCulture);
            }
        }
        
        internal static string CaptionReportAcceptance {
            get {
                return ResourceManager.GetString("CaptionReportAcceptance", resourceCulture);
            }
        }
        
        internal static string CaptionReportAcceptanceMutliple {
            get {
                return ResourceManager.GetString("CaptionReportAcceptanceMutliple", resourceCulture);
            }
        }
        
        internal static string CaptionReportPayout {
            get {
                return ResourceManager.GetString("CaptionReportPayout", resourceCulture);
            }
        }
        
        internal static string CaptionReportPayoutMutliple {
            get {
                return ResourceManager.GetString("CaptionReportPayoutMutliple", resourceCulture);
            }
        }
        
        internal static string DisplayNameCreditNote {
            get {
                return ResourceManager.GetString("DisplayNameCreditNote", resourceCulture);
            }
        }
        
        internal static string MessageTextAccountingCirclesNoneRelevant {
            get {
                return ResourceManager.GetString("MessageTextAccountingCirclesNoneRelevant", resourceCulture);
            }
        }
        
        internal static string MessageTextHints {
            get {
                return ResourceManager.GetString("MessageTextHints", resourceCulture);
            }
        }
        
        internal static string MessageTextNotReprotedReceipts {
            get {
                return ResourceManager.GetString("MessageTextNotReprotedReceipts", resourceCulture);
            }
        }
        
        internal static string MessageTextReportResult {
            get {
                return ResourceManager.GetString("MessageTextReportResult", resourceCulture);
            }
        }
        
        internal static string QuestionTextPrintAfterExport {
            get {
                return ResourceManager.GetString("QuestionTextPrintAfterExport", resourceCulture);
            }
        }
        
        internal static string QuestionTextRepeatReportingMultiple {
            get {
                return ResourceManager.GetString("QuestionTextRepeatReportingMultiple", resourceCulture);
            }
        }
        
        internal static string QuestionTextRepeatReportingSingle {
            get {
                return ResourceManager.GetString("QuestionTextRepeatReportingSingle", resourceCulture);
            }
        }
        
        internal static string QuestionTextReportMultiple {
            get {
                return ResourceManager.GetString("QuestionTextReportMultiple", resourceCulture);
            }
        }
        
        internal static string QuestionTextReportSingle {
            get {
                return ResourceManager.GetString("QuestionTextReportSingle", resourceCulture);
            }
        }
        
        internal static byte[] Vorlage_1_Annahmeanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_1_Annahmeanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_1_Auszahlungsanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_1_Auszahlungsanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_2_Annahmeanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_2_Annahmeanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_2_Auszahlungsanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_2_Auszahlungsanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_3_Annahmeanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_3_Annahmeanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_3_Auszahlungsanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_3_Auszahlungsanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_4_Annahmeanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_4_Annahmeanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Vorlage_4_Auszahlungsanordnung {
            get {
                object obj = ResourceManager.GetObject("Vorlage_4_Auszahlungsanordnung", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
