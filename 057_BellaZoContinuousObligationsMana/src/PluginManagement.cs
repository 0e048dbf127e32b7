using System.Collections;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.Manage.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Manage
{
    /// <summary>
    /// The continuous obligations window (menu Buchhaltung > Dauerschuldverhältnisse): the tags
    /// and the obligations of the chosen tags, with the columns of the column suppliers. Functions
    /// registered here (e.g. create) stand in its menu; an obligation or a tag handed to it is
    /// shown in it.
    /// </summary>
    public sealed class PluginManagement : PluginFunctionForm<FormManagement>, Lib.IPluginManagement
    {
        public PluginManagement()
        {
            MultipleForms = false;
            Caption = Resources.MenuCaption;
            AccessPathBase = Lib.Constants.ACCESS_BASE;
            AccessCaptionBase = Resources.AccessCaptionBase;
            AccessDescriptionBase = Resources.AccessDescriptionBase;
            AccessPath = Lib.Constants.ACCESS_MANAGEMENT;
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuPathBase = Lib.Constants.MENU_BASE;
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = Lib.Constants.MENU_MANAGEMENT;
        }

        public void Show(ContinuousObligation obligation)
        {
            Call(new ArrayList { obligation });
        }

        public void Show(TagWrapper wrapper)
        {
            Call(new ArrayList { wrapper });
        }

        protected override void Prepare(FormManagement form)
        {
            form.DefaultAccountingUnit = PluginModelFacade.Default<IAccountingUnit>();
            form.SetColumns(Kernel.GetPlugins<global::MelnoFen.Kernel.Interfaces.IPlugin>().OfType<IColumnSupplier>()
                .Where(s => s.Handle(typeof(ContinuousObligation)))
                .SelectMany(s => s.Columns));
            form.AddRange(PluginModelFacade.GetAvailable<ContinuousObligation>().ToList());
            form.Select(new TagWrapper(TagWrapper.SPECIAL_TAG_ALL));
        }
    }
}
