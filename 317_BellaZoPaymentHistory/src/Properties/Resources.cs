/*
 * Exposes the assembly's localized strings as static properties. Each property looks up a fixed
 * key through one shared ResourceManager, which is created on first access, and passes the
 * optional Culture override with every call. Setting Culture changes the language of all later
 * lookups. Leaving it null lets the manager use the current UI culture. The history plugins read
 * these strings in their constructors for captions, descriptions and access names, and when
 * building Difference entries for display names.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;

namespace BellaZo.Payment.History.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs, then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Passed to every GetString call. It is null by default, which makes the manager fall back
        /// to the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so lookups never need an instance. The attribute only silences
        /// the unused-code warning.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager once. The base name must match the embedded resource's full
                // name, or lookups fail.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Payment.History.Properties.Resources", typeof(Resources).Assembly);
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
            // The properties below read resourceCulture on each call and cache no strings, so a
            // new value applies to every later read.
            set {
				resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Used as AccessName by each plugin constructor. The key must match the resource entry
        /// exactly; a key missing from every fallback culture returns null.
        /// </summary>
        internal static string AccessCaptionBankingAccount {
            get {
                return ResourceManager.GetString("AccessCaptionBankingAccount", resourceCulture);
            }
        }
        
        internal static string AccessCaptionBankingContactFinTs {
            get {
                return ResourceManager.GetString("AccessCaptionBankingContactFinTs", resourceCulture);
            }
        }
        
        internal static string AccessCaptionBankMovement {
            get {
                return ResourceManager.GetString("AccessCaptionBankMovement", resourceCulture);
            }
        }
        
        internal static string AccessCaptionInstruction {
            get {
                return ResourceManager.GetString("AccessCaptionInstruction", resourceCulture);
            }
        }
        
        internal static string AccessCaptionPaymentSetting {
            get {
                return ResourceManager.GetString("AccessCaptionPaymentSetting", resourceCulture);
            }
        }
        
        /// <summary>
        /// Captions feed each plugin's Caption property and are looked up again on every read.
        /// </summary>
        internal static string CaptionBankingAccount {
            get {
                return ResourceManager.GetString("CaptionBankingAccount", resourceCulture);
            }
        }
        
        internal static string CaptionBankingContactFinTs {
            get {
                return ResourceManager.GetString("CaptionBankingContactFinTs", resourceCulture);
            }
        }
        
        internal static string CaptionBankMovement {
            get {
                return ResourceManager.GetString("CaptionBankMovement", resourceCulture);
            }
        }
        
        internal static string CaptionInstruction {
            get {
                return ResourceManager.GetString("CaptionInstruction", resourceCulture);
            }
        }
        
        internal static string CaptionPaymentSetting {
            get {
                return ResourceManager.GetString("CaptionPaymentSetting", resourceCulture);
            }
        }
        
        /// <summary>
        /// Descriptions feed each plugin's Description property in the same way.
        /// </summary>
        internal static string DescriptionBankingAccount {
            get {
                return ResourceManager.GetString("DescriptionBankingAccount", resourceCulture);
            }
        }
        
        internal static string DescriptionBankingContactFinTs {
            get {
                return ResourceManager.GetString("DescriptionBankingContactFinTs", resourceCulture);
            }
        }
        
        internal static string DescriptionBankMovement {
            get {
                return ResourceManager.GetString("DescriptionBankMovement", resourceCulture);
            }
        }
        
        internal static string DescriptionInstruction {
            get {
                return ResourceManager.GetString("DescriptionInstruction", resourceCulture);
            }
        }
        
        internal static string DescriptionPaymentSetting {
            get {
                return ResourceManager.GetString("DescriptionPaymentSetting", resourceCulture);
            }
        }
        
        /// <summary>
        /// Display names label single Difference entries: the banking type on account creation, and
        /// the executed and booked flags added for instructions and bank movements.
        /// </summary>
        internal static string DisplayNameBankingType {
            get {
                return ResourceManager.GetString("DisplayNameBankingType", resourceCulture);
            }
        }
        
        internal static string DisplayNameExecuted {
            get {
                return ResourceManager.GetString("DisplayNameExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read each time a qualifying booking produces an entry, so a Culture change affects only
        /// entries built afterwards.
        /// </summary>
        internal static string DisplayNameIsBooked {
            get {
                return ResourceManager.GetString("DisplayNameIsBooked", resourceCulture);
            }
        }
    }
}
