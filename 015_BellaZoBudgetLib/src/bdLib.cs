/*
 * Three Windows Forms pieces for budget plans. UserWrapper copies a user's login and id and
 * resolves a plan from its group, falling back to a report control's selection. ControlLimitation
 * turns two radio buttons into a Less or Greater choice. ControlNavigator chains plan, row and
 * position combo boxes so that each selection refills or realigns the others. It raises a single
 * Changed notification per user action by counting nested handler calls.
 */
namespace BellaZo.Budget.Lib
{
    public sealed class UserWrapper : BellaZo.MelnoFen.Lib.User
    {
        public UserWrapper(BellaZo.MelnoFen.Lib.User user, ControlGroupReportUserRestrictions baseControl) : base(user.Login)
        {
            // baseControl is checked here because the Plan getter falls back to its SelectedPlan.
            BellaZo.MelnoFen.Lib.Condition.ArgumentIsNotNull<ControlGroupReportUserRestrictions>(baseControl, "baseControl");
            // The base constructor receives only the login, so the id is copied from the wrapped
            // user afterwards.
            base.Id = ((BellaZo.MelnoFen.Lib.IdObject)user).Id;
            this.BaseControl = baseControl;
            this.Add(user.GetLast());
        }

        public ControlGroupReportUserRestrictions BaseControl { get; }

        public BellaZo.Budget.Lib.Group Group { get; set; }

        /// <summary>
        /// The group's plan wins. If Group is null, or its Plan is null, the report control's
        /// SelectedPlan is returned instead.
        /// </summary>
        public BellaZo.Budget.Lib.IPlan Plan
        {
            get
            {
                BellaZo.Budget.Lib.Group group = this.Group;
                return ((group != null) ? group.Plan : null) ?? this.BaseControl.SelectedPlan;
            }
        }

        /// <summary>
        /// Only ids are compared, so a different instance or login with the same Id still matches.
        /// </summary>
        public bool Match(BellaZo.MelnoFen.Lib.User user)
        {
            return ((BellaZo.MelnoFen.Lib.IdObject)user).Id == this.Id;
        }
    }
}

namespace BellaZo.Budget.Lib
{
    public class ControlLimitation : BellaZo.MelnoFen.Lib.ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.RadioButton _radioButtonLess;
        private System.Windows.Forms.RadioButton _radioButtonGreater;

        public ControlLimitation()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Greater is returned whenever Less is not checked, including when neither button is
        /// checked.
        /// </summary>
        public BellaZo.Budget.Lib.LimitationEnum Limitation
        {
            get
            {
                return this._radioButtonLess.Checked ? BellaZo.Budget.Lib.LimitationEnum.Less : BellaZo.Budget.Lib.LimitationEnum.Greater;
            }
        }

        /// <summary>
        /// Switching buttons fires CheckedChanged on both, once for the one being unchecked and
        /// once for the one being checked. The early return keeps it to one OnChanged per switch.
        /// </summary>
        private void _radioButtonX_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!((System.Windows.Forms.RadioButton)sender).Checked)
            {
                return;
            }
            this.OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._radioButtonLess = new System.Windows.Forms.RadioButton();
            this._radioButtonGreater = new System.Windows.Forms.RadioButton();
            this._tableLayoutPanel.SuspendLayout();
            base.SuspendLayout();
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            this._tableLayoutPanel.Controls.Add(this._radioButtonLess, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonGreater, 1, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
            this._tableLayoutPanel.Size = new System.Drawing.Size(208, 20);
            this._tableLayoutPanel.TabIndex = 0;
            this._radioButtonLess.AutoSize = true;
            this._radioButtonLess.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonLess.Location = new System.Drawing.Point(0, 0);
            this._radioButtonLess.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonLess.Name = "_radioButtonLess";
            this._radioButtonLess.Size = new System.Drawing.Size(104, 20);
            this._radioButtonLess.TabIndex = 0;
            this._radioButtonLess.TabStop = true;
            this._radioButtonLess.Text = "Kleiner";
            this._radioButtonLess.UseVisualStyleBackColor = true;
            this._radioButtonLess.CheckedChanged += new System.EventHandler(_radioButtonX_CheckedChanged);
            this._radioButtonGreater.AutoSize = true;
            this._radioButtonGreater.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonGreater.Location = new System.Drawing.Point(104, 0);
            this._radioButtonGreater.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonGreater.Name = "_radioButtonGreater";
            this._radioButtonGreater.Size = new System.Drawing.Size(104, 20);
            this._radioButtonGreater.TabIndex = 1;
            this._radioButtonGreater.TabStop = true;
            this._radioButtonGreater.Text = "Größer";
            this._radioButtonGreater.UseVisualStyleBackColor = true;
            this._radioButtonGreater.CheckedChanged += new System.EventHandler(_radioButtonX_CheckedChanged);
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this._tableLayoutPanel);
            base.Name = "ControlLimitation";
            base.Size = new System.Drawing.Size(208, 20);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}

