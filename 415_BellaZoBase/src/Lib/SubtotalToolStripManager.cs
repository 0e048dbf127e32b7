/*
 * Places up to four tool strips for a subtotal grid on a ToolStripPanel. Each strip has its own
 * Show flag. Changing the panel or any flag runs Rebuild, which detaches all four strips and joins
 * the enabled ones again in a fixed order. Setting SubtotalGrid hands the grid to all four strips
 * whether they are shown or not, and it does not rebuild. The strips are created in
 * InitializeComponent from both constructors, so they exist before any setter runs.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
  /// <summary>
  /// Places the tool strips of a subtotal grid within a tool strip panel.
  /// </summary>
  public class SubtotalToolStripManager : Component
  {
    #region Fields

    private ToolStripPanel _panel;
    private ControlSubtotalGrid _subtotalGrid;
    private IContainer components = null;
    private ToolStripColumnVisibility _toolStripColumnVisibility;
    private ToolStripValueColors _toolStripValueColors;
    private ToolStripExpandAndCollapseAll _toolStripExpandAndCollapseAll;
    private ToolStripNullValueVisibility _toolStripNullValueVisibility;

    private bool _showToolStripAmountTextColors = true;
    private bool _showToolStripExpandable = true;
    private bool _showToolStripINullValueVisibility = true;
    private bool _showToolStripToggleVisibleColumns = true;
    #endregion

    #region Constructors

    /// <summary>
    /// Adds itself to the container so that it is disposed along with it.
    /// </summary>
    public SubtotalToolStripManager(IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public SubtotalToolStripManager()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties.

    #region Public Properties.

    /// <summary>
    /// Setting null leaves the strips detached, because Rebuild removes them and adds nothing
    /// without a panel.
    /// </summary>
    public ToolStripPanel Panel
    {
      get { return _panel; }
      set
      {
        if (_panel != value)
        {
          _panel = value;
          Rebuild();
        }
      }
    }

    [Category("Behavior"), DefaultValue(true)]
    public bool ShowToolStripAmountTextColors
    {
      get { return _showToolStripAmountTextColors; }
      set
      {
        if (value != _showToolStripAmountTextColors)
        {
          _showToolStripAmountTextColors = value;
          Rebuild();
        }
      }
    }

    [Category("Behavior"), DefaultValue(true)]
    public bool ShowToolStripExpandable
    {
      get { return _showToolStripExpandable; }
      set
      {
        if (value != _showToolStripExpandable)
        {
          _showToolStripExpandable = value;
          Rebuild();
        }
      }
    }

    [Category("Behavior"), DefaultValue(true)]
    public bool ShowToolStripINullValueVisibility
    {
      get { return _showToolStripINullValueVisibility; }
      set
      {
        if (value != _showToolStripINullValueVisibility)
        {
          _showToolStripINullValueVisibility = value;
          Rebuild();
        }
      }
    }

    [Category("Behavior"), DefaultValue(true)]
    public bool ShowToolStripToggleVisibleColumns
    {
      get { return _showToolStripToggleVisibleColumns; }
      set
      {
        if (value != _showToolStripToggleVisibleColumns)
        {
          _showToolStripToggleVisibleColumns = value;
          Rebuild();
        }
      }
    }

    /// <summary>
    /// Only rewires the strips' linked control; their placement on the panel is left unchanged.
    /// </summary>
    public ControlSubtotalGrid SubtotalGrid
    {
      get { return _subtotalGrid; }
      set
      {
        if (_subtotalGrid != value)
        {
          _subtotalGrid = value;
          _toolStripValueColors.Control = _subtotalGrid;
          _toolStripExpandAndCollapseAll.ControlExpandAndCollapseAll = _subtotalGrid;
          _toolStripColumnVisibility.ControlColumnVisibility = _subtotalGrid;
          _toolStripNullValueVisibility.Control = _subtotalGrid;
        }
      }
    }

    #endregion

    #endregion

    #region Methods.

    /// <summary>
    /// Joins the strip to the panel's last row, or to row 0 when the panel has no rows. With 3 rows
    /// it joins row 2, so the shown strips line up together in the last row.
    /// </summary>
    private void AddToPanel(ToolStrip toolStrip)
    {
      int row = _panel.Rows.Length == 0 ? 0 : _panel.Rows.Length - 1;
      _panel.Join(toolStrip, row);
      toolStrip.Parent = _panel;
    }

    /// <summary>
    /// Removing every strip first keeps a strip from being joined twice. The order of the checks
    /// below sets their left-to-right order: null values, expand/collapse, colors, columns.
    /// </summary>
    private void Rebuild()
    {
      RemoveFromParent(_toolStripNullValueVisibility, _toolStripExpandAndCollapseAll, _toolStripValueColors, _toolStripColumnVisibility);
      if (_panel != null)
      {
        if (_showToolStripINullValueVisibility)
        {
          AddToPanel(_toolStripNullValueVisibility);
        }
        if (_showToolStripExpandable)
        {
          AddToPanel(_toolStripExpandAndCollapseAll);
        }
        if (_showToolStripAmountTextColors)
        {
          AddToPanel(_toolStripValueColors);
        }
        if (_showToolStripToggleVisibleColumns)
        {
          AddToPanel(_toolStripColumnVisibility);
        }
      }
    }

    /// <summary>
    /// Takes each strip out of its parent's Controls and clears Parent. Strips without a parent are
    /// skipped.
    /// </summary>
    private static void RemoveFromParent(params ToolStrip[] toolStrips)
    {
      foreach (ToolStrip toolStrip in toolStrips)
      {
        if (toolStrip.Parent != null)
        {
          toolStrip.Parent.Controls.Remove(toolStrip);
          toolStrip.Parent = null;
        }
      }
    }

    // ------------------------------------------------------------- (overrides)

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Designer Required Method.

    /// <summary>
    /// Creates the four strips with no docking and no linked control. They get a control only when
    /// SubtotalGrid is set.
    /// </summary>
    private void InitializeComponent()
    {
      _toolStripColumnVisibility = new ToolStripColumnVisibility();
      _toolStripValueColors = new ToolStripValueColors();
      _toolStripExpandAndCollapseAll = new ToolStripExpandAndCollapseAll();
      _toolStripNullValueVisibility = new ToolStripNullValueVisibility();
      // 
      // _toolStripColumnVisibility
      // 
      _toolStripColumnVisibility.Dock = DockStyle.None;
      _toolStripColumnVisibility.Location = new System.Drawing.Point(79, 0);
      _toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
      _toolStripColumnVisibility.Size = new System.Drawing.Size(102, 25);
      _toolStripColumnVisibility.TabIndex = 3;
      _toolStripColumnVisibility.ControlColumnVisibility = null;
      // 
      // _toolStripValueColors
      // 
      _toolStripValueColors.Control = null;
      _toolStripValueColors.Dock = DockStyle.None;
      _toolStripValueColors.Location = new System.Drawing.Point(5, 25);
      _toolStripValueColors.Name = "_toolStripValueColors";
      _toolStripValueColors.Size = new System.Drawing.Size(145, 25);
      _toolStripValueColors.TabIndex = 1;
      // 
      // _toolStripExpandAndCollapseAll
      // 
      _toolStripExpandAndCollapseAll.Dock = DockStyle.None;
      _toolStripExpandAndCollapseAll.ControlExpandAndCollapseAll = null;
      _toolStripExpandAndCollapseAll.Location = new System.Drawing.Point(92, 50);
      _toolStripExpandAndCollapseAll.Name = "_toolStripExpandAndCollapseAll";
      _toolStripExpandAndCollapseAll.Size = new System.Drawing.Size(58, 25);
      _toolStripExpandAndCollapseAll.TabIndex = 2;
      // 
      // _toolStripNullValueVisibility
      // 
      _toolStripNullValueVisibility.Dock = DockStyle.None;
      _toolStripNullValueVisibility.Control = null;
      _toolStripNullValueVisibility.Location = new System.Drawing.Point(3, 75);
      _toolStripNullValueVisibility.Name = "_toolStripNullValueVisibility";
      _toolStripNullValueVisibility.Size = new System.Drawing.Size(377, 25);
      _toolStripNullValueVisibility.TabIndex = 4;
    }

    #endregion
  }
}
