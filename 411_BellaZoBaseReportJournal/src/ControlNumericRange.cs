/*
 * A WinForms control edits an integer range with two numeric fields and four jump buttons, and
 * keeps all of its state in a ViewModelNumericRange. The field values, their limits and each
 * button's Enabled state are data-bound to that view model through one BindingSource. Clicks only
 * call the view model's jump methods. Changes to Begin or End come back as PropertyChanged and are
 * passed on as OnChanged.
 */
namespace BellaZo.Base.ReportJournal
{
    using BellaZo.MelnoFen.Lib;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq.Expressions;
    using System.Windows.Forms;

    /// <summary>
    /// Элемент с двумя связанными полями ввода целого числа
    /// представляющими границы числового диапазона.
    /// Одно поле содержит минимальное значение и используется для задания начала
    /// диапазона. Другое поле содержит максимальное значение и используется
    /// для задания конца диапазона
    /// </summary>
    public class ControlNumericRange : ControlStandard
    {
        private IContainer components;
        private NumericUpDown _numericUpDownBegin;
        private NumericUpDown _numericUpDownEnd;
        private Button _buttonJumpToMax;
        private Button _buttonJumpToMin;
        private Button _buttonJumpRight;
        private Button _buttonJumpLeft;
        private BindingSource _bindingSource;

        #region Модель
        private readonly ViewModelNumericRange _vm = new ViewModelNumericRange();
        public ViewModelNumericRange ViewModel => _vm;
        #endregion // Модель

        public ControlNumericRange()
        {
            InitializeComponent();

            _vm.PropertyChanged += _vm_PropertyChanged;
            // Replaces the type placeholder set in InitializeComponent with the live instance, so
            // the bindings read and write _vm. This must run after InitializeComponent has created
            // _bindingSource.
            _bindingSource.DataSource = _vm;
        }

        // Передвинуть диапазон на один шаг к начальному значению
        private void _buttonJumpLeft_Click(object sender, EventArgs e)
        {
            _vm.JumpLeft();
        }

        // Передвинуть диапазон на один шаг к конечному значению
        private void _buttonJumpRight_Click(object sender, EventArgs e)
        {
            _vm.JumpRight();
        }

        // Передвинуть диапазон к конечному значению
        private void _buttonJumpToMax_Click(object sender, EventArgs e)
        {
            _vm.JumpMax();
        }

        // Передвинуть диапазон к начальному значению
        private void _buttonJumpToMin_Click(object sender, EventArgs e)
        {
            _vm.JumpMin();
        }

