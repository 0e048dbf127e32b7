/*
 * Deletes a Datev account mapping together with its Datev account and every other mapping that
 * references that same account object. ConfirmDeletion fills the question and error texts with the
 * account number, and Delete reuses the error text and caption for the transaction that removes
 * everything.
 */
using System;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System.Linq;
using BellaZo.IO.Datev.DeleteDatevAccount.Properties;

namespace BellaZo.IO.Datev.DeleteDatevAccount
{
    public class PluginDeleteDatevAccount :
        TemplatePluginContextFunctionDelete<IDatevAccountMapping>
    {
        #region Constructors
        public PluginDeleteDatevAccount()
        {
            this.CaptionSingular = Resources.Caption;
            this.AccessPath = "io/execute_io_form/datev/a-settings/b-edit_account_mappings";
            this.AccessCaption = Datev.Lib.Properties.Resources.AccessCaptionEditAccountMappings;
            this.AccessDescription = Datev.Lib.Properties.Resources.AccessDescriptionEditAccountMappings;
        }
        #endregion Constructors


        #region Methods
        protected override bool ConfirmDeletion(IDatevAccountMapping mapping)
        {
            this.QuestionText = String.Format(
                Resources.QuestionText, mapping.AccountDatev.Number, Environment.NewLine);
            this.QuestionCaption = Resources.Caption;
            this.ErrorCaption = Resources.ErrorCaption;
            // Delete passes this error text to the transaction repeater, so ConfirmDeletion must
            // run first for it to carry the account number.
            this.ErrorText = String.Format(Resources.ErrorText, mapping.AccountDatev.Number);
            return base.ConfirmDeletion(mapping);
        }

        protected override void Delete(IDatevAccountMapping mapping)
        {
            // Get all mappings with the same Datev account.
            IDatevAccountMapping[] mappings =
                this.PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                .Where(m => object.ReferenceEquals(m.AccountDatev, mapping.AccountDatev))
                .ToArray();

            this.PluginTransactionRepeater.Clone(this.ErrorText, this.ErrorCaption).Start(() =>
            {
                // Delete DatevAccount
                this.PluginModelFacade.Delete<IDatevAccount>(new IDatevAccount[] { mapping.AccountDatev });

                // Delete the DatevAccountMappings of that account.
                this.PluginModelFacade.Delete<IDatevAccountMapping>(mappings);
            });
        }
        #endregion Methods
    }
}
