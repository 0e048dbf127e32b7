using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.ReportsLib
{
  public partial class ToolStripOpenItemViewSelection
  {
    private IContainer components;
    private ToolStripDropDownButton _toolStripOpenItemViewDropDownButton;
    private ToolStripMenuItem _toolStripMenuItemOnlyClear;
    private ToolStripMenuItem _toolStripMenuItemOnlyNotClear;
    private ToolStripMenuItem _toolStripMenuItemOnlySuggestions;
    private ToolStripMenuItem _toolStripMenuItemBalanceDifferentZeroOrNotClear;
    private ToolStripMenuItem _toolStripMenuItemBalanceDifferentZero;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(ToolStripOpenItemViewSelection));
      _toolStripOpenItemViewDropDownButton = new ToolStripDropDownButton();
      _toolStripMenuItemOnlyClear = new ToolStripMenuItem();
      _toolStripMenuItemOnlySuggestions = new ToolStripMenuItem();
      _toolStripMenuItemOnlyNotClear = new ToolStripMenuItem();
      _toolStripMenuItemBalanceDifferentZeroOrNotClear = new ToolStripMenuItem();
      _toolStripMenuItemBalanceDifferentZero = new ToolStripMenuItem();
      SuspendLayout();
      // 
      // _toolStripOpenItemViewSelectionDropDownButton
      // 
      _toolStripOpenItemViewDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
      _toolStripOpenItemViewDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
            this._toolStripMenuItemOnlyClear,
            this._toolStripMenuItemOnlySuggestions,
            this._toolStripMenuItemOnlyNotClear,
            this._toolStripMenuItemBalanceDifferentZero,
            this._toolStripMenuItemBalanceDifferentZeroOrNotClear});
      _toolStripOpenItemViewDropDownButton.Image = (System.Drawing.Image) resources.GetObject("_toolStripOpenItemViewDropDownButton.Image");
      _toolStripOpenItemViewDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      _toolStripOpenItemViewDropDownButton.Name = "_toolStripOpenItemViewSelectionDropDownButton";
      _toolStripOpenItemViewDropDownButton.Size = new System.Drawing.Size(60, 22);
      _toolStripOpenItemViewDropDownButton.Text = "Auswahl Anzeige";
      // 
      // _toolStripMenuItemOnlyClear
      // 
      _toolStripMenuItemOnlyClear.DisplayStyle = ToolStripItemDisplayStyle.Text;
      _toolStripMenuItemOnlyClear.Name = "_toolStripMenuItemOnlyClear";
      _toolStripMenuItemOnlyClear.Size = new System.Drawing.Size(265, 22);
      _toolStripMenuItemOnlyClear.Text = "nur eindeutige";
      _toolStripMenuItemOnlyClear.ToolTipText = "Es werden nur eindeutige OP angezeigt.";
      // 
      // _toolStripMenuItemOnlySuggestions
      // 
      _toolStripMenuItemOnlySuggestions.DisplayStyle = ToolStripItemDisplayStyle.Text;
      _toolStripMenuItemOnlySuggestions.Name = "_toolStripMenuItemOnlySuggestions";
      _toolStripMenuItemOnlySuggestions.Size = new System.Drawing.Size(265, 22);
      _toolStripMenuItemOnlySuggestions.Text = "nur Vorschläge";
      _toolStripMenuItemOnlySuggestions.ToolTipText = "Es werden nur OP angezeigt, die zum Ausziffern durch die implementierte Logik ermit" + "telt wurden.";
      // 
      // _toolStripMenuItemOnlyNotClear
      // 
      _toolStripMenuItemOnlyNotClear.DisplayStyle = ToolStripItemDisplayStyle.Text;
      _toolStripMenuItemOnlyNotClear.Name = "_toolStripMenuItemOnlyNotClear";
      _toolStripMenuItemOnlyNotClear.Size = new System.Drawing.Size(265, 22);
      _toolStripMenuItemOnlyNotClear.Text = "nur nicht eindeutige";
      _toolStripMenuItemOnlyNotClear.ToolTipText = "Es werden nur nicht eindeutige OP angezeigt.";
      // 
      // _toolStripMenuItemBalanceDifferentZeroOrNotClear
      // 
      _toolStripMenuItemBalanceDifferentZeroOrNotClear.Name = "_toolStripMenuItemBalanceDifferentZeroOrNotClear";
      _toolStripMenuItemBalanceDifferentZeroOrNotClear.Size = new System.Drawing.Size(265, 22);
      _toolStripMenuItemBalanceDifferentZeroOrNotClear.Text = "alle mit Saldo != 0 und uneindeutige";
      _toolStripMenuItemBalanceDifferentZeroOrNotClear.ToolTipText = "Es werden alle nicht ausgeglichenen  und alle uneindeutigen  OP angezeigt.";
      // 
      // _toolStripMenuItemBalanceDifferentZero
      // 
      _toolStripMenuItemBalanceDifferentZero.Name = "_toolStripMenuItemBalanceDifferentZero";
      _toolStripMenuItemBalanceDifferentZero.Size = new System.Drawing.Size(265, 22);
      _toolStripMenuItemBalanceDifferentZero.Text = "alle mit Saldo ungleich 0";
      _toolStripMenuItemBalanceDifferentZero.ToolTipText = "Es werden alle nicht ausgeglichenen  OP angezeigt.";
      // 
      // ToolStripOpenItemViewSelection
      // 
      Items.AddRange(new ToolStripItem[] {
            _toolStripOpenItemViewDropDownButton});
      LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
      ResumeLayout(false);
    }

    #endregion
  }
}
