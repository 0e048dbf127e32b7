/*
 * Edits a person with gender flags, salutation texts and nested view models for communications and
 * tags, built on ViewModelBase. The OnPropertyChanged override makes the gender flags exclusive
 * and suggests a salutation for the chosen gender. While the salutation letter is in automatic
 * mode, the override also replaces the letter with a suggestion after every change. Changes and
 * validity of the nested view models are forwarded through their PropertyChanged events, and Fix
 * and Reset handle the nested ones and the person's own fields in a set order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelPerson : ViewModelBase<Person>
    {
        private readonly ViewModelCommunications _vmCommunications;
        private readonly ViewModelTags _vmTags;

        private string _academicDegree = string.Empty;
        /// <summary>
        /// True while the letter is blank or equals the current suggestion; in that state every
        /// property change rewrites the letter from the suggestion. A letter typed by hand that
        /// differs from the suggestion switches it off.
        /// </summary>
        private bool _autoSalutationLetter = true;
        private string _forename = string.Empty;
        private bool _isFemale;
        private bool _isDiverse;
        private bool _isMale;
        /// <summary>
        /// Unknown is the starting gender, and Clear leaves this flag as it is.
        /// </summary>
        private bool _isUnknown = true;
        private string _job = string.Empty;
        private string _salutation = string.Empty;
        private string _salutationLetter = string.Empty;
        private string _surname = string.Empty;

        public ViewModelPerson(int position, Person person) : base(position, person)
        {
            // The base constructor has already run Init before these fields are assigned, so that
            // pass saw no nested view models. The Init call below fills and evaluates again with
            // them in place.
            _vmCommunications = new ViewModelCommunications(person.Communications){Parent = this};
            _vmCommunications.PropertyChanged += _vm_PropertyChanged;
            _vmTags = new ViewModelTags(person.Tags){Parent = this};
            _vmTags.PropertyChanged += _vm_PropertyChanged;
            Init();
        }

        public ViewModelPerson()
        {
            // Without a person, the nested view models start empty and get no Parent.
            _vmCommunications = new ViewModelCommunications(new List<Communication>());
            _vmCommunications.PropertyChanged += _vm_PropertyChanged;
            _vmTags = new ViewModelTags(new List<string>());
            _vmTags.PropertyChanged += _vm_PropertyChanged;
            Init();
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

        public ViewModelCommunications Communications
        {
            get { return _vmCommunications; }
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

        public bool IsFemale
        {
            get { return _isFemale; }
            set
            {
                if (_isFemale != value)
                {
                    _isFemale = value;
                    OnPropertyChanged("IsFemale");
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
                    _isDiverse = value;
                    OnPropertyChanged("IsDiverse");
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
                    _isMale = value;
                    OnPropertyChanged("IsMale");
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
                    _isUnknown = value;
                    OnPropertyChanged("IsUnknown");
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

        public ViewModelTags Tags
        {
            get { return _vmTags; }
        }

        public override string this[string propertyName]
        {
            get
            {
                // Only Surname has a validation message; every other property reports no error.
                if (propertyName == "Surname")
                {
                    if (string.IsNullOrWhiteSpace(Surname))
                        return Properties.Resources.ErrorMissingSurname;
                    return null;
                }
                return null;
            }
        }

        protected override void Clear()
        {
            IsMale = false;
            IsFemale = false;
            IsDiverse = false;
            Salutation = string.Empty;
            AcademicDegree = string.Empty;
            Forename = string.Empty;
            Surname = string.Empty;
            Job = string.Empty;
            SalutationLetter = string.Empty;
        }

        public override Person Create()
        {
            Person person = new Person
            {
                Gender = GetSelectedGender(),
                Salutation = Salutation,
                AcademicDegree = AcademicDegree,
                Forename = Forename,
                Surname = Surname,
                Job = Job,
                SalutationLetter = SalutationLetter
            };
            // The null checks cover calls made during the base constructor's Init, before the
            // nested view models exist. Only their Existing entries are copied.
            if (_vmCommunications != null)
                person.Communications.AddRange(_vmCommunications.Existing.ToList().Select(vm => vm.Create()));
            if (_vmTags != null)
                person.Tags.AddRange(_vmTags.Existing.ToList().Select(vm => vm.Create()));
            return person;
        }

        protected override void Fill()
        {
            // Gender flags are set before the texts because setting one true suggests a
            // salutation, which the following Salutation assignment replaces with the stored one.
            // SalutationLetter is assigned last. A blank stored letter is replaced by the
            // suggestion at once, because blank counts as automatic.
            IsMale = Original.Gender == Gender.Male;
            IsFemale = Original.Gender == Gender.Female;
            IsDiverse = Original.Gender == Gender.Diverse;
            IsUnknown = Original.Gender == Gender.Unknown;
            Salutation = Original.Salutation;
            AcademicDegree = Original.AcademicDegree;
            Forename = Original.Forename;
            Surname = Original.Surname;
            Job = Original.Job;
            SalutationLetter = Original.SalutationLetter;
            SetAutoSalutationLetter();
        }

        public override void Fix()
        {
            // The nested view models are fixed first, so the modification check run by base.Fix no
            // longer sees their pending changes.
            _vmCommunications.Fix();
            _vmTags.Fix();
            base.Fix();
        }

        protected override bool GetIsModified()
        {
            // A person equal to Original still counts as modified while either nested view model
            // reports changes.
            if (Create().Equals(Original))
                return _vmCommunications.GetIfNotNull(vm => vm.IsModified) || _vmTags.GetIfNotNull(vm => vm.IsModified);
            return true;
        }

        protected override bool GetIsValid()
        {
            // An invalid nested communication or tag makes the whole person invalid.
            return !string.IsNullOrWhiteSpace(Surname) && (!string.IsNullOrWhiteSpace(Salutation) || !string.IsNullOrWhiteSpace(Forename)) && _vmCommunications.GetIfNotNull(vm => vm.IsValid) && _vmTags.GetIfNotNull(vm => vm.IsValid) && !string.IsNullOrWhiteSpace(SalutationLetter);
        }

        public override bool IsMatch(string filter)
        {
            return HaveAnyMatchIn(filter, new List<string>{Salutation, AcademicDegree, Forename, Surname, Job, SalutationLetter}) || _vmCommunications.IsMatch(filter) || _vmTags.IsMatch(filter);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // The automatic mode is decided from the new letter first, so the
            // UpdateSalutationLetter call at the end keeps a letter typed by hand.
            if (propertyName == "SalutationLetter")
                SetAutoSalutationLetter();
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case "IsEditable":
                    // Edit mode is passed down so the nested communications and tags follow the
                    // person.
                    _vmCommunications.IsEditable = IsEditable;
                    _vmTags.IsEditable = IsEditable;
                    break;
                // Setting one flag true clears the other three and suggests that gender's common
                // salutation. Clearing a flag does nothing else, so all four can end up unset,
                // which GetSelectedGender treats as Unknown.
                case "IsMale":
                    if (IsMale)
                    {
                        IsFemale = false;
                        IsDiverse = false;
                        IsUnknown = false;
                        SuggestCommonSalutation();
                    }
                    break;
                case "IsFemale":
                    if (IsFemale)
                    {
                        IsMale = false;
                        IsDiverse = false;
                        IsUnknown = false;
                        SuggestCommonSalutation();
                    }
                    break;
                case "IsDiverse":
                    if (IsDiverse)
                    {
                        IsFemale = false;
                        IsMale = false;
                        IsUnknown = false;
                        SuggestCommonSalutation();
                    }
                    break;
                case "IsUnknown":
                    if (IsUnknown)
                    {
                        IsFemale = false;
                        IsMale = false;
                        IsDiverse = false;
                        SuggestCommonSalutation();
                    }
                    break;
                case "SalutationLetter":
                    SetAutoSalutationLetter();
                    break;
            }
            // Runs after every change. Example: with the letter in automatic mode, changing
            // Surname writes a new suggestion into SalutationLetter. That nested notification
            // finds the letter equal to the suggestion and keeps automatic mode; it then sets the
            // same value, which the setter ignores, so the chain ends.
            UpdateSalutationLetter();
        }

        public override void Reset()
        {
            // base.Reset refills the person's fields and checks for modification before the nested
            // view models are reset, so the check is repeated afterwards.
            base.Reset();
            _vmCommunications.Reset();
            _vmTags.Reset();
            UpdateIsModified();
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A nested change to IsModified or IsValid makes the person recompute its own; other
            // nested properties are ignored.
            switch (e.PropertyName)
            {
                case "IsModified":
                    UpdateIsModified();
                    break;
                case "IsValid":
                    UpdateIsValid();
                    break;
            }
        }

        public void Add(Assistant<ViewModelTag> assistant)
        {
            _vmTags.Add(assistant);
        }

        private string GetSalutationLetterSuggestion()
        {
            // The suggestion is built from the Individual type, the selected gender, the
            // salutation, the degree, the surname and the forename, so a change to any of these
            // can change it.
            return SuggesterSalutation.SuggestSalutationLetter(ContactType.Individual, GetSelectedGender(), Salutation, AcademicDegree, Surname, Forename);
        }

        private Gender GetSelectedGender()
        {
            if (IsMale)
                return Gender.Male;
            if (IsFemale)
                return Gender.Female;
            if (IsDiverse)
                return Gender.Diverse;
            return Gender.Unknown;
        }

        private void SetAutoSalutationLetter()
        {
            _autoSalutationLetter = SalutationLetter == GetSalutationLetterSuggestion() || string.IsNullOrWhiteSpace(SalutationLetter);
        }

        private void SuggestCommonSalutation()
        {
            // The salutation takes the common form for the selected gender, which in turn changes
            // the suggestion used for the letter.
            Salutation = GetSelectedGender().CommonSalutation();
        }

        private void UpdateSalutationLetter()
        {
            if (_autoSalutationLetter)
                SalutationLetter = GetSalutationLetterSuggestion();
        }
    }
}
