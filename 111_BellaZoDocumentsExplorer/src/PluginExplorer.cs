using BellaZo.Documents.Explorer.Properties;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Explorer
{
    /// <summary>
    /// Opens the explorer of the documents (Stammdaten > Belege) with a new view model, which the
    /// program connects to the documents (117).
    /// </summary>
    public sealed class PluginExplorer : PluginFunctionForm<FormExplorer>
    {
        public PluginExplorer()
        {
            Caption = Resources.MenuCaption;
            AccessPath = Constants.ACCESS_MANAGE_DOCUMENTS;
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            AccessPathBase = Constants.ACCESS_BASE;
            AccessCaptionBase = Resources.AccessCaptionBase;
            AccessDescriptionBase = Resources.AccessDescriptionBase;
            MenuPath = Constants.MENU_CONTACTS;
        }

        protected override void Prepare(FormExplorer form)
        {
            form.ViewModel = new ViewModelExplorer();
        }
    }
}