namespace BellaZo.Budget.Lib
{
    public class ControlNavigator : BellaZo.MelnoFen.Lib.ControlStandard
    {
        /// <summary>
        /// Depth of nested selection handlers. Clearing and refilling combo boxes inside a handler
        /// can fire the other handlers; OnChanged runs only when the depth returns to zero.
        /// </summary>
        private int _change;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxPlan;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxRow;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxPosition;
        private System.Windows.Forms.Label _labelPlan;
        private System.Windows.Forms.Label _labelRow;
        private System.Windows.Forms.Label _labelPosition;

        public ControlNavigator()
        {
            this.InitializeComponent();
        }

        public BellaZo.Budget.Lib.IRow Row
        {
            get
            {
                return (BellaZo.Budget.Lib.IRow)this._comboBoxRow.Selected;
            }
            set
            {
                this._comboBoxRow.Selected = (BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)value;
            }
        }

        public BellaZo.Budget.Lib.IPlan Plan
        {
            get
            {
                return (BellaZo.Budget.Lib.IPlan)this._comboBoxPlan.Selected;
            }
            set
            {
                this._comboBoxPlan.Selected = (BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)value;
            }
        }

        public BellaZo.Budget.Lib.IPosition Position
        {
            get
            {
                return (BellaZo.Budget.Lib.IPosition)this._comboBoxPosition.Selected;
            }
            set
            {
                // A position belonging to the current row but missing from the list is added
                // first, so the selection can land on it. A position from another row is assigned
                // without being added.
                if (value != null && value.Row == this.Row && !this._comboBoxPosition.Contains((BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)value))
                {
                    this._comboBoxPosition.Add((BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)value);
                }
                this._comboBoxPosition.Selected = (BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)value;
            }
        }

        private void _comboBoxRow_SelectedChanged(object sender, System.EventArgs e)
        {
            this._change++;
            this.UpdatePositions();
            this._change--;
            if (this._change != 0)
            {
                return;
            }
            this.OnChanged();
        }

        /// <summary>
        /// Example: the user picks a plan, raising _change to 1. Refilling the rows and positions
        /// may fire the row handler at depth 2, which skips OnChanged. Back at 0, exactly one
        /// OnChanged is raised.
        /// </summary>
        private void _comboBoxPlan_SelectedChanged(object sender, System.EventArgs e)
        {
            this._change++;
            this.UpdateRows();
            this.UpdatePositions();
            this._change--;
            if (this._change != 0)
            {
                return;
            }
            this.OnChanged();
        }

        private void _comboBoxPosition_SelectedChanged(object sender, System.EventArgs e)
        {
            this._change++;
            this.UpdateRow();
            this._change--;
            if (this._change != 0)
            {
                return;
            }
            this.OnChanged();
        }

        public void Add(BellaZo.Budget.Lib.IRow row)
        {
            // Rows from another plan, and deleted rows, are silently ignored.
            if (row.Plan != this.Plan || ((BellaZo.MelnoFen.Lib.IUserDeletableObject)row).IsDeleted)
            {
                return;
            }
            this._comboBoxRow.Add((BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)row);
        }

        public void Add(BellaZo.Budget.Lib.IPosition position)
        {
            // Only non-deleted positions of the currently selected row are accepted.
            if (position.Row != this.Row || ((BellaZo.MelnoFen.Lib.IUserDeletableObject)position).IsDeleted)
            {
                return;
            }
            this._comboBoxPosition.Add((BellaZo.MelnoFen.Lib.INumberNameDescriptionObject)position);
        }

        /// <summary>
        /// Only plans are loaded from outside. Rows and positions are filled from the selected plan
        /// by the selection handlers.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<BellaZo.Budget.Lib.IPlan> plans)
        {
            this._comboBoxPlan.Add<BellaZo.Budget.Lib.IPlan>(plans);
        }

