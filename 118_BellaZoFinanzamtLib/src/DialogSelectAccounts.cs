/*
 * Wraps an account-selection control in a dialog, passing it the mandatory client, the accounts to
 * offer and a filter predicate, and reading the chosen accounts back. Each Changed event from the
 * control re-runs UpdateCanAccept, which passes an empty string to CanAccept.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Finanzamt.Lib
{
    public partial class DialogSelectAccounts : FormDialog
    {
        #region Constructor

        public DialogSelectAccounts()
			: base()
		{
			InitializeComponent();
		}

        #endregion

        #region Interface

        public IMandatoryClient MandatoryClient
        {
            get => _controlSelectAccounts.MandatoryClient;
            set => _controlSelectAccounts.MandatoryClient = value;
        }

        #endregion

        #region Methods

        protected override void UpdateCanAccept()
        {
            CanAccept("");
        }

        private void _controlSelectAccounts_Changed(object sender, System.EventArgs e)
        {
            UpdateCanAccept();
        }

        public IEnumerable<IMainAccount> GetAccounts()
        {
            // Cast is lazy, so an element that is not an IMainAccount throws InvalidCastException
            // only when the result is enumerated.
            return _controlSelectAccounts.GetAccounts().Cast<IMainAccount>();
        }

        public void SetAccounts(IEnumerable<IMainAccount> accounts)
        {
            _controlSelectAccounts.AddRange(accounts);            
        }

        public void SetPredicate(System.Predicate<IMainAccount> p)
        {
            _controlSelectAccounts.SetPredicate(p);
        }

        #endregion
    }
}
