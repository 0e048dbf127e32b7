namespace BellaZo.IO.Datev.ManageTagCorrectionAfterRejection.Properties
{
    using System.Reflection;
    using System.Resources;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((Resources.resourceMan == null))
                {
                    Resources.resourceMan = new System.Resources.ResourceManager("BellaZo.IO.Datev.ManageTagCorrectionAfterRejection.Properties.Resources", typeof(Resources).Assembly);
                }
                return Resources.resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return Resources.resourceCulture;
            }
            set
            {
                Resources.resourceCulture = value;
            }
        }

        internal static string AccessCaption
        {
            get
            {
                return Resources.ResourceManager.GetString("AccessCaption", Resources.resourceCulture);
            }
        }

        internal static string AccessDescription
        {
            get
            {
                return Resources.ResourceManager.GetString("AccessDescription", Resources.resourceCulture);
            }
        }

        internal static string CaptionSetTag
        {
            get
            {
                return Resources.ResourceManager.GetString("CaptionSetTag", Resources.resourceCulture);
            }
        }

        internal static string HintSomeAlreadyTagged
        {
            get
            {
                return Resources.ResourceManager.GetString("HintSomeAlreadyTagged", Resources.resourceCulture);
            }
        }

        internal static string MessageBoxCaption
        {
            get
            {
                return Resources.ResourceManager.GetString("MessageBoxCaption", Resources.resourceCulture);
            }
        }

        internal static string MessageTextAlreadyTaggedMultiple
        {
            get
            {
                return Resources.ResourceManager.GetString("MessageTextAlreadyTaggedMultiple", Resources.resourceCulture);
            }
        }

        internal static string MessageTextAlreadyTaggedSingle
        {
            get
            {
                return Resources.ResourceManager.GetString("MessageTextAlreadyTaggedSingle", Resources.resourceCulture);
            }
        }

        internal static string MessageTextSuccessMultiple
        {
            get
            {
                return Resources.ResourceManager.GetString("MessageTextSuccessMultiple", Resources.resourceCulture);
            }
        }

        internal static string MessageTextSuccessSingle
        {
            get
            {
                return Resources.ResourceManager.GetString("MessageTextSuccessSingle", Resources.resourceCulture);
            }
        }

        internal static string QuestionTextRetryTaggingCorrectionAfterRejection
        {
            get
            {
                return Resources.ResourceManager.GetString("QuestionTextRetryTaggingCorrectionAfterRejection", Resources.resourceCulture);
            }
        }

        internal static string QuestionTextSetTagSingle
        {
            get
            {
                return Resources.ResourceManager.GetString("QuestionTextSetTagSingle", Resources.resourceCulture);
            }
        }

        internal static string QuestionTextSetTagsMultiple
        {
            get
            {
                return Resources.ResourceManager.GetString("QuestionTextSetTagsMultiple", Resources.resourceCulture);
            }
        }

        internal static string TextAccountingCircleSingle
        {
            get
            {
                return Resources.ResourceManager.GetString("TextAccountingCircleSingle", Resources.resourceCulture);
            }
        }

        internal static string TextAccountingCirclesMultiple
        {
            get
            {
                return Resources.ResourceManager.GetString("TextAccountingCirclesMultiple", Resources.resourceCulture);
            }
        }
    }
}
