using System.Collections;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.Management;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateAssessmentItem
{
    /// <summary>
    /// Creates an asset of the proceeding chosen in the asset management window (its menu
    /// Constants.MENU_CREATE_ASSESSMENT_ITEM, right ACCESS_ASSESSMENT_ITEM_CREATE): the dialog asks
    /// for number, name, description, account class and whether it is exclusive; the item
    /// creation (155) makes its main account and the item, which the window then shows.
    /// </summary>
    public sealed class PluginCreateAssessmentItem : PluginFunction
    {
        public PluginCreateAssessmentItem()
        {
            Caption = Properties.Resources.Caption;
        }

        public override bool Enabled => PluginAuth.Access(Lib.Constants.ACCESS_ASSESSMENT_ITEM_CREATE);

        [Requirement]
        public IPluginAssessmentItemCreation PluginAssessmentItemCreation { get; set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public Lib.IPluginManagement PluginManagement { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        public override void Call(ArrayList context)
        {
            // The management window (one at a time) whose menu holds this function.
            var proceeding = (PluginManagement as PluginFunctionForm<FormGeneralizedAssetsAccountingManagement>)?.GetForms().FirstOrDefault()?.SelectedProceeding;
            if (proceeding == null)
            {
                return;
            }
            using (var form = new FormCreateAssessmentItem())
            {
                form.Text = Properties.Resources.Caption;
                form.Set(proceeding);
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    var assessmentItem = PluginAssessmentItemCreation.CreateAssessmentItem(proceeding, null, form.ValueNumber, form.ValueName, form.ValueDescription,
                        form.ValueAccountClass, ContainerType.Main, form.ValueIsExclusiveAssessmentItem);
                    PluginManagement.Show(assessmentItem);
                }
            }
        }

        public override void Init()
        {
            PluginAuth.Define(Lib.Constants.ACCESS_ASSESSMENT_ITEM_CREATE, Properties.Resources.AccessCaption, Properties.Resources.AccessDescription, (sender, e) => OnEnabledChanged());
            ((IPluginFunctionExtensible)PluginManagement).Define(Lib.Constants.MENU_MANAGEMENT_NEW, Properties.Resources.MenuCaptionNew);
            ((IPluginFunctionExtensible)PluginManagement).Register(Lib.Constants.MENU_CREATE_ASSESSMENT_ITEM, this);
        }
    }
}
