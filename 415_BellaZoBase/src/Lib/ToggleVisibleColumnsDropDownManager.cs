/*
 * Keeps a drop-down's checkable menu items in step with the column visibility of an
 * ISettingColumns object. Managing starts only when both the object and a drop-down are set. It
 * then adds one item per toggleable column and subscribes to the object's change events. Replacing
 * either one stops managing with the old pair first, which unsubscribes and removes the added
 * items, and then starts with the new pair. Sync runs both ways. Checking an item writes the full
 * set of checked columns back to VisibleColumns, and the object's VisibleColumnsChanged updates
 * the check marks. In design mode nothing is built or subscribed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  /// <summary>
  /// Handles a drop-down for column visibility management.
  /// </summary>
  public class ToggleVisibleColumnsDropDownManager : Component
  {
    #region Fields.

    private ISettingColumns _controlToggle = null;
    private ToolStripDropDown _dropDown = null;
    private ToolStripDropDownButton _dropDownButton = null;
    private ToolStripMenuItem _menuItem = null;
    private IContainer components = null;
    /// <summary>
    /// Maps each column name to the menu item created for it, so only these items are removed
    /// again.
    /// </summary>
    private readonly Map<string, ToolStripMenuItem> _menuItems = new Map<string, ToolStripMenuItem>();

    #endregion

    #region Constructors.

    public ToggleVisibleColumnsDropDownManager()
    {
      InitializeComponent();
    }

    public ToggleVisibleColumnsDropDownManager(IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    #endregion

    #region Properties.

    /// <summary>
    /// StopManaging runs before the field changes, so it unsubscribes from the old object.
    /// </summary>
    [Category("Behavior"), DefaultValue(null), Description("Objekt, dessen Spalten ein- und ausgeblendet werden")]
    public ISettingColumns ControlToggle
    {
      get { return _controlToggle; }
      set
      {
        if (_controlToggle != value)
        {
          if (Ready)
          {
            StopManaging();
          }
          _controlToggle = value;
          if (Ready)
          {
            StartManaging();
          }
        }
      }
    }

    /// <summary>
    /// Clears the remembered button and menu item. The DropDownButton and MenuItem setters assign
    /// theirs after calling this setter, while setting DropDown directly forgets them.
    /// </summary>
    [Category("Behavior"), DefaultValue(null), Description("Menü, in dem die Menüeinträge für die Sichtbarkeit der Spalten angelegt werden")]
    public ToolStripDropDown DropDown
    {
      get { return _dropDown; }
      set
      {
        if (_dropDown != value)
        {
          if (Ready)
          {
            StopManaging();
          }
          _dropDownButton = null;
          _menuItem = null;
          _dropDown = value;
          if (Ready)
          {
            StartManaging();
          }
        }
      }
    }

    [Category("Behavior"), DefaultValue(null), Description("Knopf, dessen Untermenü die Menüeinträge für die Sichtbarkeit der Spalten angelegt werden")]
    public ToolStripDropDownButton DropDownButton
    {
      get { return _dropDownButton; }
      set
      {
        // The order matters: DropDown nulls _dropDownButton, which is set only afterwards.
        DropDown = value == null ? null : value.DropDown;
        _dropDownButton = value;
      }
    }

    [Category("Behavior"), DefaultValue(null), Description("Menüpunkt, in dessen Untermenü die Menüeinträge für die Sichtbarkeit der Spalten angelegt werden")]
    public ToolStripMenuItem MenuItem
    {
      get { return _menuItem; }
      set
      {
        DropDown = value == null ? null : value.DropDown;
        _menuItem = value;
      }
    }

    /// <summary>
    /// Both the object and the drop-down must be present before items can be built or events wired.
    /// </summary>
    private bool Ready
    {
      get { return _controlToggle != null && _dropDown != null; }
    }

    #endregion

    #region Event handlers.

    /// <summary>
    /// Turning AutoClose off while the pointer is over the menu keeps it open as several items are
    /// checked.
    /// </summary>
    void DropDown_MouseEnter(object sender, EventArgs e)
    {
      _dropDown.AutoClose = false;
    }

    /// <summary>
    /// Restores AutoClose and closes the menu as soon as the pointer leaves.
    /// </summary>
    void DropDown_MouseLeave(object sender, EventArgs e)
    {
      _dropDown.AutoClose = true;
      _dropDown.Hide();
    }

    /// <summary>
    /// Every single toggle rewrites the whole visible set, not just the one column.
    /// </summary>
    void DropDownItem_CheckedChanged(object sender, EventArgs e)
    {
      SetVisibleColumns();
    }

    #endregion

    #region Methods.

    private void AddColumnItem(string columnName, bool visible)
    {
      ToolStripMenuItem item = new ToolStripMenuItem(_controlToggle.GetCaption(columnName))
      {
        Checked = visible,
        CheckOnClick = true,
      };
      item.CheckedChanged += DropDownItem_CheckedChanged;
      _dropDown.Items.Add(item);
      _menuItems.Add(columnName, item);
    }

    /// <summary>
    /// New items are appended after any items already in the drop-down, and those other items are
    /// never touched.
    /// </summary>
    private void BuildDropDown()
    {
      string[] toggableColumns = _controlToggle.ToggableColumns;
      string[] visibleColumns = _controlToggle.VisibleColumns;

      foreach (string columnName in toggableColumns)
      {
        AddColumnItem(columnName, visibleColumns.Contains(columnName));
      }
    }

    /// <summary>
    /// Unsubscribes before removing, so removal can't trigger SetVisibleColumns, and only items
    /// this manager added are removed.
    /// </summary>
    private void ClearDropDown()
    {
      foreach (ToolStripMenuItem item in _menuItems.Values)
      {
        item.CheckedChanged -= DropDownItem_CheckedChanged;
        _dropDown.Items.Remove(item);
      }
      _menuItems.Clear();
    }

    /// <summary>
    /// A changed set of toggleable columns discards all items and builds them again from scratch.
    /// </summary>
    void ControlToggle_ToggleableColumnsChanged(object sender, EventArgs e)
    {
      ClearDropDown();
      BuildDropDown();
    }

    /// <summary>
    /// Only items whose state differs are set, since every set raises CheckedChanged and writes
    /// VisibleColumns back to the object.
    /// </summary>
    void ControlToggleVisibleColumnsChanged(object sender, EventArgs e)
    {
      string[] visibleColumns = _controlToggle.VisibleColumns;
      foreach (string columnName in _menuItems.Keys.ToList())
      {
        ToolStripMenuItem item = _menuItems[columnName];
        bool check = visibleColumns.Contains(columnName);
        if (item.Checked != check)
        {
          item.Checked = check;
        }
      }
    }

    private void RegisterDropDownButtonEvents()
    {
      _dropDown.MouseEnter += DropDown_MouseEnter;
      _dropDown.MouseLeave += DropDown_MouseLeave;
    }

    private void RegisterToggleEvents()
    {
      _controlToggle.ToggleableColumnsChanged += ControlToggle_ToggleableColumnsChanged;
      _controlToggle.VisibleColumnsChanged += ControlToggleVisibleColumnsChanged;
    }

    /// <summary>
    /// With A checked, B unchecked and C checked, VisibleColumns becomes the names A and C.
    /// </summary>
    private void SetVisibleColumns()
    {
      var visibleColumns = _menuItems.Where(pair => pair.Value.Checked).Select(pair => pair.Key).ToArray();
      _controlToggle.VisibleColumns = visibleColumns;
    }

    /// <summary>
    /// In design mode this returns early, so no items are added to the designed menu.
    /// </summary>
    private void StartManaging()
    {
      if (DesignMode) return;
      BuildDropDown();
      RegisterToggleEvents();
      RegisterDropDownButtonEvents();
    }

    /// <summary>
    /// Must run while the old object and drop-down are still assigned, which is why the setters
    /// call it before replacing them.
    /// </summary>
    private void StopManaging()
    {
      if (DesignMode) return;
      DeregisterToggleEvents();
      DeregisterDropDownButtonEvents();
      ClearDropDown();
    }

    private void DeregisterDropDownButtonEvents()
    {
      _dropDown.MouseEnter -= DropDown_MouseEnter;
      _dropDown.MouseLeave -= DropDown_MouseLeave;
    }

    private void DeregisterToggleEvents()
    {
      _controlToggle.ToggleableColumnsChanged -= ControlToggle_ToggleableColumnsChanged;
      _controlToggle.VisibleColumnsChanged -= ControlToggleVisibleColumnsChanged;
    }

    // ------------------------------------------------------------- overrides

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
    /// Creates the container that Dispose releases.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
    }

    #endregion
  }
}