        /// <summary>
        /// Only Begin and End are passed on. Changes to Max or the Enabled flags do not raise
        /// OnChanged.
        /// </summary>
        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case ("Begin"):
                case ("End"):
                    OnChanged();
                    break;
            }
        }

        /// <summary>
        /// components owns _bindingSource, so disposing it also releases the bindings.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The end field's Minimum is bound to Begin, so the end cannot be set below the start.
        /// Both fields take their Maximum from Max.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _numericUpDownBegin = new NumericUpDown();
            _bindingSource = new BindingSource(components);
            _numericUpDownEnd = new NumericUpDown();
            _buttonJumpToMax = new Button();
            _buttonJumpToMin = new Button();
            _buttonJumpRight = new Button();
            _buttonJumpLeft = new Button();

            ((ISupportInitialize)(_numericUpDownBegin)).BeginInit();
            ((ISupportInitialize)(_bindingSource)).BeginInit();
            ((ISupportInitialize)(_numericUpDownEnd)).BeginInit();
            SuspendLayout();

            // _numericUpDownBegin
            _numericUpDownBegin.DataBindings.Add(new Binding("Value", _bindingSource, "Begin", true, DataSourceUpdateMode.OnPropertyChanged));
            _numericUpDownBegin.DataBindings.Add(new Binding("Maximum", _bindingSource, "Max", true, DataSourceUpdateMode.OnPropertyChanged));
            _numericUpDownBegin.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            _numericUpDownBegin.Location = new Point(0, 0);
            _numericUpDownBegin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            _numericUpDownBegin.Name = "_numericUpDownBegin";
            _numericUpDownBegin.Size = new Size(96, 20);
            _numericUpDownBegin.TabIndex = 0;
            _numericUpDownBegin.Value = new decimal(new int[] { 1, 0, 0, 0 });

            // _bindingSource
            _bindingSource.DataSource = typeof(ViewModelNumericRange);

            // _numericUpDownEnd
            _numericUpDownEnd.DataBindings.Add(new Binding("Value", _bindingSource, "End", true, DataSourceUpdateMode.OnPropertyChanged));
            _numericUpDownEnd.DataBindings.Add(new Binding("Maximum", _bindingSource, "Max", true, DataSourceUpdateMode.OnPropertyChanged));
            _numericUpDownEnd.DataBindings.Add(new Binding("Minimum", _bindingSource, "Begin", true, DataSourceUpdateMode.OnPropertyChanged));
            _numericUpDownEnd.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            _numericUpDownEnd.Location = new Point(104, 0);
            _numericUpDownEnd.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            _numericUpDownEnd.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            _numericUpDownEnd.Name = "_numericUpDownEnd";
            _numericUpDownEnd.Size = new Size(96, 20);
            _numericUpDownEnd.TabIndex = 1;
            _numericUpDownEnd.Value = new decimal(new int[] { 100, 0, 0, 0 });

            // _buttonJumpToMax
            _buttonJumpToMax.DataBindings.Add(new Binding("Enabled", _bindingSource, "EnabledJumpMax", true, DataSourceUpdateMode.OnPropertyChanged));
            _buttonJumpToMax.Location = new Point(376, 0);
            _buttonJumpToMax.Margin = new Padding(0);
            _buttonJumpToMax.Name = "_buttonJumpToMax";
            _buttonJumpToMax.Size = new Size(48, 21);
            _buttonJumpToMax.TabIndex = 5;
            _buttonJumpToMax.Text = ">>";
            _buttonJumpToMax.UseVisualStyleBackColor = true;
            _buttonJumpToMax.UseCompatibleTextRendering = true;
            _buttonJumpToMax.Click += _buttonJumpToMax_Click;

            // _buttonJumpToMin
            _buttonJumpToMin.DataBindings.Add(new Binding("Enabled", _bindingSource, "EnabledJumpMin", true, DataSourceUpdateMode.OnPropertyChanged));
            _buttonJumpToMin.Location = new Point(208, 0);
            _buttonJumpToMin.Margin = new Padding(0);
            _buttonJumpToMin.Name = "_buttonJumpToMin";
            _buttonJumpToMin.Size = new Size(48, 21);
            _buttonJumpToMin.TabIndex = 2;
            _buttonJumpToMin.Text = "<<";
            _buttonJumpToMin.UseVisualStyleBackColor = true;
            _buttonJumpToMin.UseCompatibleTextRendering = true;
            _buttonJumpToMin.Click += _buttonJumpToMin_Click;

            // _buttonJumpRight
            _buttonJumpRight.DataBindings.Add(new Binding("Enabled", _bindingSource, "EnabledJumpRight", true, DataSourceUpdateMode.OnPropertyChanged));
            _buttonJumpRight.Location = new Point(320, 0);
            _buttonJumpRight.Margin = new Padding(0);
            _buttonJumpRight.Name = "_buttonJumpRight";
            _buttonJumpRight.Size = new Size(48, 21);
            _buttonJumpRight.TabIndex = 4;
            _buttonJumpRight.Text = ">";
            _buttonJumpRight.UseVisualStyleBackColor = true;
            _buttonJumpRight.UseCompatibleTextRendering = true;
            _buttonJumpRight.Click += _buttonJumpRight_Click;

            // _buttonJumpLeft
            _buttonJumpLeft.DataBindings.Add(new Binding("Enabled", _bindingSource, "EnabledJumpLeft", true, DataSourceUpdateMode.OnPropertyChanged));
            _buttonJumpLeft.Location = new Point(264, 0);
            _buttonJumpLeft.Margin = new Padding(0);
            _buttonJumpLeft.Name = "_buttonJumpLeft";
            _buttonJumpLeft.Size = new Size(48, 21);
            _buttonJumpLeft.TabIndex = 3;
            _buttonJumpLeft.Text = "<";
            _buttonJumpLeft.UseVisualStyleBackColor = true;
            _buttonJumpLeft.UseCompatibleTextRendering = true;
            _buttonJumpLeft.Click += _buttonJumpLeft_Click;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_buttonJumpLeft);
            Controls.Add(_buttonJumpRight);
            Controls.Add(_buttonJumpToMin);
            Controls.Add(_buttonJumpToMax);
            Controls.Add(_numericUpDownBegin);
            Controls.Add(_numericUpDownEnd);
            Name = "ControlNumericRange";
            Size = new Size(424, 20);
            ((ISupportInitialize)(_numericUpDownBegin)).EndInit();
            ((ISupportInitialize)(_bindingSource)).EndInit();
            ((ISupportInitialize)(_numericUpDownEnd)).EndInit();
            ResumeLayout(false);
        }
    }
}
