/*
 * Edits the input for a new mandatory client, checks whether it can be accepted and exposes the
 * entered values to the caller. Existing clients passed to Add feed both the suggested number and
 * the collision check in UpdateCanAccept. The start date is preset when the form is built. Only
 * changes in the number/name/description control re-run the acceptance check; changing the date
 * does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.CreateMandatoryClient
{
    public partial class FormCreateMandatoryClient : FormDialog
    {
        /// <summary>
        /// Existing clients used to suggest the next number and to detect collisions; filled only
        /// through Add.
        /// </summary>
        private readonly List<IMandatoryClient> _mandatoryClients = new List<IMandatoryClient>();

        public FormCreateMandatoryClient()
        {
            InitializeComponent();
            SuggestDate();
        }

        public string ClientDescription
        { get { return _controlNumberNameDescription.DisplayDescription; } }

        public string ClientName
        { get { return _controlNumberNameDescription.DisplayName; } }

        public string ClientNumber
        {
            get { return _controlNumberNameDescription.DisplayNumber; }
            set { _controlNumberNameDescription.DisplayNumber = value; }
        }

        public DateTime ClientStart
        { get { return _dateTimePickerStart.Value; } }

        public bool IsCharOfAccountsSelected
        { get { return _controlAssistant.IsCharOfAccountsSelected; } }

        public bool IsLegalFormSelected
        { get { return _controlAssistant.IsLegalFormSelected; } }

        public LegalForm LegalForm
        { get { return _controlAssistant.LegalForm; } }

        #region private

        /// <summary>
        /// Checks run in a fixed order and the first failure sets the status and stops. An empty
        /// number, an invalid number, a number already used by an available client and then a blank
        /// name are rejected. The description is not checked.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (String.IsNullOrEmpty(ClientNumber))
            {
                CanNotAccept(Properties.Resources.StatusEnterNumber);
                return;
            }
            if (!Util.IsValidNumber(ClientNumber))
            {
                CanNotAccept(Base.ReportsLib.Properties.Resources.StatusInvalidNumber);
                return;
            }
            if (_mandatoryClients.Available().IsOccupied(ClientNumber))
            {
                CanNotAccept(String.Format(Properties.Resources.StatusNumberCollision, ClientNumber));
                return;
            }
            if (String.IsNullOrWhiteSpace(ClientName))
            {
                CanNotAccept(Properties.Resources.StatusEnterName);
                return;
            }
            CanAccept(Properties.Resources.StatusReady);
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        #endregion private

        #region public

        [AddData(AddDataEnum.Sequence)]
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, "mandatoryClients");

            // Only the first non-empty batch suggests a number, from the available clients; later
            // batches are appended without changing the suggestion.
            if (_mandatoryClients.Count == 0 && mandatoryClients.Any())
            {
                _mandatoryClients.AddRange(mandatoryClients);
                _controlNumberNameDescription.DisplayNumber = Util.NextNumber(_mandatoryClients.Available());
                return;
            }
            _mandatoryClients.AddRange(mandatoryClients);
        }

        private void SuggestDate()
        {
            DateTime dt;
            // Before July the first day of the current year Y is suggested, from July onward the
            // first day of Y+1; for example, month 6 gives year Y and month 7 gives Y+1.
            dt = new DateTime(DateTime.Now.Month < 7 ? DateTime.Now.Year : DateTime.Now.Year + 1, 1, 1);
            _dateTimePickerStart.Value = dt;
        }

        #endregion public
    }
}
