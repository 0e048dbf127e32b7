namespace BellaZo.Base.ReportProtocol.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Base.ReportProtocol.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Начальные остатки&quot;.
        /// </summary>
        internal static string AccessCaption {
            get {
                return ResourceManager.GetString("AccessCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выполнение&quot;.
        /// </summary>
        internal static string AccessCaptionExecute {
            get {
                return ResourceManager.GetString("AccessCaptionExecute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Экспорт&quot;.
        /// </summary>
        internal static string AccessCaptionExport {
            get {
                return ResourceManager.GetString("AccessCaptionExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Другое&quot;.
        /// </summary>
        internal static string AccessCaptionOther {
            get {
                return ResourceManager.GetString("AccessCaptionOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Печать&quot;.
        /// </summary>
        internal static string AccessCaptionPrint {
            get {
                return ResourceManager.GetString("AccessCaptionPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Черновик&quot;.
        /// </summary>
        internal static string CaptionDraft {
            get {
                return ResourceManager.GetString("CaptionDraft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выполнение из настроечной таблицы&quot;.
        /// </summary>
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Разрешен начальных остатков&quot;.
        /// </summary>
        internal static string DescriptionBase {
            get {
                return ResourceManager.GetString("DescriptionBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выполнить документ&quot;.
        /// </summary>
        internal static string DescriptionExecute {
            get {
                return ResourceManager.GetString("DescriptionExecute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Экспорт документа&quot;.
        /// </summary>
        internal static string DescriptionExport {
            get {
                return ResourceManager.GetString("DescriptionExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Другое действие&quot;.
        /// </summary>
        internal static string DescriptionOther {
            get {
                return ResourceManager.GetString("DescriptionOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Печать документа&quot;.
        /// </summary>
        internal static string DescriptionPrint {
            get {
                return ResourceManager.GetString("DescriptionPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата начала не может быть позже или равна дате окончания .
        /// </summary>
        internal static string ErrorBeginAfterEnd {
            get {
                return ResourceManager.GetString("ErrorBeginAfterEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не разрешено!.
        /// </summary>
        internal static string ErrorNotAllowed {
            get {
                return ResourceManager.GetString("ErrorNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на в документе не указан получатель!!!.
        /// </summary>
        internal static string ErrorNotAllowedOther {
            get {
                return ResourceManager.GetString("ErrorNotAllowedOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выполнение&quot;.
        /// </summary>
        internal static string MenuCaption {
            get {
                return ResourceManager.GetString("MenuCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выполнение начальных остатков&quot;.
        /// </summary>
        internal static string MenuCaptionBase {
            get {
                return ResourceManager.GetString("MenuCaptionBase", resourceCulture);
            }
        }
    }
}
