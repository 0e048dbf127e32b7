/*
 * Copies the contact's display name into the owner of its bank contacts. _displayName holds the
 * last name seen, and on each change, owners that are blank or still equal to that old name get
 * the new one, so owners the user changed are kept. Bank contacts added to Existing later are
 * given the stored name.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Specialized;

namespace BellaZo.Connectors.Lib
{
    public sealed class AssistantUpdateBankContactOwner : Assistant<ViewModelContact>
    {
        private string _displayName;

        protected override void Complete(ViewModelContact viewModel, string changedPropertyName)
        {
            foreach (var c in viewModel.BankContacts.Existing)
            {
                if(string.IsNullOrWhiteSpace(c.Owner) || c.Owner == _displayName)
                {
                    c.Owner = viewModel.DisplayName;
                }
            }

            // Stored after the loop so the comparison above uses the previous name.
            _displayName = viewModel.DisplayName;
        }

        protected override void Start(ViewModelContact viewModel)
        {
            _displayName = viewModel.DisplayName;
            viewModel.BankContacts.Existing.CollectionChanged += Existing_CollectionChanged;
        }

        private void Existing_CollectionChanged(System.Object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.NewItems != null)
            {
                foreach(ViewModelBankContact c in e.NewItems)
                {
                  c.Owner = _displayName;
                }
            }
        }
    }
}
