using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.ChangeInValuePersistence.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ChangeInValuePersistence
{
    /// <summary>
    /// Persists the depreciation (menu of the asset management window, Constants
    /// ACCESS_PERSISTENCE_CHANGE_VALUE_EXECUTE): the dialog lists the main assets of the chosen
    /// proceeding that have a depreciation basis in the chosen assessment, with their balances;
    /// the depreciation of the checked assets up to the chosen date is booked as circles with the
    /// chosen document date, as the data source of the projected depreciation (159) makes them.
    /// </summary>
    public sealed class PluginChangeInValuePersistence : PluginFunction
    {
        public PluginChangeInValuePersistence()
        {
            Caption = Resources.Caption;
        }

        public override bool Enabled => PluginAuth.Access(Lib.Constants.ACCESS_PERSISTENCE_CHANGE_VALUE_EXECUTE);

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBalancesSupplier PluginBalancesSupplier { get; set; }

        [Requirement]
        public Lib.IPluginManagement PluginManagement { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginModelTransactionDataSource PluginModelTransactionDataSource { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public override void Call(ArrayList context)
        {
            using (var form = new FormChangeInValuePersistence())
            {
                form.Text = Resources.Caption;
                form.Add(PluginModelFacade.GetAvailable<IProceeding>().Where(p => !p.IsDeleted).OrderByNumber());
                form.Add(Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade));
                form.DemandUpdateView += Form_DemandUpdateView;
                // The dialog preselects a proceeding and an assessment as they are added (without
                // asking for its view): their assets are shown at once.
                Form_DemandUpdateView(form, System.EventArgs.Empty);
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    var accountingCircles = PluginModelTransactionDataSource.GetAccountingCircles(form.SelectedAssessmentItems.ToArray(),
                        form.SelectedAssessmentSchema, form.SelectedDatePersistenceTo, form.SelectedDocumentDate).ToList();
                    if (accountingCircles.Any())
                    {
                        PluginTransactionDataFacade.Book(accountingCircles);
                    }
                }
                form.DemandUpdateView -= Form_DemandUpdateView;
            }
        }

        public override void Init()
        {
            PluginAuth.Define(Lib.Constants.ACCESS_PERSISTENCE_CHANGE_VALUE, Resources.AccessCaptionBase, string.Empty);
            PluginAuth.Define(Lib.Constants.ACCESS_PERSISTENCE_CHANGE_VALUE_EXECUTE, Resources.AccessCaption, Resources.AccessDescription, (sender, e) => OnEnabledChanged());
            ((IPluginFunctionExtensible)PluginManagement).Define(Lib.Constants.MENU_MANAGEMENT, Resources.MenuCaptionManagement);
            ((IPluginFunctionExtensible)PluginManagement).Define(Lib.Constants.MENU_MANAGEMENT + "/z-change_in_value", Resources.MenuCaptionChangeInValue);
            ((IPluginFunctionExtensible)PluginManagement).Register(Lib.Constants.MENU_MANAGEMENT + "/z-change_in_value/persistence", this);
        }

        /// <summary>
        /// The main assets of the chosen proceeding with a depreciation basis in the chosen
        /// assessment and their balances there.
        /// </summary>
        private void Form_DemandUpdateView(object sender, System.EventArgs e)
        {
            var form = (FormChangeInValuePersistence)sender;
            if (form.SelectedProceeding == null || form.SelectedAssessmentSchema == null)
            {
                return;
            }
            var values = new Dictionary<IAssessmentItem, FullBalance[]>();
            foreach (var assessmentItem in form.SelectedProceeding.GetAvailableAssessmentItems().Where(ai => ai.HasChangeInValueBase(form.SelectedAssessmentSchema)))
            {
                values.Add(assessmentItem, PluginBalancesSupplier.GetFullBalances(assessmentItem, form.SelectedAssessmentSchema).ToArray());
            }
            if (values.Any())
            {
                form.Set(form.SelectedAssessmentSchema, values);
            }
        }
    }
}
