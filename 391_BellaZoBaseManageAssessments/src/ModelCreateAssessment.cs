using BellaZo.Base.Lib;
using BellaZo.Base.ManageAssessments.Properties;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.Base.ManageAssessments
{
    /// <summary>
    /// The values of a new assessment as <see cref="FormCreateAssessment"/> edits them: number,
    /// name and description; valid once the number is given, valid and free among the existing
    /// assessments and the name is given. Status tells what is missing.
    /// </summary>
    public sealed class ModelCreateAssessment : INotifyPropertyChanged
    {
        private readonly List<Assessment> _assessments;
        private string _description = string.Empty;
        private string _name = string.Empty;
        private string _number = string.Empty;

        public ModelCreateAssessment(IEnumerable<Assessment> assessments)
        {
            Condition.ArgumentIsNotNull(assessments, nameof(assessments));
            _assessments = assessments.ToList();
            _number = Util.NextNumber(_assessments.Available());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Description
        {
            get => _description;
            set => Set(ref _description, value ?? string.Empty, nameof(Description));
        }

        public bool IsValid => Status == Resources.StatusReady;

        public string Name
        {
            get => _name;
            set => Set(ref _name, value ?? string.Empty, nameof(Name));
        }

        public string Number
        {
            get => _number;
            set => Set(ref _number, value ?? string.Empty, nameof(Number));
        }

        /// <summary>
        /// The first reason the values are not valid yet, in the order of the fields; ready
        /// otherwise.
        /// </summary>
        public string Status
        {
            get
            {
                if (string.IsNullOrEmpty(Number))
                {
                    return Resources.StatusEnterNumber;
                }
                if (!Util.IsValidNumber(Number))
                {
                    return ReportsLib.Properties.Resources.StatusInvalidNumber;
                }
                if (_assessments.Available().IsOccupied(Number))
                {
                    return Resources.StatusNumberExists;
                }
                if (string.IsNullOrWhiteSpace(Name))
                {
                    return Resources.StatusEnterName;
                }
                return Resources.StatusReady;
            }
        }

        private void Set(ref string field, string value, string propertyName)
        {
            if (field == value)
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
        }
    }
}
