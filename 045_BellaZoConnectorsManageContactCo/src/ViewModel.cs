using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.ManageContactConnection
{
    /// <summary>
    /// The view model of FormSelectContact (WpfControlContactList): the contacts to choose from,
    /// filtered through Filter, and the one chosen (Selected); it can be accepted once one is
    /// chosen.
    /// </summary>
    public sealed class ViewModel : ViewModelFilter
    {
        private readonly ObservableCollection<ViewModelContact> _contacts = new ObservableCollection<ViewModelContact>();

        private ViewModelContact _selected;

        public ViewModel()
        {
            CollectionView = CollectionViewSource.GetDefaultView(_contacts);
        }

        public bool CanAccept => _selected != null;

        public ViewModelContact Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    OnPropertyChanged(nameof(Selected));
                    OnPropertyChanged(nameof(CanAccept));
                }
            }
        }

        /// <summary>
        /// Adds the contacts to the list, by their names.
        /// </summary>
        public void Add(IEnumerable<Contact> contacts)
        {
            Condition.ArgumentIsNotNull(contacts, nameof(contacts));
            foreach (var contact in contacts.OrderBy(c => c.NameTypeIndependent))
            {
                _contacts.Add(new ViewModelContact(contact));
            }
        }

        /// <summary>
        /// Chooses the contact with the id; none when no contact of the list has it.
        /// </summary>
        public void Select(string id)
        {
            Selected = _contacts.FirstOrDefault(c => c.Id == id);
        }
    }
}
