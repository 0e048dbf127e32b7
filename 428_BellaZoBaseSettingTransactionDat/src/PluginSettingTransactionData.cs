/*
 * Persists the TransactionData value of forms that implement ISettingTransactionData between runs.
 * Each time a FormStandard is created, Load copies the saved setting into the form and Closed
 * writes the form's value back and saves. Init must run before forms are created for the hooks to
 * attach.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using System;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.SettingTransactionData
{	
	public sealed class PluginSettingTransactionData : Plugin
    {
        #region Requirements

        [Requirement] public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        #endregion

        public override void Init()
        {
            FormStandard.FormCreated+=FormStandard_FormCreated;
        }

        public override void Stop()
        {
            // Only detaches from FormCreated; Load and Closed handlers already added to existing
            // forms stay attached.
            FormStandard.FormCreated-=FormStandard_FormCreated;
        }

        private static void form_Closed(object sender, EventArgs e)
        {
            // This cast holds because FormStandard_FormCreated attaches this handler only to forms
            // implementing ISettingTransactionData.
            var form = ((ISettingTransactionData)sender);
            Properties.Settings.Default.TransactionData = form.TransactionData;
            Properties.Settings.Default.Save();
        }

        private void form_Load(object sender, EventArgs e)
        {
            ((ISettingTransactionData)sender).TransactionData = Properties.Settings.Default.TransactionData;
        }

        private void FormStandard_FormCreated(object sender, EventArgs e)
        {
	        var form = ((FormStandard)sender);
	        if (form is ISettingTransactionData)
	        {
		        form.Load += form_Load;
		        form.Closed += form_Closed;
	        }
        }
    }
}
