/*
 * Dialog that collects a plan, an optional row, a number, name and description, and a set of
 * accounts for a new position, and keeps the accept button tied to validation. Changing the plan
 * rebuilds the row list, rebuilds the account selector's mandatory-client choices and suggests a
 * number. Changing the row only re-suggests the number. Edits to the number, name, description or
 * accounts re-run UpdateCanAccept, which reports the first failed check as status text.
 */
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.Budget.CreatePosition
{
    public partial class FormCreatePosition : FormDialog
    {
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxPlan;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxRow;
        private System.Windows.Forms.Label _labelRow;
        private System.Windows.Forms.Label _labelPlan;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private ControlSelectAccounts _controlSelectAccounts;

        /// <summary>
        /// Keeps every mandatory client passed to AddRange, because UpdateMandatoryClient clears
        /// the account selector and refills it from this list, filtered by Available(), on each
        /// plan change.
        /// </summary>
        private readonly System.Collections.Generic.List<IMandatoryClient> _mandatoryClients =
            new System.Collections.Generic.List<IMandatoryClient>();

        public FormCreatePosition()
        {
            InitializeComponent();
        }

        public IAccountType PositionAccountType
        {
            get => _controlSelectAccounts.AccountType;
            set => _controlSelectAccounts.AccountType = value;
        }

        public string PositionDescription
        {
            get => _controlNumberNameDescription.DisplayDescription;
            set => _controlNumberNameDescription.DisplayDescription = value;
        }

        public string PositionName
        {
            get => _controlNumberNameDescription.DisplayName;
            set => _controlNumberNameDescription.DisplayName = value;
        }

        public string PositionNumber
        {
            get => _controlNumberNameDescription.DisplayNumber;
            set => _controlNumberNameDescription.DisplayNumber = value;
        }

        public IPlan? PositionPlan
        {
            get => (IPlan?)_comboBoxPlan.Selected;
            set => _comboBoxPlan.Selected = (INumberNameDescriptionObject)value;
        }

        public IRow? PositionRow
        {
            get => (IRow?)_comboBoxRow.Selected;
            set => _comboBoxRow.Selected = (INumberNameDescriptionObject)value;
        }

        /// <summary>
        /// Checks run in a fixed order and return at the first failure, so only one status message
        /// shows. The order is: plan chosen, number entered, number free under the current parent,
        /// name entered, and no selected account already in use in the plan.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (PositionPlan is null)
            {
                CanNotAccept(Properties.Resources.StatusSelectPlan);
                return;
            }

            if (string.IsNullOrWhiteSpace(PositionNumber))
            {
                CanNotAccept(Properties.Resources.StatusEnterNumber);
                return;
            }

            // Only positions of the parent from GetPositionsFromParent are checked. That parent is
            // the selected row if there is one, otherwise the plan's root positions.
            if (GetPositionsFromParent().IsOccupied(PositionNumber))
            {
                IPosition? positionConflict = GetPositionsFromParent().ByNumber(PositionNumber);

                CanNotAccept(string.Format(Properties.Resources.StatusNumberConflict, PositionNumber, positionConflict));
                return;
            }

            if (string.IsNullOrWhiteSpace(PositionName))
            {
                CanNotAccept(Properties.Resources.StatusEnterName);
                return;
            }

            // PositionPlan cannot be null here because the first check already returned. The
            // reported conflict is the first selected account that the plan already uses.
            if (GetPositionAccounts().Any(a => PositionPlan.GetCurrentlyUsedAccounts().Contains(a)))
            {
                IAccount conflict = GetPositionAccounts().First(a => PositionPlan.GetCurrentlyUsedAccounts().Contains(a));

                CanNotAccept(string.Format(Properties.Resources.StatusAccountConflict, conflict));
                return;
            }

            // The plural ready text is chosen when more than one account is selected.
            CanAccept(GetPositionAccounts().AreMultiple()
                ? Properties.Resources.StatusReadyPlural
                : Properties.Resources.StatusReadySingular);
        }

        private void _comboBoxPlan_Changed(object sender, System.EventArgs e)
        {
            // UpdateRows runs before SuggestNumber, so the suggestion reads the row combo after it
            // has been rebuilt for the new plan.
            UpdateRows();
            UpdateMandatoryClient();
            SuggestNumber();
        }

        private void _comboBoxRow_SelectedChanged(object sender, System.EventArgs e)
        {
            SuggestNumber();
        }

        private void _controlNumberNameDescription_Changed(object sender, System.EventArgs e)
        {
            // Number, name, description and account edits only revalidate and never replace the
            // typed number with a suggestion.
            UpdateCanAccept();
        }

        private void _controlSelectAccounts_Changed(object sender, System.EventArgs e)
        {
            UpdateCanAccept();
        }

        [AddData(AddDataEnum.Range)]
        public void AddRange(System.Collections.Generic.IEnumerable<IPlan> plans)
        {
            _comboBoxPlan.Add(plans);
        }

        [AddData(AddDataEnum.Range)]
        public void AddRange(System.Collections.Generic.IEnumerable<IMandatoryClient> mandatoryClients)
        {
            // Repeated calls append to the list. The selector is refreshed at once, so clients
            // added after a plan was chosen show up immediately.
            _mandatoryClients.AddRange(mandatoryClients);
            UpdateMandatoryClient();
        }

        public System.Collections.Generic.IEnumerable<IAccount> GetPositionAccounts()
        {
            return _controlSelectAccounts.GetAccounts();
        }

        /// <summary>
        /// A selected row takes precedence over the plan's root positions. With neither, the empty
        /// sequence means nothing counts as occupied.
        /// </summary>
        private System.Collections.Generic.IEnumerable<IPosition> GetPositionsFromParent()
        {
            if (PositionRow is not null)
            {
                return PositionRow.GetAvailablePositions();
            }
            else if (PositionPlan is not null)
            {
                return PositionPlan.GetAvailableRootPositions();
            }

            return System.Linq.Enumerable.Empty<IPosition>();
        }

        private void SuggestNumber()
        {
            // Uses the same row-before-plan precedence as GetPositionsFromParent. With no plan and
            // no row, the current number is left unchanged.
            if (PositionRow is not null)
            {
                PositionNumber =
                    Util.NextNumber(PositionRow.GetAvailablePositions());
            }
            else if (PositionPlan is not null)
            {
                PositionNumber =
                    Util.NextNumber(PositionPlan.GetAvailableRootPositions());
            }
        }

        private void UpdateMandatoryClient()
        {
            // The selector is cleared first, so after each call it holds only the currently
            // available clients.
            _controlSelectAccounts.Clear();

            System.Collections.Generic.List<IMandatoryClient> mandatoryClients =
                _mandatoryClients.Available().ToList();

            _controlSelectAccounts.AddRange(mandatoryClients);

            // A plan bound to a mandatory client fixes that client and hides the picker. Otherwise
            // the picker is visible only with two or more clients, and the first client in
            // OrderByNumber order is preselected. With exactly one client, the picker is hidden
            // and that client is set. With none, no client is assigned.
            if (PositionPlan is not null && PositionPlan.MandatoryClient is not null)
            {
                _controlSelectAccounts.VisibleMandatoryClient = false;
                _controlSelectAccounts.MandatoryClient = PositionPlan.MandatoryClient;
            }
            else
            {
                _controlSelectAccounts.VisibleMandatoryClient = mandatoryClients.AreMultiple();

                if (mandatoryClients.Any())
                {
                    _controlSelectAccounts.MandatoryClient =
                        mandatoryClients.OrderByNumber().First();
                }
            }
        }

        private void UpdateRows()
        {
            _comboBoxRow.Clear();

            // Without a plan, the row combo stays empty, so no row can be chosen.
            if (PositionPlan is not null)
            {
                _comboBoxRow.Add(PositionPlan.GetAvailableRows());
            }
        }
    }
}
