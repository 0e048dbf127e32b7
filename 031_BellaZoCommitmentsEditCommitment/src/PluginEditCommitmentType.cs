/*
 * Edits one commitment type, held in Current, through a form control. FillControl copies Current's
 * fields into the control, IsModified compares the control's values back against Current, and
 * IsSavable checks the required input. Save collects the control's values into a data object and
 * saves it through the model facade inside a transaction repeater. Linked objects that are flagged
 * deleted are shown and compared as null, and the access right for the edit path decides whether
 * the control is enabled.
 */
using BellaZo.Base.Lib;
using BellaZo.Commitments.Interfaces;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Commitments.EditCommitmentType.Properties;
using System.Collections.Generic;

namespace BellaZo.Commitments.EditCommitmentType
{
    public sealed class PluginEditCommitmentType
        : TemplatePluginControlContext<ICommitmentType, ControlCommitmentType>, IPluginCommitmentControl
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public PluginEditCommitmentType()
        {
            Caption = Resources.Caption;
            Rank = 1;
            HelpTopic = "371.html#c1634";
        }

        public ICommitmentTypeData GetCommitmentTypeData()
        {
            // Reads the user's current input from the control and pairs it with Current, so the
            // data object refers to the commitment type being edited.
            string numberInput = BaseControl.CommitmentTypeNumber;
            string nameInput = BaseControl.CommitmentTypeName;
            string descriptionInput = BaseControl.CommitmentTypeDescription;
            IAccountType accountTypeCommitment = BaseControl.AccountTypeCommitment;
            AccountingSide accountingSide = BaseControl.AccountingSide;
            IAccountType accountTypePosition = BaseControl.AccountTypePosition;

            return new CommitmentTypeData(Current, numberInput, nameInput, descriptionInput, accountTypeCommitment, accountingSide, accountTypePosition);
        }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            // Registers a parent access path and the edit path beneath it; UpdateAccess checks
            // only the edit path.
            DefineAccess("accounting/commitments", Resources.AccessCaption_1, "");
            DefineAccess("accounting/commitments/edit_commitment_type", Resources.AccessCaption_2, Resources.AccessDescription_2);
        }

        protected override void FillControl()
        {
            BaseControl.CommitmentTypeNumber = Current.Number;
            BaseControl.CommitmentTypeName = Current.Name;
            BaseControl.CommitmentTypeDescription = Current.Description;
            BaseControl.Client = GetUndeletedValue(Current.MandatoryClient);
            // A deleted account type shows as empty, so IsSavable stays false until the user picks
            // one that is not deleted.
            BaseControl.AccountTypeCommitment = GetUndeletedValue(Current.AccountType);
            BaseControl.AccountTypePosition = GetUndeletedValue(Current.AccountTypePositions);
            BaseControl.AccountingSide = Current.AccountingSide;
        }

        protected override bool IsModified()
        {
            bool isModified = false;
            // Account types are compared by reference through GetUndeletedValue. For example, if
            // Current.AccountType is deleted, both sides are null and that field does not count as
            // changed.
            return isModified
                || BaseControl.CommitmentTypeNumber != Current.Number
                || BaseControl.CommitmentTypeName != Current.Name
                || BaseControl.CommitmentTypeDescription != Current.Description
                || BaseControl.AccountTypeCommitment != GetUndeletedValue(Current.AccountType)
                || BaseControl.AccountTypePosition != GetUndeletedValue(Current.AccountTypePositions)
                || BaseControl.AccountingSide != Current.AccountingSide;
        }

        protected override bool IsSavable()
        {
            // Number and name must be non-empty and the number must also pass Util.IsValidNumber.
            // Both account types are required, while the description may be empty.
            return !string.IsNullOrEmpty(BaseControl.CommitmentTypeNumber)
                && Util.IsValidNumber(BaseControl.CommitmentTypeNumber)
                && !string.IsNullOrEmpty(BaseControl.CommitmentTypeName)
                && BaseControl.AccountTypeCommitment != null
                && BaseControl.AccountTypePosition != null;
        }

        protected override void PrepareControl()
        {
            // Loads the available mandatory clients into the control.
            BaseControl.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
        }

        protected override void Save()
        {
            // The data is read once, before the repeater starts, so every run of the delegate
            // saves this same snapshot.
            ICommitmentTypeData data = GetCommitmentTypeData();
            PluginTransactionRepeater.Clone().Start(
                delegate
                {
                    PluginModelFacade.Save(data);
                });
        }

        protected override void UpdateAccess()
        {
            BaseControl.Enabled = PluginAuth.Access("accounting/commitments/edit_commitment_type");
            OnChanged();
        }

        private static T GetUndeletedValue<T>(T t) where T: class, IUserDeletableObject
        {
            // Null and deleted references both map to null, so callers handle them alike.
            if (t == null || t.IsDeleted)
            {
                return default(T);
            }

            return t;
        }
    }
}