        /// <summary>
        /// The position is captured before Row is set, because setting Row fires the row handler,
        /// which clears and refills the position list. The saved position is then reselected.
        /// </summary>
        private void UpdateRow()
        {
            if (this.Position == null)
            {
                return;
            }
            BellaZo.Budget.Lib.IPosition position = this.Position;
            this.Row = position.Row;
            this.Position = position;
        }

        /// <summary>
        /// With no plan selected, the row list is left empty.
        /// </summary>
        private void UpdateRows()
        {
            this._comboBoxRow.Clear();
            if (this.Plan == null)
            {
                return;
            }
            this._comboBoxRow.Add<BellaZo.Budget.Lib.IRow>(this.Plan.GetAvailableRows());
        }

        /// <summary>
        /// A selected row limits the list to its positions. With no row, all positions of the plan
        /// are listed. With neither a row nor a plan, the list stays empty.
        /// </summary>
        private void UpdatePositions()
        {
            this._comboBoxPosition.Clear();
            if (this.Row != null)
            {
                this._comboBoxPosition.Add<BellaZo.Budget.Lib.IPosition>(this.Row.GetPositions());
                return;
            }
            if (this.Plan == null)
            {
                return;
            }
            this._comboBoxPosition.Add<BellaZo.Budget.Lib.IPosition>(this.Plan.GetPositions());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxPlan = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._comboBoxRow = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._comboBoxPosition = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelPlan = new System.Windows.Forms.Label();
            this._labelRow = new System.Windows.Forms.Label();
            this._labelPosition = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            base.SuspendLayout();
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104f));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this._tableLayoutPanel.Controls.Add(this._comboBoxPlan, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._comboBoxRow, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxPosition, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelPlan, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelRow, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelPosition, 0, 2);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 72);
            this._tableLayoutPanel.TabIndex = 0;
            this._comboBoxPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxPlan.Location = new System.Drawing.Point(104, 0);
            this._comboBoxPlan.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxPlan.MinDropDownWidth = 200;
            this._comboBoxPlan.Name = "_comboBoxPlan";
            this._comboBoxPlan.SelectedIndex = -1;
            this._comboBoxPlan.Size = new System.Drawing.Size(296, 24);
            this._comboBoxPlan.TabIndex = 0;
            this._comboBoxPlan.SelectedChanged += new System.EventHandler(_comboBoxPlan_SelectedChanged);
            this._comboBoxRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxRow.Location = new System.Drawing.Point(104, 24);
            this._comboBoxRow.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxRow.MinDropDownWidth = 200;
            this._comboBoxRow.Name = "_comboBoxRow";
            this._comboBoxRow.SelectedIndex = -1;
            this._comboBoxRow.Size = new System.Drawing.Size(296, 24);
            this._comboBoxRow.TabIndex = 1;
            this._comboBoxRow.SelectedChanged += new System.EventHandler(_comboBoxRow_SelectedChanged);
            this._comboBoxPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxPosition.Location = new System.Drawing.Point(104, 48);
            this._comboBoxPosition.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxPosition.MinDropDownWidth = 200;
            this._comboBoxPosition.Name = "_comboBoxPosition";
            this._comboBoxPosition.SelectedIndex = -1;
            this._comboBoxPosition.Size = new System.Drawing.Size(296, 24);
            this._comboBoxPosition.TabIndex = 2;
            this._comboBoxPosition.SelectedChanged += new System.EventHandler(_comboBoxPosition_SelectedChanged);
            this._labelPlan.AutoSize = true;
            this._labelPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPlan.Location = new System.Drawing.Point(0, 0);
            this._labelPlan.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelPlan.Name = "_labelPlan";
            this._labelPlan.Size = new System.Drawing.Size(104, 20);
            this._labelPlan.TabIndex = 3;
            this._labelPlan.Text = "Plan:";
            this._labelPlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelRow.AutoSize = true;
            this._labelRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelRow.Location = new System.Drawing.Point(0, 24);
            this._labelRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelRow.Name = "_labelRow";
            this._labelRow.Size = new System.Drawing.Size(104, 20);
            this._labelRow.TabIndex = 4;
            this._labelRow.Text = "Zeile:";
            this._labelRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelPosition.AutoSize = true;
            this._labelPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPosition.Location = new System.Drawing.Point(0, 48);
            this._labelPosition.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelPosition.Name = "_labelPosition";
            this._labelPosition.Size = new System.Drawing.Size(104, 20);
            this._labelPosition.TabIndex = 5;
            this._labelPosition.Text = "Position:";
            this._labelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this._tableLayoutPanel);
            base.Name = "ControlNavigator";
            base.Size = new System.Drawing.Size(400, 72);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
