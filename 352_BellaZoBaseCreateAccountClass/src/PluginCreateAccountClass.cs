/*
 * Management plugin that opens a child form for creating an account class from a mandatory client
 * or account type context. Execute wraps its argument into a one-item context list, and Prepare
 * reads the first item to pre-fill the form. Process then builds the class and its data from the
 * form and saves both inside a repeated transaction. Only when that transaction reports success is
 * the new class passed to OnDemand. CanExecute gates access by the access path and by the deletion
 * state of the target.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Collections;
using System.Windows.Forms;
using Resources = BellaZo.Base.CreateAccountClass.Properties.Resources;

namespace BellaZo.Base.CreateAccountClass
{
    /// <summary>
    /// Plugin object class definition.
    /// </summary>
    [ContextFunctionAttribute(typeof(IMandatoryClient), Category = ContextFunctionCategory.Management, Rank = "base-50_create_30_account_class")]
    [ContextFunctionAttribute(typeof(IAccountType), Category = ContextFunctionCategory.Management, Rank = "base-50_create_30_account_class")]
    public sealed class PluginCreateAccountClass : PluginFunctionChildForm<IPluginManagement, FormCreateAccountClass>
    {
        /// <summary>
        /// Injected dependency used in Process to clone a named transaction runner; Process
        /// dereferences it without a null check.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public PluginCreateAccountClass()
        {
            Caption = Resources.MenuCaption;

            // Access path.
            AccessPath = "accounting/management/syvirio";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;

            // Navigator menu path.
            MenuPathBase = "/create";
            MenuCaptionBase = Resources.MenuBaseCaption;
            MenuPath = "/create/30_account_class";
            ShortcutKeys = Resources.Shortcut.Parse<Keys>();
            Image = Resources.new_account_class;
        }

        /// <summary>
        /// Child form preparation method.
        /// </summary>
        protected override void Prepare(FormCreateAccountClass form, ArrayList context)
        {
            // Set fields of form.
            object source = null;

            // Retrieve of object from context.
            if (context != null && context.Count > 0)
            {
                source = context[0];
            }

            // Order of the checks decides the outcome for an object matching several interfaces:
            // account, then account class, then account type, then mandatory client. A null, empty
            // or unmatched context leaves the form fields unset.
            if (source is IAccount)
            {
                // Account.
                form.AccountType = ((IAccount)source).Type;
            }
            else if (source is AccountClass)
            {
                // Account class.
                form.AccountType = ((AccountClass)source).Type;
            }
            else if (source is IAccountType)
            {
                // Account type.
                form.AccountType = (IAccountType)source;
            }
            else if (source is IMandatoryClient)
            {
                form.MandatoryClient = (IMandatoryClient)source;
            }
        }

        protected override void Process(FormCreateAccountClass form)
        {
            // Create uncommited account class object.
            AccountClass accountClass = new AccountClass(form.AccountType);
            // The data object is built around the still unsaved class, combining it with the
            // number, name and description entered on the form.
            AccountClassData data = new AccountClassData(accountClass, form.AccountClassNumber, form.AccountClassName, form.Description);

            // Execution transaction.
            if (PluginTransactionRepeater.Clone(Resources.ActionNameCreate).Start(delegate
            {
                // Both saves run inside the delegate, so they share the transaction's outcome.
                Save(accountClass, data);
            }))
            {
                // Send address of created object.
                OnDemand(accountClass);
            }
        }

        /// <summary>
        /// Status check. 
        /// </summary>
        public bool CanExecute(IMandatoryClient mandatoryClient)
        {
            return PluginAuth.Access(AccessPath) && !mandatoryClient.IsDeleted;
        }

        /// <summary>
        /// Status check. 
        /// </summary>
        public bool CanExecute(IAccountType accountType)
        {
            // Open item account types are refused here in addition to deleted ones.
            return PluginAuth.Access(AccessPath) && !accountType.IsDeleted && !(accountType is IOpenItemAccountType);
        }

        public IAccount Execute(IAccountType accountType)
        {
            // The argument becomes context[0], which is the only element Prepare reads.
            Call(new ArrayList { accountType });
            // Always returns null; the created class is reported through OnDemand in Process, not
            // through this return value.
            return null;
        }

        public IAccount Execute(IMandatoryClient mandatoryClient)
        {
            Call(new ArrayList { mandatoryClient });
            return null;
        }

        private void Save(AccountClass accountClass, AccountClassData data)
        {
            // The class is saved before the data that was built from it.
            PluginModelFacade.Save(accountClass);
            PluginModelFacade.Save(data);
        }
    }
}
