/*
 * Provides a user control for entering the number, name and description of a new item that belongs
 * to a proceeding, which it shows in a read-only combo box. Set takes the proceeding, passes its
 * assessment items and exclusive inventory cards to the inner number/name/description control as
 * known objects, and fills in a proposed number. The inner control's StatusNotSavable and change
 * notifications are copied into this control and passed on through OnChanged.
 */
namespace BellaZo.GARVALIA.Lib;

using System;
using MelnoFen.Lib;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

public class ControlCreateAssessmentItemBase : ControlStandard
{
    private IProceeding _proceeding;
    #region components
    private IContainer components;
    private Panel _panelProceeding;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxProceeding;
    private Label _labelProceeding;
    private ControlNumberNameDescription _controlNumberNameDescription;
    #endregion
    public ControlCreateAssessmentItemBase()
    {
        InitializeComponent();
        _controlNumberNameDescription.EnforceUniqueNumber = true;
    }
    #region public properties
    public bool AreNumberNameDescriptionSavable
    {
        get
        {
            // This getter has a side effect: it refreshes StatusNotSavable from the inner control
            // before returning Savable.
            StatusNotSavable = _controlNumberNameDescription.StatusNotSavable;
            return _controlNumberNameDescription.Savable;
        }
    }
    public override bool Modified
    {
        // Only edits in the inner control count as modifications; choosing a proceeding through
        // Set does not.
        get { return _controlNumberNameDescription.Modified; }
    }
    public string ValueDescription
    {
        get { return _controlNumberNameDescription.ValueDescription; }
    }
    public string ValueName
    {
        get { return _controlNumberNameDescription.ValueName; }
    }
    public string ValueNumber
    {
        get { return _controlNumberNameDescription.ValueNumber; }
    }
    #endregion
    #region public methods
    public override void Clear()
    {
        _controlNumberNameDescription.Clear();
    }
    public void Set(IProceeding proceeding)
    {
        if (proceeding == null)
            throw new ArgumentNullException(nameof(proceeding));
        // The comparison is by reference. Passing the same proceeding again is a no-op, so a
        // number the user has already typed is not overwritten.
        if (proceeding != _proceeding)
        {
            _proceeding = proceeding;
            _comboBoxProceeding.Add(_proceeding);
            _comboBoxProceeding.Selected = _proceeding;
            // The query runs lazily, so each enumeration reads the proceeding's items and cards
            // again.
            var knownObjects = _proceeding.GetAssessmentItems().Concat(_proceeding.GetExclusiveInventoryCards().Cast<INumberNameDescriptionObject>());    // cast to stop ambiguous definition
            _controlNumberNameDescription.KnownObjects = knownObjects;
            // The known objects are ordered by Number before the next number is chosen from them.
            InitializeControlNumber(knownObjects.OrderBy(ko => ko.Number));
        }
    }
    public void SetFocusToNumber()
    {
        _controlNumberNameDescription.SetFocusToNumber();
    }
    #endregion
    #region private methods
    private void ControlNumberNameDescriptionChanged(object sender, EventArgs e)
    {
        // The status is copied before OnChanged, so change handlers see the current savable state.
        StatusNotSavable = _controlNumberNameDescription.StatusNotSavable;
        OnChanged();
    }
    private void InitializeControlNumber(System.Collections.Generic.IEnumerable<INumberNameDescriptionObject> knownObjects)
    {
        // The proposed number replaces whatever ValueNumber held before.
        _controlNumberNameDescription.ValueNumber = Util.AssignNextNumber(knownObjects, true, true, 5);
    }
    #endregion
	#region dispose
	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if( disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose( disposing );
	}
	#endregion
	#region object designer generated code
	/// <summary> 
	/// Required method for the object designer support - 
	/// do not modify the content of this method with the code editor.
	/// </summary>
    private void InitializeComponent()
    {
            components = new Container();
            _panelProceeding = new Panel();
            _comboBoxProceeding = new ComboBoxVisibleUniqueObjectExtended();
            _labelProceeding = new Label();
            _controlNumberNameDescription = new ControlNumberNameDescription();
            _panelProceeding.SuspendLayout();
            SuspendLayout();
            // 
            // _panelProceeding
            // 
            _panelProceeding.Controls.Add(_comboBoxProceeding);
            _panelProceeding.Controls.Add(_labelProceeding);
            _panelProceeding.Dock = DockStyle.Top;
            _panelProceeding.Location = new Point(0, 0);
            _panelProceeding.Name = "_panelProceeding";
            _panelProceeding.Size = new Size(400, 24);
            _panelProceeding.TabIndex = 5;
            // 
            // _comboBoxProceeding
            // 
            _comboBoxProceeding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _comboBoxProceeding.Location = new Point(104, 0);
            _comboBoxProceeding.Margin = new Padding(0);
            _comboBoxProceeding.MinDropDownWidth = 200;
            _comboBoxProceeding.Name = "_comboBoxProceeding";
            _comboBoxProceeding.ReadOnly = true;
            _comboBoxProceeding.SelectedIndex = -1;
            _comboBoxProceeding.Size = new Size(296, 21);
            _comboBoxProceeding.TabIndex = 1;
            _comboBoxProceeding.TabStop = false;
            // 
            // _labelProceeding
            // 
            _labelProceeding.ImeMode = ImeMode.NoControl;
            _labelProceeding.Location = new Point(0, 0);
            _labelProceeding.Margin = new Padding(0, 0, 0, 4);
            _labelProceeding.Name = "_labelProceeding";
            _labelProceeding.Size = new Size(104, 20);
            _labelProceeding.TabIndex = 0;
            _labelProceeding.Text = "Verfahren:";
            _labelProceeding.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            _controlNumberNameDescription.CaptionNumber = "&Nummer:";
            _controlNumberNameDescription.ContextMain = null;
            _controlNumberNameDescription.DefaultContextMenuStrip = null;
            _controlNumberNameDescription.Dock = DockStyle.Top;
            _controlNumberNameDescription.EnforceUniqueNumber = true;
            _controlNumberNameDescription.Location = new Point(0, 24);
            _controlNumberNameDescription.Margin = new Padding(0);
            _controlNumberNameDescription.Name = "_controlNumberNameDescription";
            _controlNumberNameDescription.Size = new Size(400, 72);
            _controlNumberNameDescription.TabIndex = 6;
            _controlNumberNameDescription.Changed += ControlNumberNameDescriptionChanged;
            // 
            // ControlCreateAssessmentItemBase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_controlNumberNameDescription);
            Controls.Add(_panelProceeding);
            Name = "ControlCreateAssessmentItemBase";
            Size = new Size(400, 96);
            _panelProceeding.ResumeLayout(false);
            ResumeLayout(false);
        }
    #endregion
}
