/*
 * An editing panel for one mapping column. The Column setter copies each value of an IColumn into
 * its child controls, and the typed Column… properties read the current values back from those
 * controls. The account is the exception: it lives in a field and is only displayed. Any child
 * edit raises OnChanged. A change of column type also reruns UpdateEnabledControls, which shows
 * the data rows (assessment, begin, end, account) for Data columns and the formula row for Formula
 * columns. The assessment row additionally needs AddRange to have supplied at least one
 * assessment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib;

/// <summary>
/// Column control.
/// </summary>
public partial class ControlColumn : ControlStandard
{
    /// <summary>
    /// Holds the chosen account object; the account text box is read-only and only shows its
    /// ToStringRpic text, so ColumnAccount returns this field, not the text.
    /// </summary>
    private IAccount? _account;
    private IColumn? _column;
    /// <summary>
    /// Turns true once any AddRange call passes a non-empty collection and never turns back to
    /// false; it gates the assessment row.
    /// </summary>
    private bool _haveAssessments;
    private Label _labelBegin;
    private Label _labelEnd;
    private Label _labelAccount;
    private Label _labelFormula;
    private TextBox _textBoxFormula;
    private ControlDatePicker _controlDatePickerBegin;
    private ControlDatePicker _controlDatePickerEnd;
    private Button _buttonAccount;
    private TextBox _textBoxAccount;
    private Button _buttonTemplate;
    private ControlNumberNameDescription _controlNumberNameDescription;
    private ControlTransactionDataEnum _controlTransactionDataEnum;
    private Label _labelTransactionData;
    private TableLayoutPanel _tableLayoutPanel;
    private Panel panel1;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
    private Label _labelAssessment;

    private Label _labelType;

    private ControlColumnType _controlColumnType;

    public ControlColumn()
    {
        InitializeComponent();

        // Both dates start unassigned after InitializeComponent; the following visibility pass
        // applies the designer's initial type Data with no assessments yet.
        _controlDatePickerBegin.Date = null;
        _controlDatePickerEnd.Date = null;

        UpdateEnabledControls();
    }

    /// <summary>
    /// Raised by the account button; this control never picks an account itself, so a handler fills
    /// the field by assigning ColumnAccount.
    /// </summary>
    public event EventHandler? EditorClick;

    /// <summary>
    /// Column.
    /// </summary>
    public IColumn? Column
    {
        get => _column;
        set
        {
            // Only the reference is stored; later edits stay in the child controls and do not
            // write back into this object, so callers read the Column… properties to collect
            // edited values.
            _column = value;
            ColumnNumber = value?.Number;
            ColumnName = value?.Name;
            ColumnDescription = value?.Description;
            ColumnType = value?.Type;
            ColumnAccount = value?.Account;
            ColumnAssessment = value?.Assessment;
            ColumnBeginValue = value?.Begin;
            ColumnEndValue = value?.End;
            // A null column still resets the transaction data to Both, matching the property's
            // default, because the picker holds a non-nullable selection.
            ColumnTransactionData = value.GetIfNotNull(v => v.TransactionData, TransactionDataEnum.Both);
            ColumnFormula = value?.Formula;
        }
    }

    /// <summary>
    /// Konto.
    /// </summary>
    public IAccount? ColumnAccount
    {
        get => _account;
        set
        {
            _account = value;
            // A null account shows an empty box; a different text fires TextChanged and so
            // OnChanged.
            _textBoxAccount.Text = _account != null ? _account.ToStringRpic() : string.Empty;
        }
    }

    /// <summary>
    /// Selektierte Bewertung.
    /// </summary>
    public Assessment? ColumnAssessment
    {
        get => (Assessment?)_comboBoxAssessment.Selected;
        set => _comboBoxAssessment.Selected = value;
    }

    /// <summary>
    /// Anfangstag oder <b>null</b>.
    /// </summary>
    [DefaultValue(null)]
    public DateTime? ColumnBeginValue
    {
        get => _controlDatePickerBegin.Date;
        set => _controlDatePickerBegin.Date = value;
    }

    /// <summary>
    /// Beschreibung.
    /// </summary>
    public string? ColumnDescription
    {
        get => _controlNumberNameDescription.DisplayDescription;
        set => _controlNumberNameDescription.DisplayDescription = value;
    }

    /// <summary>
    /// Endtag oder <b>null</b>.
    /// </summary>
    [DefaultValue(null)]
    public DateTime? ColumnEndValue
    {
        get => _controlDatePickerEnd.Date;
        set => _controlDatePickerEnd.Date = value;
    }

    /// <summary>
    /// Formel.
    /// </summary>
    public string? ColumnFormula
    {
        // Trims only on read, so a formula set as " a+b " reads back as "a+b".
        get => _textBoxFormula.Text.Trim();
        set => _textBoxFormula.Text = value;
    }

    /// <summary>
    /// Name.
    /// </summary>
    public string? ColumnName
    {
        get => _controlNumberNameDescription.DisplayName;
        set => _controlNumberNameDescription.DisplayName = value;
    }

    /// <summary>
    /// Nummer.
    /// </summary>
    public string? ColumnNumber
    {
        get => _controlNumberNameDescription.DisplayNumber;
        set => _controlNumberNameDescription.DisplayNumber = value;
    }

    /// <summary>
    /// Buchungsdatenart.
    /// </summary>
    [DefaultValue(TransactionDataEnum.Both)]
    public TransactionDataEnum ColumnTransactionData
    {
        get => _controlTransactionDataEnum.Selected;
        set => _controlTransactionDataEnum.Selected = value;
    }

    /// <summary>
    /// Spaltenart.
    /// </summary>
    [DefaultValue(null)]
    public ColumnType? ColumnType
    {
        get => _controlColumnType.Selected;
        set => _controlColumnType.Selected = value;
    }

    /// <summary>
    /// Adds objets.
    /// </summary>
    /// <param name="assessments">Collection.</param>
    public void AddRange(IEnumerable<Assessment> assessments)
    {
        // A null collection is rejected before the combo box is touched.
        Condition.ArgumentIsNotNull(assessments, nameof(assessments));

        _comboBoxAssessment.Add(assessments);
        // The OR keeps the flag set, so a later empty call cannot hide the assessment row again.
        _haveAssessments |= assessments.Any();

        UpdateEnabledControls();
    }

    /// <summary>
    /// Triggers the action of the EditorClick event.
    /// </summary>
    private void OnEditorClick()
    {
        // With no subscribers nothing happens.
        if (EditorClick != null)
        {
            EditorClick(this, EventArgs.Empty);
        }
    }

    private void UpdateEnabledControls()
    {
        // Layout is suspended so the several row changes cause one relayout instead of one per
        // row.
        SuspendLayout();

        // For a null type, or for any type other than Data and Formula, both flags are false and
        // every switchable row is hidden.
        var isData = _controlColumnType.Selected == BellaZo.Mapping.Lib.ColumnType.Data;
        var isFormula = _controlColumnType.Selected == BellaZo.Mapping.Lib.ColumnType.Formula;

        // Each row is found by its label in the first column; 24 matches the absolute row height
        // set in the designer.
        _tableLayoutPanel.SetRowsVisible(_labelAssessment, isData && _haveAssessments, 24);
        _tableLayoutPanel.SetRowsVisible(_labelBegin, isData, 24);
        _tableLayoutPanel.SetRowsVisible(_labelEnd, isData, 24);

        _tableLayoutPanel.SetRowsVisible(_labelAccount, isData, 24);

        _tableLayoutPanel.SetRowsVisible(_labelFormula, isFormula, 24);

        ResumeLayout();
    }

    private void _buttonAccount_Click(object? sender, EventArgs e)
    {
        OnEditorClick();
    }

    private void _comboBoxAssessment_Changed(object? sender, EventArgs e)
    {
        OnChanged();
    }

    private void _controlColumnType_Changed(object? sender, EventArgs e)
    {
        // Visibility is updated first, so Changed listeners already see the layout for the new
        // type.
        UpdateEnabledControls();
        OnChanged();
    }

    private void _controlDatePickerBegin_Changed(object? sender, EventArgs e)
    {
        OnChanged();
    }

    private void _controlDatePickerEnd_Changed(object? sender, EventArgs e)
    {
        OnChanged();
    }

    private void _controlNumberNameDescription_Changed(object? sender, EventArgs e)
    {
        OnChanged();
    }

    private void _controlTransactionDataEnum_Changed(object? sender, EventArgs e)
    {
        OnChanged();
    }

    private void _textBoxAccount_TextChanged(object? sender, EventArgs e)
    {
        // Reached also when ColumnAccount is assigned, so setting an account in code counts as an
        // edit.
        OnChanged();
    }

    private void _textBoxFormula_TextChanged(object? sender, EventArgs e)
    {
        OnChanged();
    }
}
