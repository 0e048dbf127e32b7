/*
 * Edits a contact that is either an organisation or an individual, with four mutually exclusive
 * gender flags and a set of texts, and tracks changes against the contact it was given. The
 * overridden OnPropertyChanged keeps the organisation and individual flags opposite and clears the
 * other gender flags when one is set. For a new contact, one whose Id passes IsNullOrWhiteSpace,
 * it also re-applies defaults. Fill copies the contact into the properties, with notifications
 * suppressed for a new contact; Fix replaces the stored contact with CreateContact's snapshot, and
 * Reset fills again from it.
 */
using System;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelMain : ViewModel
    {
        private string _academicDegree;
        private string _forename;
        private bool _isDiverse;
        private bool _isFemale;
        /// <summary>
        /// Set to true when an existing contact is filled. For a new contact it records whether any
        /// gender flag was set at the last InitializeIfNew, and an individual is invalid without
        /// it.
        /// </summary>
        private bool _isGenderAssignment;
        private bool _isMale;
        private bool _isUnknown;
        private string _job;
        private Contact _original;
        private string _otherDirectedNumber;
        private string _salutation;
        private string _salutationLetter;
        private string _surname;
        private string _taxIdNumber;
        /// <summary>
        /// _isOrganisation starts true and _isIndividual starts false, so the constructor's
        /// assignments raise notifications only for an individual.
        /// </summary>
        private bool _canChangeType = true;
        private bool _isIndividual;
        private bool _isOrganisation = true;
        private string _name = string.Empty;
        /// <summary>
        /// While this is set, the OnPropertyChanged override returns at once, so setters store
        /// values without cross-updates or notifications. Fill sets it and clears it in its finally
        /// block.
        /// </summary>
        private bool _suppressOnPropertyChanged;

        public ViewModelMain(Contact contact)
        {
            _original = contact;
            // For an individual, setting IsOrganisation to false fires the cross-update that sets
            // IsIndividual and, for a new contact, applies InitializeNew before Fill runs. The
            // next IsIndividual assignment then changes nothing.
            IsOrganisation = _original.IsOrganisation;
            IsIndividual = !_original.IsOrganisation;
            Fill();
        }

        public string AcademicDegree
        {
            get { return _academicDegree; }
            set
            {
                if (_academicDegree != value)
                {
                    _academicDegree = value;
                    OnPropertyChanged("AcademicDegree");
                }
            }
        }

        public bool CanChangeType
        {
            get { return _canChangeType; }
            set
            {
                if (_canChangeType != value)
                {
                    _canChangeType = value;
                    OnPropertyChanged("CanChangeType");
                }
            }
        }

        public string Forename
        {
            get { return _forename; }
            set
            {
                if (_forename != value)
                {
                    _forename = value;
                    OnPropertyChanged("Forename");
                }
            }
        }

        public bool IsDiverse
        {
            get { return _isDiverse; }
            set
            {
                if (_isDiverse != value)
                {
                    if (value)
                    {
                        _isDiverse = true;
                        OnPropertyChanged("IsDiverse");
                    }
                    else
                    {
                        // A flag can be cleared only while another gender flag is set, so a direct
                        // false assignment cannot leave all four unset once one is chosen. A true
                        // assignment is always stored, and the override then clears the others.
                        // IsUnknown, IsFemale and IsMale follow the same rule.
                        if (_isFemale || _isMale || _isUnknown)
                        {
                            _isDiverse = false;
                            OnPropertyChanged("IsDiverse");
                        }
                    }
                }
            }
        }

        public bool IsUnknown
        {
            get { return _isUnknown; }
            set
            {
                if (_isUnknown != value)
                {
                    if (value)
                    {
                        _isUnknown = true;
                        OnPropertyChanged("IsUnknown");
                    }
                    else
                    {
                        if (_isFemale || _isMale || _isDiverse)
                        {
                            _isUnknown = false;
                            OnPropertyChanged("IsUnknown");
                        }
                    }
                }
            }
        }

        public bool IsFemale
        {
            get { return _isFemale; }
            set
            {
                if (_isFemale != value)
                {
                    if (value)
                    {
                        _isFemale = true;
                        OnPropertyChanged("IsFemale");
                    }
                    else
                    {
                        if (_isMale || _isDiverse || _isUnknown)
                        {
                            _isFemale = false;
                            OnPropertyChanged("IsFemale");
                        }
                    }
                }
            }
        }

        public bool IsIndividual
        {
            get { return _isIndividual; }
            set
            {
                if (_isIndividual != value)
                {
                    _isIndividual = value;
                    OnPropertyChanged("IsIndividual");
                }
            }
        }

        public bool IsMale
        {
            get { return _isMale; }
            set
            {
                if (_isMale != value)
                {
                    if (value)
                    {
                        _isMale = true;
                        OnPropertyChanged("IsMale");
                    }
                    else
                    {
                        if (_isFemale || _isDiverse || _isUnknown)
                        {
                            _isMale = false;
                            OnPropertyChanged("IsMale");
                        }
                    }
                }
            }
        }

        public bool IsOrganisation
        {
            get { return _isOrganisation; }
            set
            {
                if (_isOrganisation != value)
                {
                    _isOrganisation = value;
                    OnPropertyChanged("IsOrganisation");
                }
            }
        }

        public string Job
        {
            get { return _job; }
            set
            {
                if (_job != value)
                {
                    _job = value;
                    OnPropertyChanged("Job");
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string OtherDirectedNumber
        {
            get { return _otherDirectedNumber; }
            set
            {
                if (_otherDirectedNumber != value)
                {
                    _otherDirectedNumber = value;
                    OnPropertyChanged("OtherDirectedNumber");
                }
            }
        }

        public string Salutation
        {
            get { return _salutation; }
            set
            {
                if (_salutation != value)
                {
                    _salutation = value;
                    OnPropertyChanged("Salutation");
                }
            }
        }

        public string SalutationLetter
        {
            get { return _salutationLetter; }
            set
            {
                if (_salutationLetter != value)
                {
                    _salutationLetter = value;
                    OnPropertyChanged("SalutationLetter");
                }
            }
        }

        public string Surname
        {
            get { return _surname; }
            set
            {
                if (_surname != value)
                {
                    _surname = value;
                    OnPropertyChanged("Surname");
                }
            }
        }

        public string TaxIdNumber
        {
            get { return _taxIdNumber; }
            set
            {
                if (_taxIdNumber != value)
                {
                    _taxIdNumber = value;
                    OnPropertyChanged("TaxIdNumber");
                }
            }
        }

        protected override bool GetIsModified()
        {
            // Counts as modified when the type, the gender or any text differs from the stored
            // contact. Strings are compared by value with !=, so null and an empty string count as
            // different.
            return _original.Type != GetSelectedType() || _original.Name != Name || _original.Gender != GetSelectedGender() || _original.AcademicDegree != AcademicDegree || _original.Forename != Forename || _original.Job != Job || _original.Salutation != Salutation || _original.Surname != Surname || _original.TaxIdNumber != TaxIdNumber || _original.OtherDirectedNumber != OtherDirectedNumber || _original.SalutationLetter != SalutationLetter;
        }

        protected override bool GetIsValid()
        {
            var valid = false;
            if (IsIndividual)
            {
                // With neither type flag set, the result stays false.
                valid = !string.IsNullOrWhiteSpace(Surname) && (!string.IsNullOrWhiteSpace(Forename) || !string.IsNullOrWhiteSpace(Salutation)) && !string.IsNullOrWhiteSpace(SalutationLetter) && _isGenderAssignment;
            }
            else if (IsOrganisation)
            {
                valid = !string.IsNullOrWhiteSpace(Name);
            }
            return valid;
        }

        public override bool IsMatch(string filter)
        {
            return HaveAnyMatchIn(filter, new List<string>{Name, AcademicDegree, Forename, Job, Salutation, Surname, TaxIdNumber, OtherDirectedNumber, SalutationLetter});
        }

        /// <summary>
        /// Trace of setting IsMale while IsFemale is set: _isMale becomes true, and
        /// SynchronizeGender sets IsFemale to false, which is allowed because IsMale is already
        /// true. That nested notification re-checks IsMale, which stays true, so the chain ends
        /// once each flag has settled.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            if (_suppressOnPropertyChanged)
                return;
            switch (propertyName)
            {
                // IsOrganisation and IsIndividual each set the other to its negation, and the
                // nested call finds the value already equal and stops. InitializeIfNew runs only
                // on the IsOrganisation branch, which an IsIndividual change also reaches through
                // that nested set.
                case "IsOrganisation":
                    IsIndividual = !IsOrganisation;
                    InitializeIfNew();
                    break;
                case "IsIndividual":
                    IsOrganisation = !IsIndividual;
                    break;
                case "IsMale":
                    SynchronizeGender(false, true, true, true);
                    InitializeIfNew();
                    break;
                case "IsFemale":
                    SynchronizeGender(true, false, true, true);
                    InitializeIfNew();
                    break;
                case "IsDiverse":
                    SynchronizeGender(true, true, false, true);
                    InitializeIfNew();
                    break;
                case "IsUnknown":
                    SynchronizeGender(true, true, true, false);
                    InitializeIfNew();
                    break;
            }
            // The base notification is raised after the cross-updates and their own notifications,
            // so listeners see the flags already settled.
            base.OnPropertyChanged(propertyName);
        }

        private void InitializeIfNew()
        {
            // Contacts whose Id passes IsNullOrWhiteSpace are handled as new. For them the
            // gender-assignment flag follows whether any gender flag is now set, and defaults are
            // re-applied for the current type.
            if (_original.Id.IsNullOrWhiteSpace())
            {
                _isGenderAssignment = IsFemale || IsMale || IsDiverse || IsUnknown;
                InitializeNew();
            }
        }

        private void SynchronizeGender(bool syncIsMale, bool syncIsFemale, bool syncIsDiverse, bool syncIsUnknown)
        {
            // Each requested flag keeps its value only if none of the other three is set. The
            // caller leaves out the flag that just changed, so that flag wins. Because the setters
            // refuse to clear a flag when no other is set, a flag standing alone is never cleared
            // here.
            if (syncIsFemale)
                IsFemale = IsFemale && !IsMale && !IsDiverse && !IsUnknown;
            if (syncIsMale)
                IsMale = IsMale && !IsFemale && !IsDiverse && !IsUnknown;
            if (syncIsDiverse)
                IsDiverse = IsDiverse && !IsFemale && !IsMale && !IsUnknown;
            if (syncIsUnknown)
                IsUnknown = IsUnknown && !IsFemale && !IsMale && !IsDiverse;
        }

        public Contact CreateContact()
        {
            return new Contact
            {
                Id = _original.Id ?? "",
                Type = GetSelectedType(),
                Name = Name,
                Gender = GetSelectedGender(),
                Salutation = Salutation,
                AcademicDegree = AcademicDegree,
                Forename = Forename,
                Surname = Surname,
                Job = Job,
                TaxIdNumber = TaxIdNumber,
                OtherDirectedNumber = OtherDirectedNumber,
                SalutationLetter = SalutationLetter
            };
        }

        public override void Fix()
        {
            // From here on, change tracking compares against this snapshot, and the Id carries
            // over from the stored contact.
            _original = CreateContact();
            UpdateIsModified();
        }

        public override void Reset()
        {
            // Fill runs against the stored contact, so for a new contact the defaults from
            // InitializeNew are applied again.
            Fill();
        }

        /// <summary>
        /// Copies the original's texts besides its name.
        /// </summary>
        private void FillTexts()
        {
            Salutation = _original.Salutation;
            AcademicDegree = _original.AcademicDegree;
            Forename = _original.Forename;
            Surname = _original.Surname;
            Job = _original.Job;
            TaxIdNumber = _original.TaxIdNumber;
            OtherDirectedNumber = _original.OtherDirectedNumber;
            SalutationLetter = _original.SalutationLetter;
        }

        /// <summary>
        /// For a new contact the original values and type are restored and the gender flags
        /// cleared with notifications off, so InitializeNew fills defaults without firing
        /// cross-updates; the restored values are then announced to the base directly. The
        /// finally block turns notifications back on even if a step throws.
        /// </summary>
        private void Fill()
        {
            try
            {
                if (_original.Id.IsNullOrWhiteSpace())
                {
                    _suppressOnPropertyChanged = true;
                    IsOrganisation = _original.IsOrganisation;
                    IsIndividual = !_original.IsOrganisation;
                    _isMale = _isFemale = _isDiverse = _isUnknown = false;
                    Name = _original.Name ?? string.Empty;
                    FillTexts();
                    InitializeNew();
                    // This is cleared after InitializeNew so that a new individual stays invalid
                    // until a gender flag is changed, which calls InitializeIfNew.
                    _isGenderAssignment = false;
                    foreach (var propertyName in new[] { "IsOrganisation", "IsIndividual", "IsMale", "IsFemale", "IsDiverse", "IsUnknown", "Name", "Salutation", "AcademicDegree", "Forename", "Surname", "Job", "TaxIdNumber", "OtherDirectedNumber", "SalutationLetter" })
                        base.OnPropertyChanged(propertyName);
                    IsValid = false;
                }
                else
                {
                    Name = _original.Name;
                    // Here the type comes from Type, while a new contact uses IsOrganisation. Each
                    // assignment also sets the opposite flag through the cross-update.
                    IsIndividual = _original.Type == ContactType.Individual;
                    IsOrganisation = _original.Type == ContactType.Organisation;
                    _isGenderAssignment = true;
                    // The flags are assigned in this order with notifications on. A false
                    // assignment is ignored while no other flag is set, but the true assignment
                    // for the stored gender then clears the rest through SynchronizeGender. For
                    // example, with a stored Female and IsMale set, IsMale = false is refused, and
                    // IsFemale = true then clears IsMale.
                    IsMale = _original.Gender == Gender.Male;
                    IsFemale = _original.Gender == Gender.Female;
                    IsDiverse = _original.Gender == Gender.Diverse;
                    IsUnknown = _original.Gender == Gender.Unknown;
                    FillTexts();
                }
            }
            finally
            {
                _suppressOnPropertyChanged = false;
            }
        }

        private void InitializeNew()
        {
            if (IsOrganisation)
            {
                Salutation = string.Empty;
                // The organisation's name comes from the stored contact when it has one; otherwise
                // the name currently shown stays.
                Name = (string.IsNullOrEmpty(_original.Name)) ? Name : _original.Name;
            }
            else if (IsIndividual)
            {
                Forename = (string.IsNullOrWhiteSpace(_original.Forename)) ? Forename : _original.Forename;
                Surname = (string.IsNullOrWhiteSpace(_original.Surname)) ? Surname : _original.Surname;
                // The salutation is suggested from the current gender and the letter is cleared,
                // so both follow a later gender change on a new contact. Stored non-blank names
                // take precedence over typed ones.
                Salutation = SuggesterSalutation.SuggestSalutation(ContactType.Individual, GetSelectedGender());
                SalutationLetter = string.Empty;
            }
        }

        public Gender GetSelectedGender()
        {
            // The flags are checked in the order Male, Female, Diverse; with none of them set, the
            // result is Unknown.
            if (IsMale)
                return Gender.Male;
            if (IsFemale)
                return Gender.Female;
            if (IsDiverse)
                return Gender.Diverse;
            return Gender.Unknown;
        }

        private ContactType GetSelectedType()
        {
            // Any state with IsOrganisation unset, including both type flags unset, maps to
            // Individual.
            if (IsOrganisation)
                return ContactType.Organisation;
            return ContactType.Individual;
        }
    }
}
