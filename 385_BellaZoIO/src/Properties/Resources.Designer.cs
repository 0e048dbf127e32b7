namespace BellaZo.IO.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.IO.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string CaptionImportAccountingUnits {
            get {
                return ResourceManager.GetString("CaptionImportAccountingUnits", resourceCulture);
            }
        }

        internal static string DescriptionImportAccountingUnits {
            get {
                return ResourceManager.GetString("DescriptionImportAccountingUnits", resourceCulture);
            }
        }

        internal static string MessageTextImportAccountingUnitsFailure {
            get {
                return ResourceManager.GetString("MessageTextImportAccountingUnitsFailure", resourceCulture);
            }
        }

        internal static string MessageTextImportAccountingUnitsNothingToImport {
            get {
                return ResourceManager.GetString("MessageTextImportAccountingUnitsNothingToImport", resourceCulture);
            }
        }

        internal static string MessageTextImportAccountingUnitsSuccessfulyDone {
            get {
                return ResourceManager.GetString("MessageTextImportAccountingUnitsSuccessfulyDone", resourceCulture);
            }
        }

        internal static string QuestionsTextAskImportAccountingUnitsNotComplete {
            get {
                return ResourceManager.GetString("QuestionsTextAskImportAccountingUnitsNotComplete", resourceCulture);
            }
        }

        internal static string QuestionTextAskImportAccountingUnitsComplete {
            get {
                return ResourceManager.GetString("QuestionTextAskImportAccountingUnitsComplete", resourceCulture);
            }
        }

        internal static string TextMissingAbbreviationAccountingUnit {
            get {
                return ResourceManager.GetString("TextMissingAbbreviationAccountingUnit", resourceCulture);
            }
        }

        internal static string TextMissingNameAccountingUnit {
            get {
                return ResourceManager.GetString("TextMissingNameAccountingUnit", resourceCulture);
            }
        }

        internal static string TextMissingNumberAccountingUnit {
            get {
                return ResourceManager.GetString("TextMissingNumberAccountingUnit", resourceCulture);
            }
        }

        internal static string TextTranslationErrorAccountingUnitExponent {
            get {
                return ResourceManager.GetString("TextTranslationErrorAccountingUnitExponent", resourceCulture);
            }
        }

        internal static string TextTranslationErrorAccountingUnitFactor {
            get {
                return ResourceManager.GetString("TextTranslationErrorAccountingUnitFactor", resourceCulture);
            }
        }

        internal static string TextTranslationErrorAccountingUnitNumberOfRowElements {
            get {
                return ResourceManager.GetString("TextTranslationErrorAccountingUnitNumberOfRowElements", resourceCulture);
            }
        }

        internal static string TextValidationErrorLineFormatDescriptionImportAccountingUnits {
            get {
                return ResourceManager.GetString("TextValidationErrorLineFormatDescriptionImportAccountingUnits", resourceCulture);
            }
        }

        internal static string TextValidationErrorNoDataImportAccountingUnits {
            get {
                return ResourceManager.GetString("TextValidationErrorNoDataImportAccountingUnits", resourceCulture);
            }
        }
    }
}
