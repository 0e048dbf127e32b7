/*
 * Aggregates the view models for one Contact: main data, communications, bank contacts, addresses,
 * persons, note and tags. The constructor builds each child, attaches assistants and subscribes to
 * every child's PropertyChanged. After that, any child change recomputes modified, valid, savable
 * and display-name state. Editing and style flags set on the contact are pushed down to all
 * children. GetContact assembles a new Contact from Main plus each child's output.
 */
#region using

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Connectors.Lib
	{
	public sealed class ViewModelContact : ViewModel
		{
		#region private fields
		private string _displayName;
		private bool _isSavable;
		private Contact[] _knownContacts;
		private bool _canSwitchIsEditable = true;
		#endregion

		public ViewModelContact(Contact contact) : this(contact, new ObservableCollection<string>())
			{
			}

		public ViewModelContact(Contact contact, ObservableCollection<string> knownTags)
			{
			// Every child is built from this contact, so null is rejected up front.
			Condition.ArgumentIsNotNull(contact, "contact");

			Id = contact.Id;

			Main = new ViewModelMain(contact) { Parent = this };

			// This assistant is started directly on Main rather than registered with a list.
			new AssistantLetterSalutation().StartAssisting(Main);

			Communications = new ViewModelCommunications(contact.Communications) { Parent = this };
			BankContacts = new ViewModelBankContacts(contact.BankContacts) { Parent = this };
			BankContacts.Add(new AssistantBankContact());
			Addresses = new ViewModelAddresses(contact.Addresses) { Parent = this };
			Persons = new ViewModelPersons(contact.Persons) { Parent = this };
			// Persons and Tags each get their own assistant, but both share the same knownTags
			// collection.
			Persons.Add(new AssistantTags(knownTags));

			Note = new ViewModelNote(contact.Note){ Parent = this };

			Tags = new ViewModelTags(contact.Tags) { Parent = this };
			Tags.Add(new AssistantTags(knownTags));

			// This assistant receives the whole contact, so it runs only after every child
			// property has been assigned.
			new AssistantUpdateBankContactOwner().StartAssisting(this);

			Main.PropertyChanged += _vmX_PropertyChanged;
			Communications.PropertyChanged += _vmX_PropertyChanged;
			BankContacts.PropertyChanged += _vmX_PropertyChanged;
			Addresses.PropertyChanged += _vmX_PropertyChanged;
			Persons.PropertyChanged += _vmX_PropertyChanged;
			Note.PropertyChanged += _vmX_PropertyChanged;
			Tags.PropertyChanged += _vmX_PropertyChanged;

			// No child event has fired yet, so the initial state is computed explicitly once all
			// subscriptions exist.
			UpdateIsModified();
			UpdateIsValid();
			UpdateDisplayName();
			}

		public ViewModelContact()
			: this(new Contact(), new ObservableCollection<string>())
			{
			}

		#region public properties
		public ViewModelAddresses Addresses { get; }

		public ViewModelBankContacts BankContacts { get; }

		public bool CanChangeType
		{
			get { return Main.CanChangeType; }
			set { Main.CanChangeType = value; }
		}

		public bool CanSwitchIsEditable
			{
			get { return _canSwitchIsEditable; }
			set
				{
				if (_canSwitchIsEditable != value)
					{
					_canSwitchIsEditable = value;
					OnPropertyChanged("CanSwitchIsEditable");
					}
				}
			}

		public ViewModelCommunications Communications { get; }

		public string DisplayName
			{
			get { return _displayName; }
			set
				{
				if (_displayName != value)
					{
					_displayName = value;
					OnPropertyChanged("DisplayName");
					}
				}
			}

		public string Id { get; }

		public bool IsSavable
			{
			get { return _isSavable; }
			set
				{
				if (_isSavable != value)
					{
					_isSavable = value;
					OnPropertyChanged("IsSavable");
					}
				}
			}

		public ViewModelMain Main { get; }

		public ViewModelNote Note { get; }

		public ViewModelPersons Persons { get; }

		public ViewModelTags Tags { get; }
		#endregion

		#region public methods
		public void Add(IEnumerable<Contact> contacts)
			{
			Condition.ArgumentIsNotNull(contacts, "contacts");

			_knownContacts = contacts.ToArray();
			}

		public override void Fix()
			{
			GetChildViewModels().ForEach(vm => { vm.Fix(); });

			UpdateIsModified();
			}

		protected override bool GetIsModified()
			{
			return GetChildViewModels().Any(vm => vm.IsModified);
			}

		protected override bool GetIsValid()
			{
			return GetChildViewModels().All(vm => vm.IsValid);
			}

		public override bool IsMatch(string filter)
			{
			return GetChildViewModels().Any(vm => vm.IsMatch(filter));
			}

		protected override void OnPropertyChanged(string propertyName)
			{
			switch (propertyName)
				{
				case "IsEditable":
					// IsReadOnly always mirrors the inverse of IsEditable.
					IsReadOnly = !IsEditable;
					GetChildViewModels().ForEach(vm => { vm.IsEditable = IsEditable; });
					break;

				case "ComplexStyle":
					GetChildViewModels().ForEach(vm => { vm.ComplexStyle = ComplexStyle; });
					break;
				}

			// The display name is recomputed on every property change. The DisplayName and
			// IsSavable setters re-enter here, and recursion stops because their values no longer
			// change.
			UpdateDisplayName();

			base.OnPropertyChanged(propertyName);

			UpdateIsSavable();
			}

		public override void Reset()
			{
			GetChildViewModels().ForEach(vm => { vm.Reset(); });
			}
		#endregion

		#region private methods
		private void _vmX_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
			// Main's type switches are re-announced as a ContactType change.
			if (new[] { "IsOrganisation", "IsIndividual" }.Contains(e.PropertyName))
				{
				OnPropertyChanged("ContactType");
				}

			UpdateIsModified();
			UpdateIsValid();

			UpdateIsSavable();

			UpdateDisplayName();
			}

		public Contact GetContact()
			{
			var contact = Main.CreateContact();

			contact.Addresses.AddRange(Addresses.Create());
			contact.Communications.AddRange(Communications.Create());
			contact.BankContacts.AddRange(BankContacts.Create());
			contact.Persons.AddRange(Persons.Create());
			// The note is copied as plain text rather than through a Create call like the list
			// children.
			contact.Note = Note.Text;
			contact.Tags.AddRange(Tags.Create());

			return contact;
			}

		private List<ViewModel> GetChildViewModels()
			{
			// The list is rebuilt on each call, and Fix, Reset, IsMatch and the state checks all
			// walk the children in this order.
			return new List<ViewModel> {Main, Addresses, BankContacts, Communications, Persons, Note, Tags };
			}

		private void UpdateDisplayName()
			{
			// An organisation shows Name. Otherwise a Surname of Doe and a Forename of Jan gives
			// "Doe, Jan", and a missing forename trims "Doe, " down to "Doe".
			DisplayName = Main.IsOrganisation ? Main.Name : (Main.Surname + ", " + Main.Forename).Trim(new[] { ' ', ',' });
			}

		private void UpdateIsSavable()
			{
			// Saving is offered only when there is a change and every child is valid.
			IsSavable = IsModified && IsValid;
			}
		#endregion
		}
	}
