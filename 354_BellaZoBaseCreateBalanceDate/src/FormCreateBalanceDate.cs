/*
 * Dialog for creating a new balance date for one client. Assigning MandatoryClient makes that
 * client the only combo entry and presets the date picker with a proposed next balance date. The
 * proposal continues the spacing between the client's two most recent balance dates, or adds one
 * year when there is only one. Any change to the client selection or the date re-checks
 * acceptance, which is blocked while no client is set or the chosen date already exists for that
 * client.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.CreateBalanceDate
{
    internal class FormCreateBalanceDate : FormDialog
    {
        public FormCreateBalanceDate()
            : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Returns only the calendar day; the picker's time of day is dropped.
        /// </summary>
        public DateTime Date
        {
            get { return _dateTimePicker.Value.Date; }
        }

        public BellaZo.Base.Lib.IMandatoryClient MandatoryClient
        {
            // Null when nothing is selected or the selection does not implement IMandatoryClient.
            get { return _comboBoxClient.Selected as BellaZo.Base.Lib.IMandatoryClient; }

            set
            {
                // Clearing first leaves the given client as the only entry; the designer makes the
                // combo read-only.
                _comboBoxClient.Clear();

                if (value != null)
                {
                    _comboBoxClient.Add((INumberNameDescriptionObject)value);
                    _comboBoxClient.Selected = (INumberNameDescriptionObject)value;
                    _dateTimePicker.Select();
                }

                // Runs for null as well, so clearing the client resets the picker to today.
                PresetDate();
            }
        }

        #endregion

        #region AcceptAndCancel

        /// <summary>
        /// Called from both change handlers, so the accept state follows every edit of client or
        /// date.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (MandatoryClient == null)
            {
                CanNotAccept(string.Empty);
            }
            else if(MandatoryClient.GetAvailableBalanceDates().Any(b => b.Date == _dateTimePicker.Value))
            {
                CanNotAccept(string.Empty);
            }
            else
            {
                CanAccept(string.Empty);
            }
        }

        private void _comboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void _datePicker_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        #endregion

        private void PresetDate()
        {
            DateTime result = DateTime.Now.Date;

            if(MandatoryClient != null)
            {
                var balanceDateList = MandatoryClient.GetAvailableBalanceDates().ToList();
                if (balanceDateList.Count > 0)
                {
                    // Sort uses the elements' default ordering; the code then reads the last entry
                    // as the latest date and the one before it as the previous date.
                    balanceDateList.Sort();

                    var latestBalanceDate = balanceDateList[balanceDateList.Count - 1].Date;
                    int durationYear = 1;  // Default: one year after the latest BalanceDate
                    int durationMonth = 0; // Default: no months after the latest BalanceDate
                    int durationDays = 0; // Default: no days after the latest BalanceDate

                    if ( balanceDateList.Count > 1 )
                    {
                        var balanceDateLatest = balanceDateList[balanceDateList.Count - 2].Date;
                        // Year, month and day differences are taken one after another, and month
                        // or day may come out negative. Example: 2022-11-30 then 2023-02-28 gives
                        // years 1, months 2-11=-9 and days 0, which is three months in total.
                        durationYear  = latestBalanceDate.Year  - balanceDateLatest.Year;
                        durationMonth = latestBalanceDate.Month - balanceDateLatest.AddYears(durationYear).Month;
                        durationDays  = latestBalanceDate.Day  -  balanceDateLatest.AddYears(durationYear).AddMonths(durationMonth).Day;
                    }

                    bool isLatestBalanceDateLastDayInCurrentMonth = latestBalanceDate.AddDays(1).Month != latestBalanceDate.Month;
                    bool isLatestBalanceDateFirstDayInCurrentMonth = latestBalanceDate.AddDays(-1).Month != latestBalanceDate.Month;

                    // Starting from day 1 avoids invalid days such as Feb 30 while adding years
                    // and months; the day is applied afterwards.
                    var balanceDateSuccessor = new DateTime(latestBalanceDate.Year + durationYear, latestBalanceDate.Month, 1).AddMonths(durationMonth);

                    if (isLatestBalanceDateLastDayInCurrentMonth)
                    {
                        // Month-end dates stay at month end. Example: 2022-12-31 and 2023-12-31
                        // give 2024-12-01, then 2024-12-31.
                        balanceDateSuccessor = balanceDateSuccessor.AddMonths(1).AddDays(-1);
                    }
                    else if (!isLatestBalanceDateFirstDayInCurrentMonth)
                    {
                        // Adds the day back only if it stays inside the target month, otherwise
                        // falls back to that month's last day. Example: 2023-03-15 and 2023-06-15
                        // give 2023-09-01 plus 14 days, which is 2023-09-15.
                        if (balanceDateSuccessor.AddDays(latestBalanceDate.Day + durationDays - 1).Month == balanceDateSuccessor.Month)
                        {
                            balanceDateSuccessor = balanceDateSuccessor.AddDays(latestBalanceDate.Day + durationDays - 1);
                        }
                        else
                        {
                            balanceDateSuccessor = balanceDateSuccessor.AddMonths(1).AddDays(-1);
                        }
                    }
                    result = balanceDateSuccessor;
               }
            }
            // Setting Value raises ValueChanged, which re-runs UpdateCanAccept.
            _dateTimePicker.Value = result;
        }

        #region Free resources

        /// <summary>
        /// Disposes the designer component container before the base dialog releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelDate = new System.Windows.Forms.Label();
            this._comboBoxClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelClient = new System.Windows.Forms.Label();
            this._dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 135);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._dateTimePicker);
            this._panelContent.Controls.Add(this._labelClient);
            this._panelContent.Controls.Add(this._comboBoxClient);
            this._panelContent.Controls.Add(this._labelDate);
            this._panelContent.Size = new System.Drawing.Size(434, 135);
            // 
            // _labelDate
            // 
            this._labelDate.Location = new System.Drawing.Point(8, 45);
            this._labelDate.Name = "_labelDate";
            this._labelDate.Size = new System.Drawing.Size(88, 20);
            this._labelDate.TabIndex = 50;
            this._labelDate.Text = "Datum:";
            this._labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxClient
            // 
            this._comboBoxClient.Location = new System.Drawing.Point(102, 21);
            this._comboBoxClient.MinDropDownWidth = 200;
            this._comboBoxClient.Name = "_comboBoxClient";
            this._comboBoxClient.ReadOnly = true;
            this._comboBoxClient.SelectedIndex = -1;
            this._comboBoxClient.Size = new System.Drawing.Size(320, 21);
            this._comboBoxClient.TabIndex = 52;
            this._comboBoxClient.SelectedChanged += new System.EventHandler(this._comboBoxMandatoryClient_SelectedChanged);
            // 
            // _labelClient
            // 
            this._labelClient.Location = new System.Drawing.Point(8, 22);
            this._labelClient.Name = "_labelClient";
            this._labelClient.Size = new System.Drawing.Size(88, 20);
            this._labelClient.TabIndex = 53;
            this._labelClient.Text = "Mandant:";
            this._labelClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePicker
            // 
            this._dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePicker.Location = new System.Drawing.Point(102, 48);
            this._dateTimePicker.Name = "_dateTimePicker";
            this._dateTimePicker.Size = new System.Drawing.Size(96, 20);
            this._dateTimePicker.TabIndex = 54;
            this._dateTimePicker.ValueChanged += new System.EventHandler(this._datePicker_Changed);
            // 
            // FormCreateBalanceDate
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(434, 197);
            this.Name = "FormCreateBalanceDate";
            this.Text = "Schlussbilanzstichtag anlegen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private System.ComponentModel.IContainer components;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxClient;
        private Label _labelClient;
        private Label _labelDate;
        private DateTimePicker _dateTimePicker;
    }
}
