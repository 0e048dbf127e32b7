/*
 * A WinForms user control for picking one of three mapping directions (undirected, to BellaZo, to
 * external) through radio buttons laid out in one table row. The MappingDirection property is not
 * stored: it is read back from whichever button is checked and written by checking a button. The
 * three buttons share one container, so checking one unchecks the others, and all three feed one
 * CheckedChanged handler that raises a MappingDirection change notification. Three boolean
 * properties enable or disable single directions and raise their own notifications when they
 * change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Lib
{
    public class ControlMappingDirection : global::BellaZo.MelnoFen.Lib.ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _panelContent;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.RadioButton _radioButtonToExternal;
        private System.Windows.Forms.RadioButton _radioButtonToBellaZo;
        private System.Windows.Forms.Label _labelDirection;
        private System.Windows.Forms.RadioButton _radioButtonUndirected;

        public ControlMappingDirection()
            : base()
        {
            // InitializeComponent has to run before the subscriptions below, because the radio
            // button fields are null until it creates them.
            InitializeComponent();

            _radioButtonUndirected.CheckedChanged += RadioButton_CheckedChanged;
            _radioButtonToBellaZo.CheckedChanged += RadioButton_CheckedChanged;
            _radioButtonToExternal.CheckedChanged += RadioButton_CheckedChanged;
        }

        public MappingDirection MappingDirection
        {
            get
            {
                return GetMappingDirection();
            }
            set
            {
                // An unchanged value skips Set, so no CheckedChanged fires and no MappingDirection
                // notification is raised.
                if (MappingDirection != value)
                {
                    Set(value);
                }
            }
        }

        [Description("Legt fest, ob die Zuodnungsrichtung Ungerichtet eingestellt werden kann")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool DirectionUndirectedEnabled
        {
            get
            {
                return _radioButtonUndirected.Enabled;
            }
            set
            {
                if (_radioButtonUndirected.Enabled != value)
                {
                    _radioButtonUndirected.Enabled = value;

                    OnPropertyChanged("DirectionUndirectedEnabled");
                }
            }
        }

        [Description("Legt fest, ob die Zuodnungsrichtung Nach BellaZo eingestellt werden kann")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool DirectionToBellaZoEnabled
        {
            get
            {
                return _radioButtonToBellaZo.Enabled;
            }
            set
            {
                if (_radioButtonToBellaZo.Enabled != value)
                {
                    _radioButtonToBellaZo.Enabled = value;

                    OnPropertyChanged("DirectionToBellaZoEnabled");
                }
            }
        }

        [Description("Legt fest, ob die Zuodnungsrichtung Nach Extern eingestellt werden kann")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool DirectionToExtern
        {
            get
            {
                return _radioButtonToExternal.Enabled;
            }
            set
            {
                if (_radioButtonToExternal.Enabled != value)
                {
                    _radioButtonToExternal.Enabled = value;

                    OnPropertyChanged("DirectionToExternalEnabled");
                }
            }
        }

        private void RadioButton_CheckedChanged(
            object sender,
            EventArgs e)
        {
            // The cast is sound because only the three radio buttons subscribe to this handler.
            var rb = (RadioButton)sender;

            // Moving the selection fires CheckedChanged twice, once for the old button (now
            // unchecked) and once for the new one; reacting only to the checked button gives one
            // notification per switch.
            if (rb.Checked)
            {
                OnPropertyChanged("MappingDirection");
            }
        }

        /// <summary>
        /// Undirected is the fallback when neither of the other two buttons is checked, so the
        /// getter always returns one of the three values.
        /// </summary>
        private MappingDirection GetMappingDirection()
        {
            if (_radioButtonToBellaZo.Checked)
            {
                return MappingDirection.ToBellaZo;
            }
            else if (_radioButtonToExternal.Checked)
            {
                return MappingDirection.ToExternal;
            }
            else
            {
                return MappingDirection.Undirected;
            }
        }

        /// <summary>
        /// Any value other than ToBellaZo or ToExternal selects Undirected; checking a button makes
        /// the group uncheck the others, and the CheckedChanged handler then raises the
        /// notification.
        /// </summary>
        private void Set(
            MappingDirection mappingDirection)
        {
            if (mappingDirection == MappingDirection.ToBellaZo)
            {
                _radioButtonToBellaZo.Checked = true;
            }
            else if (mappingDirection == MappingDirection.ToExternal)
            {
                _radioButtonToExternal.Checked = true;
            }
            else
            {
                _radioButtonUndirected.Checked = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Five-column table with the label in column 0 and undirected, to BellaZo and to external
        /// in columns 1 to 3, each 104 px wide; undirected starts checked, so a new control reports
        /// Undirected.
        /// </summary>
        private void InitializeComponent()
        {
            this._panelContent = new System.Windows.Forms.Panel();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._radioButtonToExternal = new System.Windows.Forms.RadioButton();
            this._radioButtonToBellaZo = new System.Windows.Forms.RadioButton();
            this._labelDirection = new System.Windows.Forms.Label();
            this._radioButtonUndirected = new System.Windows.Forms.RadioButton();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _panelContent
            //
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelContent.Location = new System.Drawing.Point(0, 0);
            this._panelContent.Name = "_panelContent";
            this._panelContent.Size = new System.Drawing.Size(419, 27);
            this._panelContent.TabIndex = 0;
            //
            // _tableLayoutPanel
            //
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._radioButtonToExternal, 3, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonToBellaZo, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._labelDirection, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonUndirected, 1, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(419, 27);
            this._tableLayoutPanel.TabIndex = 0;
            //
            // _radioButtonToExternal
            //
            this._radioButtonToExternal.AutoSize = true;
            this._radioButtonToExternal.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonToExternal.Location = new System.Drawing.Point(312, 0);
            this._radioButtonToExternal.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonToExternal.Name = "_radioButtonToExternal";
            this._radioButtonToExternal.Size = new System.Drawing.Size(104, 24);
            this._radioButtonToExternal.TabIndex = 3;
            this._radioButtonToExternal.TabStop = true;
            this._radioButtonToExternal.Text = "nach Extern";
            this._radioButtonToExternal.UseVisualStyleBackColor = true;
            //
            // _radioButtonToBellaZo
            //
            this._radioButtonToBellaZo.AutoSize = true;
            this._radioButtonToBellaZo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonToBellaZo.Location = new System.Drawing.Point(208, 0);
            this._radioButtonToBellaZo.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonToBellaZo.Name = "_radioButtonToBellaZo";
            this._radioButtonToBellaZo.Size = new System.Drawing.Size(104, 24);
            this._radioButtonToBellaZo.TabIndex = 2;
            this._radioButtonToBellaZo.TabStop = true;
            this._radioButtonToBellaZo.Text = "nach BellaZo";
            this._radioButtonToBellaZo.UseVisualStyleBackColor = true;
            //
            // _labelDirection
            //
            this._labelDirection.AutoSize = true;
            this._labelDirection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDirection.Location = new System.Drawing.Point(0, 0);
            this._labelDirection.Margin = new System.Windows.Forms.Padding(0);
            this._labelDirection.Name = "_labelDirection";
            this._labelDirection.Size = new System.Drawing.Size(104, 24);
            this._labelDirection.TabIndex = 0;
            this._labelDirection.Text = "Richtung:";
            this._labelDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _radioButtonUndirected
            //
            this._radioButtonUndirected.AutoSize = true;
            this._radioButtonUndirected.Checked = true;
            this._radioButtonUndirected.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonUndirected.Location = new System.Drawing.Point(104, 0);
            this._radioButtonUndirected.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonUndirected.Name = "_radioButtonUndirected";
            this._radioButtonUndirected.Size = new System.Drawing.Size(104, 24);
            this._radioButtonUndirected.TabIndex = 1;
            this._radioButtonUndirected.TabStop = true;
            this._radioButtonUndirected.Text = "Ungerichtet";
            this._radioButtonUndirected.UseVisualStyleBackColor = true;
            //
            // ControlMappingDirection
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelContent);
            this.Name = "ControlMappingDirection";
            this.Size = new System.Drawing.Size(419, 27);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
