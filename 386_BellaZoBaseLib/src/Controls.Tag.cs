/*
 * Lets the user enter a tag as a name plus a value in one of three formats: text, date or amount.
 * The name comes from a combo box that SetKnownTags fills. Picking a known name chooses the format
 * and locks it, while an unknown name falls back to text and leaves the format free. The format
 * combo's index decides which of three value editors AdjustControlsValue shows, and every edit
 * raises OnChanged. Callers read TagName, TagValue and IsSufficient once the user is done.
 */
using C1.Win.C1List;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
   /// <summary>
   ///    Steuerelement für Merkmale.
   /// </summary>
   public class ControlTag : ControlStandard
   {
      /// <summary>
      /// Starts as an empty array, so name lookups before SetKnownTags find nothing instead of
      /// failing on null.
      /// </summary>
      private Tag[] _knownTags = new Tag[0];

      public ControlTag()
      {
         InitializeComponent();
         SetupComboBoxFormat();

         _comboBoxKnownTags.TextChanged += (a, b) => OnChanged();
         _comboBoxKnownTags.SelectedChanged += ComboBoxKnownTags_SelectedChanged;
         _comboBoxFormat.SelectedChanged += (a, b) => FormatChanged();

         // Blanks the numeric editor so it starts without a value. Until one is entered,
         // GetIsSufficient returns false for the numeric format.
         _numericUpDownValue.Text = string.Empty;
         _textBoxValue.TextChanged += (a, b) => OnChanged();
         _numericUpDownValue.ValueChanged += (a, b) => OnChanged();
         _controlDatePickerValue.Changed += (a, b) => OnChanged();
      }

      /// <summary>
      ///    Behandelt das geänderte Ereignis der bekannten Merkmale.
      /// </summary>
      private void ComboBoxKnownTags_SelectedChanged(object sender, EventArgs e)
      {
         // Takes the first tag with exactly this name. String == is ordinal, so the match is
         // case-sensitive.
         var tag = _knownTags.FirstOrDefault(t => t.Name == _comboBoxKnownTags.Text);

         if (tag != null)
         {
            // Tag ist vordefiniert.
            if (tag.HasValue)
            {
               // A tag that already has a value gets the format its value allows. Date is checked
               // before numeric, and text is the fallback.
               if (tag.IsDateFormatPossible())
                  SetDateFormat();
               else if (tag.IsNumericFormatPossible())
                  SetNumericFormat();
               else
                  SetTextFormat();
            }
            else
            {
               // A tag without a value uses its requested format, and any format other than Date
               // or Numeric becomes text.
               switch (tag.RequestedFormat)
               {
                  case TagFormat.Date:
                     SetDateFormat();
                     break;

                  case TagFormat.Numeric:
                     SetNumericFormat();
                     break;

                  default:
                     SetTextFormat();
                     break;
               }
            }
         }
         else
         {
            // An unknown name starts as text. Unlike the other branches, it leaves the format
            // combo enabled so the user can change it.
            SetTextFormat();
            _comboBoxFormat.Enabled = true;
         }

         OnChanged();
      }

      private void SetTextFormat()
      {
         // The indexes follow the order of items added in SetupComboBoxFormat: 0 is text, 1 is
         // date, 2 is amount. The IsFormat properties read the same indexes.
         _comboBoxFormat.SelectedIndex = 0;
         _comboBoxFormat.Enabled = false;
      }

      private void SetNumericFormat()
      {
         _comboBoxFormat.SelectedIndex = 2;
         _comboBoxFormat.Enabled = false;
      }

      private void SetDateFormat()
      {
         _comboBoxFormat.SelectedIndex = 1;
         _comboBoxFormat.Enabled = false;
      }

      /// <summary>
      ///    Gibt an, ob das Format Datum ist.
      /// </summary>
      private bool IsFormatDate => _comboBoxFormat.SelectedIndex == 1;

      /// <summary>
      ///    Gibt an, ob das Format numerisch ist.
      /// </summary>
      private bool IsFormatNumeric => _comboBoxFormat.SelectedIndex == 2;

      /// <summary>
      ///    Gibt an, ob das Format Text ist.
      /// </summary>
      private bool IsFormatText => _comboBoxFormat.SelectedIndex == 0;

      /// <summary>
      ///    Gibt an, ob die Eingabe ausreichend ist.
      /// </summary>
      /// <value><c>true</c>, wenn Eingabe ausreichend ist, andernfalls <c>false</c>.</value>
      public bool IsSufficient => GetIsSufficient();

      /// <summary>
      ///    Ruft den Namen ab.
      /// </summary>
      public string TagName => _comboBoxKnownTags.Text;

      /// <summary>
      ///    Ruft den Wert ab.
      /// </summary>
      public string TagValue => GetTagValue();

      /// <summary>
      ///    Legt die Liste der bekannten Merkmale fest.
      /// </summary>
      /// <param name="knownTags">Die bekannten Merkmale.</param>
      public void SetKnownTags(IEnumerable<Tag> knownTags)
      {
         Condition.ArgumentIsNotNull(knownTags, nameof(knownTags));

         // ToArray takes a snapshot, so later changes to the source sequence do not affect
         // lookups.
         _knownTags = knownTags.ToArray();

         // Several tags may share a name. The combo box lists each name of this call once, and
         // lookups use the first matching tag.
         var names = _knownTags.Select(t => t.Name).Distinct();

         foreach (var name in names)
            _comboBoxKnownTags.Add(name);
      }

      /// <summary>
      ///    Gibt an, ob Merkmal bekannt ist.
      /// </summary>
      /// <returns>
      ///    <c>true</c> wenn Name vordefiniert ist, andernfalls <c>false</c>.
      /// </returns>
      private bool IsKnownTag()
         => _knownTags.Any(t => t.Name == _comboBoxKnownTags.Text);

      /// <summary>
      ///    Passt die Anzeige der Werte an.
      /// </summary>
      private void AdjustControlsValue()
      {
         // With an index of 0, 1 or 2, exactly one editor is visible. At -1 all three are hidden
         // and the docking is left unchanged.
         _textBoxValue.Visible = IsFormatText;
         _controlDatePickerValue.Visible = IsFormatDate;
         _numericUpDownValue.Visible = IsFormatNumeric;

         // The visible editor fills _panelValue while the others are undocked, so hidden editors
         // claim no space.
         if (_textBoxValue.Visible)
         {
            _controlDatePickerValue.Dock = DockStyle.None;
            _numericUpDownValue.Dock = DockStyle.None;
            _textBoxValue.Dock = DockStyle.Fill;
         }
         else
         if (_controlDatePickerValue.Visible)
         {
            _textBoxValue.Dock = DockStyle.None;
            _numericUpDownValue.Dock = DockStyle.None;
            _controlDatePickerValue.Dock = DockStyle.Fill;
         }
         else
         if (_numericUpDownValue.Visible)
         {
            _textBoxValue.Dock = DockStyle.None;
            _controlDatePickerValue.Dock = DockStyle.None;
            _numericUpDownValue.Dock = DockStyle.Fill;
         }
      }

      /// <summary>
      ///    Behandelt das Ändern des Formats.
      /// </summary>
      private void FormatChanged()
      {
         AdjustControlsValue();
         OnChanged();
      }

      /// <summary>
      ///    Gibt an, ob die Eingabe ausreichend ist.
      /// </summary>
      /// <returns>
      ///    <c>true</c> wenn Eingabe ausreichend ist, andernfalls <c>false</c>.
      /// </returns>
      private bool GetIsSufficient()
      {
         // A name is required in every format.
         if (TagName.IsNullOrWhiteSpace())
            return false;

         if (IsFormatDate)
            return _controlDatePickerValue.Date.HasValue;

         // Checks the displayed text rather than Value, because NumericUpDown.Value is a decimal
         // and holds a number even when the box is blank.
         if (IsFormatNumeric)
            return !_numericUpDownValue.Text.IsNullOrWhiteSpace();

         // The text format accepts an empty value.
         return true;
      }

      private string GetTagValue()
      {
         // A missing date becomes DateTime.MinValue through GetValueOrDefault and is formatted as
         // a short date in the current culture. Numbers use decimal.ToString in the current
         // culture, without the thousands separators the editor displays.
         if (IsFormatDate)
            return _controlDatePickerValue.Date.GetValueOrDefault().ToShortDateString();
         else
         if (IsFormatNumeric)
            return _numericUpDownValue.Value.ToString();
         else
            return _textBoxValue.Text;
      }

      /// <summary>
      ///    Bereitet das Format vor.
      /// </summary>
      private void SetupComboBoxFormat()
      {
         // The order of these Add calls fixes the indexes that the IsFormat properties and the Set
         // format methods rely on.
         _comboBoxFormat.Add("Text");
         _comboBoxFormat.Add("Datum");
         _comboBoxFormat.Add("Betrag");
         _comboBoxFormat.SelectedIndex = 0;

         // This call is needed because the constructor attaches the SelectedChanged handler that
         // calls FormatChanged only after this method returns.
         AdjustControlsValue();
      }

      #region Windows Designer

      private IContainer components = null;

      private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
      private System.Windows.Forms.Label _labelName;
      private System.Windows.Forms.TextBox _textBoxValue;
      private System.Windows.Forms.Label _labelValue;
      private System.Windows.Forms.Label _labelFormat;
      private BellaZo.MelnoFen.Lib.ComboBoxMelnoFen _comboBoxFormat;
      private System.Windows.Forms.Panel _panelValue;
      private System.Windows.Forms.NumericUpDown _numericUpDownValue;
      private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerValue;
      private BellaZo.MelnoFen.Lib.ComboBoxMelnoFen _comboBoxKnownTags;

      /// <summary>
      ///    Verwendete Ressourcen bereinigen.
      /// </summary>
      /// <param name="disposing">
      ///    True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.
      /// </param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();

         base.Dispose(disposing);
      }

      /// <summary>
      ///    Erforderliche Methode für die Designerunterstützung.
      ///    Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         components = new Container();
         this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this._comboBoxKnownTags = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
         this._labelFormat = new System.Windows.Forms.Label();
         this._labelValue = new System.Windows.Forms.Label();
         this._labelName = new System.Windows.Forms.Label();
         this._comboBoxFormat = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
         this._panelValue = new System.Windows.Forms.Panel();
         this._numericUpDownValue = new System.Windows.Forms.NumericUpDown();
         this._textBoxValue = new System.Windows.Forms.TextBox();
         this._controlDatePickerValue = new BellaZo.MelnoFen.Lib.ControlDatePicker();
         this._tableLayoutPanel.SuspendLayout();
         this._panelValue.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._numericUpDownValue)).BeginInit();
         this.SuspendLayout();
         // 
         // _tableLayoutPanel
         // 
         this._tableLayoutPanel.ColumnCount = 2;
         this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
         this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel.Controls.Add(this._comboBoxKnownTags, 1, 0);
         this._tableLayoutPanel.Controls.Add(this._labelFormat, 0, 1);
         this._tableLayoutPanel.Controls.Add(this._labelValue, 0, 2);
         this._tableLayoutPanel.Controls.Add(this._labelName, 0, 0);
         this._tableLayoutPanel.Controls.Add(this._comboBoxFormat, 1, 1);
         this._tableLayoutPanel.Controls.Add(this._panelValue, 1, 2);
         this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
         this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
         this._tableLayoutPanel.Name = "_tableLayoutPanel";
         this._tableLayoutPanel.RowCount = 4;
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel.Size = new System.Drawing.Size(373, 159);
         this._tableLayoutPanel.TabIndex = 0;
         // 
         // _comboBoxKnownTags
         // 
         this._comboBoxKnownTags.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.LeftEdge};
         this._comboBoxKnownTags.Captions = new string[] {
        "Merkmale"};
         this._comboBoxKnownTags.DisplayLimit = 0;
         this._comboBoxKnownTags.Dock = System.Windows.Forms.DockStyle.Fill;
         this._comboBoxKnownTags.Location = new System.Drawing.Point(81, 3);
         this._comboBoxKnownTags.Name = "_comboBoxKnownTags";
         this._comboBoxKnownTags.SelectedIndex = -1;
         this._comboBoxKnownTags.Size = new System.Drawing.Size(289, 18);
         this._comboBoxKnownTags.TabIndex = 1;
         this._comboBoxKnownTags.Widths = new int[] {
        100};
         // 
         // _labelFormat
         // 
         this._labelFormat.Dock = System.Windows.Forms.DockStyle.Fill;
         this._labelFormat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this._labelFormat.Location = new System.Drawing.Point(0, 24);
         this._labelFormat.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
         this._labelFormat.Name = "_labelFormat";
         this._labelFormat.Size = new System.Drawing.Size(78, 21);
         this._labelFormat.TabIndex = 2;
         this._labelFormat.Text = "Format:";
         this._labelFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _labelValue
         // 
         this._labelValue.Dock = System.Windows.Forms.DockStyle.Fill;
         this._labelValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this._labelValue.Location = new System.Drawing.Point(0, 48);
         this._labelValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
         this._labelValue.Name = "_labelValue";
         this._labelValue.Size = new System.Drawing.Size(78, 21);
         this._labelValue.TabIndex = 4;
         this._labelValue.Text = "Wert:";
         this._labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _labelName
         // 
         this._labelName.Dock = System.Windows.Forms.DockStyle.Fill;
         this._labelName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this._labelName.Location = new System.Drawing.Point(0, 0);
         this._labelName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
         this._labelName.Name = "_labelName";
         this._labelName.Size = new System.Drawing.Size(78, 21);
         this._labelName.TabIndex = 0;
         this._labelName.Text = "Name:";
         this._labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _comboBoxFormat
         // 
         this._comboBoxFormat.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.LeftEdge};
         this._comboBoxFormat.Captions = new string[] {
        "Formate"};
         this._comboBoxFormat.DisplayLimit = 0;
         this._comboBoxFormat.Dock = System.Windows.Forms.DockStyle.Fill;
         this._comboBoxFormat.Location = new System.Drawing.Point(81, 27);
         this._comboBoxFormat.Name = "_comboBoxFormat";
         this._comboBoxFormat.SelectedIndex = -1;
         this._comboBoxFormat.Size = new System.Drawing.Size(289, 18);
         this._comboBoxFormat.TabIndex = 4;
         this._comboBoxFormat.Widths = new int[] {
        100};
         // 
         // _panelValue
         // 
         this._panelValue.Controls.Add(this._numericUpDownValue);
         this._panelValue.Controls.Add(this._textBoxValue);
         this._panelValue.Controls.Add(this._controlDatePickerValue);
         this._panelValue.Dock = System.Windows.Forms.DockStyle.Fill;
         this._panelValue.Location = new System.Drawing.Point(81, 51);
         this._panelValue.Name = "_panelValue";
         this._panelValue.Size = new System.Drawing.Size(289, 18);
         this._panelValue.TabIndex = 6;
         // 
         // _numericUpDownValue
         // 
         this._numericUpDownValue.DecimalPlaces = 2;
         this._numericUpDownValue.Location = new System.Drawing.Point(87, 0);
         this._numericUpDownValue.Maximum = new decimal(new int[] {
        1215752191,
        23,
        0,
        131072});
         this._numericUpDownValue.Minimum = new decimal(new int[] {
        1215752191,
        23,
        0,
        -2147352576});
         this._numericUpDownValue.Name = "_numericUpDownValue";
         this._numericUpDownValue.Size = new System.Drawing.Size(72, 20);
         this._numericUpDownValue.TabIndex = 7;
         this._numericUpDownValue.ThousandsSeparator = true;
         // 
         // _textBoxValue
         // 
         this._textBoxValue.BackColor = System.Drawing.SystemColors.Window;
         this._textBoxValue.Dock = System.Windows.Forms.DockStyle.Left;
         this._textBoxValue.Location = new System.Drawing.Point(0, 0);
         this._textBoxValue.MaxLength = 100;
         this._textBoxValue.Name = "_textBoxValue";
         this._textBoxValue.Size = new System.Drawing.Size(81, 20);
         this._textBoxValue.TabIndex = 5;
         // 
         // _controlDatePickerValue
         // 
         this._controlDatePickerValue.Location = new System.Drawing.Point(181, 0);
         this._controlDatePickerValue.Name = "_controlDatePickerValue";
         this._controlDatePickerValue.Size = new System.Drawing.Size(87, 20);
         this._controlDatePickerValue.TabIndex = 6;
         this._controlDatePickerValue.TextNotAssigned = "-- fehlt --";
         // 
         // ControlTag
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this._tableLayoutPanel);
         this.LabelWidth = 78;
         this.Margin = new System.Windows.Forms.Padding(2);
         this.Name = "ControlTag";
         this.Size = new System.Drawing.Size(373, 159);
         this._tableLayoutPanel.ResumeLayout(false);
         this._panelValue.ResumeLayout(false);
         this._panelValue.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this._numericUpDownValue)).EndInit();
         this.ResumeLayout(false);
      }

      #endregion
   }
}
