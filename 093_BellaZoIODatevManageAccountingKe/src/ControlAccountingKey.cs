/*
 * A WinForms editor control that shows one accounting key against a mandatory client. Set
 * validates its arguments, stores the key and client, fills the zero-percent contra-account combo
 * from the client's accounts, then copies the key's fields into the input controls. A null key is
 * accepted and leaves every field empty or zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ManageAccountingKeys
{
  public class ControlAccountingKey : ControlStandard
  {
    public ControlAccountingKey()
    {
      InitializeComponent();
    }

    public void Clear()
    {
      _comboBoxAccountContraPercentage0.Clear();
    }

    public void Set
    (
      IAccountingKey accountingKey,
      IAccountingKey[] candidatesSubKeys,
      IMandatoryClient mandatoryClient
    )
    {
      Condition.ArgumentIsNotNull( mandatoryClient, "mandatoryClient" );
      // The lambdas compare the client with the MandatoryClient reached through the key's
      // AccountContraSplitSplitZero, and the second lambda tests whether that reference is set.
      Condition.ArgumentIsIf
      (
        mandatoryClient,
        accountingKey,
        client => (client == accountingKey?.AccountContraSplitSplitZero?.MandatoryClient),
        key => (key?.AccountContraSplitSplitZero != null),
        "mandatoryClient",
        ""
      );

      Condition.ArgumentIsNotNull( candidatesSubKeys, "candidatesSubKeys" );
      // Each candidate must have no sub keys and a null AccountContraSplitSplitZero.
      Condition.ArgumentsAre
      (
        candidatesSubKeys,
        candidate => (candidate.HasNotSubKeys && candidate.AccountContraSplitSplitZero.IsNull()),
        "candidatesSubKeys",
        ""
      );

      // Both fields must be assigned before the calls below, which read _mandatoryClient and
      // _currentKey.
      _currentKey = accountingKey;
      _mandatoryClient = mandatoryClient;

      InitControlAccountContraPercentage0();
      InitControlsSubKeys( candidatesSubKeys );

      // With a null key the fields are reset to empty, for a new key.
      Init();
    }

    void InitControlAccountContraPercentage0()
    {
      // Only split accounts with PercentBook 0 are offered; an account with PercentBook 19 is left
      // out.
      _comboBoxAccountContraPercentage0.Add
      (
        _mandatoryClient.GetAvailableMainAccounts()
          .Where( a => (a.Split && (a.PercentBook == 0)) )
      );
    }

    void InitControlsSubKeys( IAccountingKey[] candidatesSubKeys )
    {
    }

    void Init()
    {
      _textBoxAccountingKey.Text = _currentKey?.Key ?? String.Empty;
      _textBoxDescription.Text = _currentKey?.Description ?? String.Empty;
      // NumericUpDown throws ArgumentOutOfRangeException when Value lies outside Minimum and
      // Maximum; the designer leaves these at the defaults of 0 and 100.
      _numericUpDownPercentage.Value = _currentKey?.Percentage ?? 0.00m;
      // A null date leaves the picker showing its TextNotAssigned text.
      _controlDatePickerBegin.Date = _currentKey?.Begin;
      _controlDatePickerEnd.Date = _currentKey?.End;
      _textBoxAccountingKeyGeneralReversal.Text = _currentKey?.KeyGeneralReversal ?? String.Empty;
    }

    bool IsEditMode => (_currentKey != null);

    public bool IsModified()
    {
      return false;
    }

    protected override void Dispose( bool disposing )
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose( disposing );
    }

    /// <summary>
    /// Builds a grid of 4 columns and 12 rows, each row 24 pixels high except the last, which is
    /// auto-sized. Labels sit in column 0 and inputs in column 1. Both key text boxes accept at
    /// most 4 characters.
    /// </summary>
    void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
      this._labelSubKeyCredit = new System.Windows.Forms.Label();
      this._labelSubKeyDebit = new System.Windows.Forms.Label();
      this._textBoxAccountingKeyGeneralReversal = new System.Windows.Forms.TextBox();
      this._comboBoxTechNetGross = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
      this._controlDatePickerEnd = new BellaZo.MelnoFen.Lib.ControlDatePicker();
      this._textBoxDescription = new System.Windows.Forms.TextBox();
      this._labelAccountContra0Percentage = new System.Windows.Forms.Label();
      this._labelKeyGeneralReversal = new System.Windows.Forms.Label();
      this._labelNetGrossAmount = new System.Windows.Forms.Label();
      this._labelAccountingDate = new System.Windows.Forms.Label();
      this._labelDocumentDateEnd = new System.Windows.Forms.Label();
      this._labelDocumentDateBegin = new System.Windows.Forms.Label();
      this._labelPercentage = new System.Windows.Forms.Label();
      this._labelDescription = new System.Windows.Forms.Label();
      this._labelKey = new System.Windows.Forms.Label();
      this._textBoxAccountingKey = new System.Windows.Forms.TextBox();
      this._numericUpDownPercentage = new System.Windows.Forms.NumericUpDown();
      this._controlDatePickerBegin = new BellaZo.MelnoFen.Lib.ControlDatePicker();
      this._comboBoxReleationAccountingDocumentDaste = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
      this._comboBoxAccountContraPercentage0 = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._tableLayoutPanelContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPercentage)).BeginInit();
      this.SuspendLayout();
      // 
      // _tableLayoutPanelContent
      // 
      this._tableLayoutPanelContent.ColumnCount = 4;
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 132F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 416F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.Controls.Add(this._labelSubKeyCredit, 0, 10);
      this._tableLayoutPanelContent.Controls.Add(this._labelSubKeyDebit, 0, 9);
      this._tableLayoutPanelContent.Controls.Add(this._textBoxAccountingKeyGeneralReversal, 1, 7);
      this._tableLayoutPanelContent.Controls.Add(this._comboBoxTechNetGross, 1, 6);
      this._tableLayoutPanelContent.Controls.Add(this._controlDatePickerEnd, 1, 4);
      this._tableLayoutPanelContent.Controls.Add(this._textBoxDescription, 1, 1);
      this._tableLayoutPanelContent.Controls.Add(this._labelAccountContra0Percentage, 0, 8);
      this._tableLayoutPanelContent.Controls.Add(this._labelKeyGeneralReversal, 0, 7);
      this._tableLayoutPanelContent.Controls.Add(this._labelNetGrossAmount, 0, 6);
      this._tableLayoutPanelContent.Controls.Add(this._labelAccountingDate, 0, 5);
      this._tableLayoutPanelContent.Controls.Add(this._labelDocumentDateEnd, 0, 4);
      this._tableLayoutPanelContent.Controls.Add(this._labelDocumentDateBegin, 0, 3);
      this._tableLayoutPanelContent.Controls.Add(this._labelPercentage, 0, 2);
      this._tableLayoutPanelContent.Controls.Add(this._labelDescription, 0, 1);
      this._tableLayoutPanelContent.Controls.Add(this._labelKey, 0, 0);
      this._tableLayoutPanelContent.Controls.Add(this._textBoxAccountingKey, 1, 0);
      this._tableLayoutPanelContent.Controls.Add(this._numericUpDownPercentage, 1, 2);
      this._tableLayoutPanelContent.Controls.Add(this._controlDatePickerBegin, 1, 3);
      this._tableLayoutPanelContent.Controls.Add(this._comboBoxReleationAccountingDocumentDaste, 1, 5);
      this._tableLayoutPanelContent.Controls.Add(this._comboBoxAccountContraPercentage0, 1, 8);
      this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
      this._tableLayoutPanelContent.RowCount = 12;
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanelContent.Size = new System.Drawing.Size(968, 433);
      this._tableLayoutPanelContent.TabIndex = 0;
      // 
      // _labelSubKeyCredit
      // 
      this._labelSubKeyCredit.AutoSize = true;
      this._labelSubKeyCredit.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelSubKeyCredit.Location = new System.Drawing.Point(0, 240);
      this._labelSubKeyCredit.Margin = new System.Windows.Forms.Padding(0);
      this._labelSubKeyCredit.Name = "_labelSubKeyCredit";
      this._labelSubKeyCredit.Size = new System.Drawing.Size(132, 24);
      this._labelSubKeyCredit.TabIndex = 19;
      this._labelSubKeyCredit.Text = "Unterschlüssel Haben:";
      this._labelSubKeyCredit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelSubKeyDebit
      // 
      this._labelSubKeyDebit.AutoSize = true;
      this._labelSubKeyDebit.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelSubKeyDebit.Location = new System.Drawing.Point(0, 216);
      this._labelSubKeyDebit.Margin = new System.Windows.Forms.Padding(0);
      this._labelSubKeyDebit.Name = "_labelSubKeyDebit";
      this._labelSubKeyDebit.Size = new System.Drawing.Size(132, 24);
      this._labelSubKeyDebit.TabIndex = 18;
      this._labelSubKeyDebit.Text = "Unterschlüssel Soll:";
      this._labelSubKeyDebit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _textBoxAccountingKeyGeneralReversal
      // 
      this._textBoxAccountingKeyGeneralReversal.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBoxAccountingKeyGeneralReversal.Location = new System.Drawing.Point(135, 171);
      this._textBoxAccountingKeyGeneralReversal.MaxLength = 4;
      this._textBoxAccountingKeyGeneralReversal.Name = "_textBoxAccountingKeyGeneralReversal";
      this._textBoxAccountingKeyGeneralReversal.Size = new System.Drawing.Size(98, 20);
      this._textBoxAccountingKeyGeneralReversal.TabIndex = 16;
      // 
      // _comboBoxTechNetGross
      // 
      this._comboBoxTechNetGross.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Left};
      this._comboBoxTechNetGross.Captions = new string[] {
        ""};
      this._comboBoxTechNetGross.DisplayLimit = 0;
      this._comboBoxTechNetGross.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxTechNetGross.Location = new System.Drawing.Point(135, 147);
      this._comboBoxTechNetGross.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this._comboBoxTechNetGross.Name = "_comboBoxTechNetGross";
      this._comboBoxTechNetGross.SelectedIndex = -1;
      this._comboBoxTechNetGross.Size = new System.Drawing.Size(98, 21);
      this._comboBoxTechNetGross.TabIndex = 15;
      this._comboBoxTechNetGross.Widths = ((new int[] {
            100}));
      // 
      // _controlDatePickerEnd
      // 
      this._controlDatePickerEnd.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlDatePickerEnd.Location = new System.Drawing.Point(135, 99);
      this._controlDatePickerEnd.Name = "_controlDatePickerEnd";
      this._controlDatePickerEnd.Size = new System.Drawing.Size(98, 18);
      this._controlDatePickerEnd.TabIndex = 13;
      this._controlDatePickerEnd.TextNotAssigned = "-- fehlt --";
      // 
      // _textBoxDescription
      // 
      this._tableLayoutPanelContent.SetColumnSpan(this._textBoxDescription, 2);
      this._textBoxDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBoxDescription.Location = new System.Drawing.Point(135, 27);
      this._textBoxDescription.MaxLength = 200;
      this._textBoxDescription.Name = "_textBoxDescription";
      this._textBoxDescription.Size = new System.Drawing.Size(514, 20);
      this._textBoxDescription.TabIndex = 10;
      // 
      // _labelAccountContra0Percentage
      // 
      this._labelAccountContra0Percentage.AutoSize = true;
      this._labelAccountContra0Percentage.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountContra0Percentage.Location = new System.Drawing.Point(0, 192);
      this._labelAccountContra0Percentage.Margin = new System.Windows.Forms.Padding(0);
      this._labelAccountContra0Percentage.Name = "_labelAccountContra0Percentage";
      this._labelAccountContra0Percentage.Size = new System.Drawing.Size(132, 24);
      this._labelAccountContra0Percentage.TabIndex = 8;
      this._labelAccountContra0Percentage.Text = "Gegenkonto 0 %:";
      this._labelAccountContra0Percentage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelKeyGeneralReversal
      // 
      this._labelKeyGeneralReversal.AutoSize = true;
      this._labelKeyGeneralReversal.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelKeyGeneralReversal.Location = new System.Drawing.Point(0, 168);
      this._labelKeyGeneralReversal.Margin = new System.Windows.Forms.Padding(0);
      this._labelKeyGeneralReversal.Name = "_labelKeyGeneralReversal";
      this._labelKeyGeneralReversal.Size = new System.Drawing.Size(132, 24);
      this._labelKeyGeneralReversal.TabIndex = 7;
      this._labelKeyGeneralReversal.Text = "Schlüssel Generalumkehr:";
      this._labelKeyGeneralReversal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelNetGrossAmount
      // 
      this._labelNetGrossAmount.AutoSize = true;
      this._labelNetGrossAmount.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelNetGrossAmount.Location = new System.Drawing.Point(0, 144);
      this._labelNetGrossAmount.Margin = new System.Windows.Forms.Padding(0);
      this._labelNetGrossAmount.Name = "_labelNetGrossAmount";
      this._labelNetGrossAmount.Size = new System.Drawing.Size(132, 24);
      this._labelNetGrossAmount.TabIndex = 6;
      this._labelNetGrossAmount.Text = "Umsatz:";
      this._labelNetGrossAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelAccountingDate
      // 
      this._labelAccountingDate.AutoSize = true;
      this._labelAccountingDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAccountingDate.Location = new System.Drawing.Point(0, 120);
      this._labelAccountingDate.Margin = new System.Windows.Forms.Padding(0);
      this._labelAccountingDate.Name = "_labelAccountingDate";
      this._labelAccountingDate.Size = new System.Drawing.Size(132, 24);
      this._labelAccountingDate.TabIndex = 5;
      this._labelAccountingDate.Text = "Leistungsdatum:";
      this._labelAccountingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelDocumentDateEnd
      // 
      this._labelDocumentDateEnd.AutoSize = true;
      this._labelDocumentDateEnd.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelDocumentDateEnd.Location = new System.Drawing.Point(0, 96);
      this._labelDocumentDateEnd.Margin = new System.Windows.Forms.Padding(0);
      this._labelDocumentDateEnd.Name = "_labelDocumentDateEnd";
      this._labelDocumentDateEnd.Size = new System.Drawing.Size(132, 24);
      this._labelDocumentDateEnd.TabIndex = 4;
      this._labelDocumentDateEnd.Text = "Belegdatum Ende:";
      this._labelDocumentDateEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelDocumentDateBegin
      // 
      this._labelDocumentDateBegin.AutoSize = true;
      this._labelDocumentDateBegin.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelDocumentDateBegin.Location = new System.Drawing.Point(0, 72);
      this._labelDocumentDateBegin.Margin = new System.Windows.Forms.Padding(0);
      this._labelDocumentDateBegin.Name = "_labelDocumentDateBegin";
      this._labelDocumentDateBegin.Size = new System.Drawing.Size(132, 24);
      this._labelDocumentDateBegin.TabIndex = 3;
      this._labelDocumentDateBegin.Text = "Belegdatum Beginn:";
      this._labelDocumentDateBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelPercentage
      // 
      this._labelPercentage.AutoSize = true;
      this._labelPercentage.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelPercentage.Location = new System.Drawing.Point(0, 48);
      this._labelPercentage.Margin = new System.Windows.Forms.Padding(0);
      this._labelPercentage.Name = "_labelPercentage";
      this._labelPercentage.Size = new System.Drawing.Size(132, 24);
      this._labelPercentage.TabIndex = 2;
      this._labelPercentage.Text = "Prozentsatz:";
      this._labelPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelDescription
      // 
      this._labelDescription.AutoSize = true;
      this._labelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelDescription.Location = new System.Drawing.Point(0, 24);
      this._labelDescription.Margin = new System.Windows.Forms.Padding(0);
      this._labelDescription.Name = "_labelDescription";
      this._labelDescription.Size = new System.Drawing.Size(132, 24);
      this._labelDescription.TabIndex = 1;
      this._labelDescription.Text = "Beschreibung:";
      this._labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelKey
      // 
      this._labelKey.AutoSize = true;
      this._labelKey.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelKey.Location = new System.Drawing.Point(0, 0);
      this._labelKey.Margin = new System.Windows.Forms.Padding(0);
      this._labelKey.Name = "_labelKey";
      this._labelKey.Size = new System.Drawing.Size(132, 24);
      this._labelKey.TabIndex = 0;
      this._labelKey.Text = "Steuerschlüssel:";
      this._labelKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _textBoxAccountingKey
      // 
      this._textBoxAccountingKey.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBoxAccountingKey.Location = new System.Drawing.Point(135, 3);
      this._textBoxAccountingKey.MaxLength = 4;
      this._textBoxAccountingKey.Name = "_textBoxAccountingKey";
      this._textBoxAccountingKey.Size = new System.Drawing.Size(98, 20);
      this._textBoxAccountingKey.TabIndex = 9;
      // 
      // _numericUpDownPercentage
      // 
      this._numericUpDownPercentage.DecimalPlaces = 2;
      this._numericUpDownPercentage.Dock = System.Windows.Forms.DockStyle.Fill;
      this._numericUpDownPercentage.Location = new System.Drawing.Point(135, 51);
      this._numericUpDownPercentage.Name = "_numericUpDownPercentage";
      this._numericUpDownPercentage.Size = new System.Drawing.Size(98, 20);
      this._numericUpDownPercentage.TabIndex = 11;
      // 
      // _controlDatePickerBegin
      // 
      this._controlDatePickerBegin.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlDatePickerBegin.Location = new System.Drawing.Point(135, 75);
      this._controlDatePickerBegin.Name = "_controlDatePickerBegin";
      this._controlDatePickerBegin.Size = new System.Drawing.Size(98, 18);
      this._controlDatePickerBegin.TabIndex = 12;
      this._controlDatePickerBegin.TextNotAssigned = "-- fehlt --";
      // 
      // _comboBoxReleationAccountingDocumentDaste
      // 
      this._comboBoxReleationAccountingDocumentDaste.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Left};
      this._comboBoxReleationAccountingDocumentDaste.Captions = new string[] {
        ""};
      this._comboBoxReleationAccountingDocumentDaste.DisplayLimit = 0;
      this._comboBoxReleationAccountingDocumentDaste.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxReleationAccountingDocumentDaste.Location = new System.Drawing.Point(135, 123);
      this._comboBoxReleationAccountingDocumentDaste.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this._comboBoxReleationAccountingDocumentDaste.Name = "_comboBoxReleationAccountingDocumentDaste";
      this._comboBoxReleationAccountingDocumentDaste.SelectedIndex = -1;
      this._comboBoxReleationAccountingDocumentDaste.Size = new System.Drawing.Size(98, 21);
      this._comboBoxReleationAccountingDocumentDaste.TabIndex = 14;
      this._comboBoxReleationAccountingDocumentDaste.Widths = ((new int[] {
            100}));
      // 
      // _comboBoxAccountContraPercentage0
      // 
      this._tableLayoutPanelContent.SetColumnSpan(this._comboBoxAccountContraPercentage0, 2);
      this._comboBoxAccountContraPercentage0.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxAccountContraPercentage0.Location = new System.Drawing.Point(135, 195);
      this._comboBoxAccountContraPercentage0.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this._comboBoxAccountContraPercentage0.MinDropDownWidth = 200;
      this._comboBoxAccountContraPercentage0.Name = "_comboBoxAccountContraPercentage0";
      this._comboBoxAccountContraPercentage0.SelectedIndex = -1;
      this._comboBoxAccountContraPercentage0.Size = new System.Drawing.Size(514, 21);
      this._comboBoxAccountContraPercentage0.TabIndex = 17;
      // 
      // ControlAccountingKey
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanelContent);
      this.LabelWidth = 132;
      this.Name = "ControlAccountingKey";
      this.Size = new System.Drawing.Size(968, 433);
      this._tableLayoutPanelContent.ResumeLayout(false);
      this._tableLayoutPanelContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPercentage)).EndInit();
      this.ResumeLayout(false);
    }

    IAccountingKey _currentKey;
    IMandatoryClient _mandatoryClient;
    IContainer components;
    TableLayoutPanel _tableLayoutPanelContent;
    Label _labelDocumentDateEnd;
    Label _labelDocumentDateBegin;
    Label _labelPercentage;
    Label _labelDescription;
    Label _labelKey;
    Label _labelKeyGeneralReversal;
    Label _labelNetGrossAmount;
    Label _labelAccountingDate;
    Label _labelAccountContra0Percentage;
    ControlDatePicker _controlDatePickerEnd;
    TextBox _textBoxDescription;
    TextBox _textBoxAccountingKey;
    NumericUpDown _numericUpDownPercentage;
    ControlDatePicker _controlDatePickerBegin;
    ComboBoxMelnoFen _comboBoxReleationAccountingDocumentDaste;
    TextBox _textBoxAccountingKeyGeneralReversal;
    ComboBoxMelnoFen _comboBoxTechNetGross;
    ComboBoxVisibleUniqueObjectExtended _comboBoxAccountContraPercentage0;
    private Label _labelSubKeyCredit;
    private Label _labelSubKeyDebit;
  }
}
