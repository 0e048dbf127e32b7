/*
 * Wraps a generic tree of deletable objects to show clients, account types, account classes and
 * accounts, each with its own icon, and forwards most calls and events straight to that inner
 * tree. The constructor builds the controls, plugs in the icon chooser and subscribes to each node
 * the tree creates. That way deletions and later-added children of shown objects keep the tree in
 * step. Begin and end update calls nest around the inner tree's own, and Dispose releases the
 * image list through the components container.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.Lib {
  public class ControlMandatoryClientTree : ControlStandard {
    /// <summary>
    /// Handlers are attached to and detached from the inner tree directly, so this control keeps no
    /// handler list of its own.
    /// </summary>
    public event EventHandler CheckChanged {
      add { _controlTree.CheckChanged += value; }
      remove { _controlTree.CheckChanged -= value; }
    }

    public ControlMandatoryClientTree() {
      InitializeComponent();
      // This is set after InitializeComponent, which first sets ImageIndex to null; swapping the
      // two steps would leave the tree without this icon chooser.
      _controlTree.ImageIndex = imageIndex;
      _controlTree.Demand += _controlTree_Demand;
      // Every created node's Tag must be an IUserDeletableObject, otherwise this cast throws
      // InvalidCastException.
      _controlTree.AfterTreeNodeCreated += (sender, e) => Watch((IUserDeletableObject)e.Argument.Tag);
    }

    /// <summary>
    /// An object deleted after it was added leaves the tree, with what stands below it; a child
    /// added to an object of the tree later (a new type, class or account) joins it, if
    /// RelevantChild takes it.
    /// </summary>
    void Watch(IUserDeletableObject obj) {
      // Removing before adding keeps a single handler per object even when a node for the same
      // object is created again, so one deletion or one added child is handled once.
      obj.Deleted -= Object_Deleted;
      obj.Deleted += Object_Deleted;
      if (obj is IParent parent) {
        parent.AddedChild -= Parent_AddedChild;
        parent.AddedChild += Parent_AddedChild;
      }
    }

    /// <summary>
    /// The sender is the parent. A child arriving under a parent that is not in the tree, or a
    /// child that is not an IUserDeletableObject, is ignored.
    /// </summary>
    void Parent_AddedChild(object sender, TypedEventArgs<IChild> e) {
      if (!IsDisposed && _controlTree.Contains((IUserDeletableObject)sender) && e.Argument is IUserDeletableObject child)
        _controlTree.Add(child);
    }

    /// <summary>
    /// Unhooks itself first so the deleted object no longer refers to this control through the
    /// event. The removal is skipped once the control is disposed, because the event can still
    /// arrive afterwards.
    /// </summary>
    void Object_Deleted(object sender, EventArgs e) {
      ((IUserDeletableObject)sender).Deleted -= Object_Deleted;
      if (!IsDisposed)
        _controlTree.Remove((IUserDeletableObject)sender);
    }

    /// <summary>
    /// Passes the inner tree's demand event argument unchanged to this control's OnDemand.
    /// </summary>
    void _controlTree_Demand(object sender, TypedEventArgs<object> e) {
      OnDemand(e);
    }

    /// <summary>Dürfen Konten "geheakert" werden?</summary>
    public bool CheckBoxes {
      get { return _controlTree.CheckBoxes; }
      set { _controlTree.CheckBoxes = value; }
    }

    public bool ReadOnly {
      get { return _controlTree.ReadOnly; }
      set { _controlTree.ReadOnly = value; }
    }

    public IUserDeletableObject Selected => _controlTree.Selected;

    #region RelevantChild

    [DefaultValue(null)]

    public Predicate<IChild> RelevantChild {
      get { return _controlTree.RelevantChild; }
      set { _controlTree.RelevantChild = value; }
    }
    #endregion RelevantChild

    #region Changed

    private void _controlTree_Changed(object sender, EventArgs e) {
      OnChanged();
    }
    #endregion Changed

    #region DoubleClick
    private void _controlTree_DoubleClick(object sender, EventArgs e) {
      OnDoubleClick(e);
    }
    #endregion DoubleClick

    #region Add


    public void Add(IMandatoryClient client) {
      _controlTree.Add(client);
    }

    public void Add(IAccountType accountType) {
      _controlTree.Add(accountType);
    }
    public void Add(AccountClass accountClass) {
      _controlTree.Add(accountClass);
    }

    public void Add(IAccount account) {
      _controlTree.Add(account);
    }


    public void Add(IEnumerable<IMandatoryClient> clients) {
      _controlTree.Add(clients);
    }

    public void Add(IEnumerable<IAccountType> accountTypes) {
      _controlTree.Add(accountTypes);
    }
    public void Add(IEnumerable<AccountClass> accountClasses) {
      _controlTree.Add(accountClasses);
    }

    public void Add(IEnumerable<IAccount> accounts) {
      _controlTree.Add(accounts);
    }

    #endregion Add

    /// <summary>
    /// The base is first and the inner tree second; EndUpdate undoes them in reverse order, so each
    /// BeginUpdate needs a matching EndUpdate.
    /// </summary>
    public override void BeginUpdate() {
      base.BeginUpdate();
      _controlTree.BeginUpdate();
    }

    #region Check



    /// <summary>
    /// Checkt die angegebenen Konten ein.
    /// </summary>
    public void Check(IEnumerable<IAccount> accounts) {
      // Checks each account one at a time through the inner tree; Uncheck uses SetChecked with
      // false instead.
      foreach (IAccount account in accounts)
        _controlTree.Check(account);
    }

    #endregion Check



    #region Get
    public List<IMandatoryClient> GetMandatoryClients() {
      return _controlTree.GetValues<IMandatoryClient>();
    }

    public List<IAccountType> GetAccountTypes() {
      return _controlTree.GetValues<IAccountType>();
    }

    public List<AccountClass> GetAccountClasses() {
      return _controlTree.GetValues<AccountClass>();
    }


    public List<IAccount> GetAccounts() {
      return _controlTree.GetValues<IAccount>();
    }
    #endregion Get

    #region Uncheck
    /// <summary>
    /// Entfernt den Haken bei den angegebenen Konten.
    /// </summary>
    public void Uncheck(IEnumerable<IAccount> accounts) {
      foreach (IAccount account in accounts)
        _controlTree.SetChecked(account, false);
    }
    #endregion Uncheck
    #region Clear

    public void Clear() {
      _controlTree.Clear();
    }
    #endregion Clear


    public void CollapseAll() {
      _controlTree.CollapseAll();
    }

    /// <summary>
    /// Unlike the typed overloads below, this overload rejects null and any object that is not one
    /// of the four shown kinds before it asks the inner tree. A call whose argument has a static
    /// type such as IAccount binds to a typed overload and skips this check.
    /// </summary>
    public bool Contains(IUserDeletableObject obj) {
      if (obj == null)
        throw new ArgumentNullException(nameof(obj));
      if (!(obj is IMandatoryClient)
          && !(obj is IAccountType)
          && !(obj is AccountClass)
          && !(obj is IAccount))
        throw new ArgumentException("Objekt muss Mandant, Kontenart, Kontenklasse oder Konto sein.", nameof(obj));
      return _controlTree.Contains(obj);
    }


    public bool Contains(IMandatoryClient mandatoryClient) {
      return _controlTree.Contains(mandatoryClient);
    }

    public bool Contains(IAccountType type) {
      return _controlTree.Contains(type);
    }

    public bool Contains(AccountClass accountClass) {
      return _controlTree.Contains(accountClass);
    }



    public bool Contains(IAccount account) {
      return _controlTree.Contains(account);
    }


    public override void EndUpdate() {
      _controlTree.EndUpdate();
      base.EndUpdate();
    }

    public void EnsureVisible(IUserDeletableObject obj) {
      _controlTree.EnsureVisible(obj);
    }

    public void Expand(IEnumerable<IMandatoryClient> clients) {
      foreach (IMandatoryClient client in clients)
        _controlTree.Expand(client);
    }

    public void Expand(IEnumerable<IAccountType> accountTypes) {
      foreach (IAccountType type in accountTypes)
        _controlTree.Expand(type);
    }

    public void Expand(IEnumerable<AccountClass> accountClasses) {
      foreach (AccountClass accountClass in accountClasses)
        _controlTree.Expand(accountClass);
    }

    public void ExpandAll() {
      _controlTree.ExpandAll();
    }

    /// <summary>Listet die "geheakerten" Konten auf.</summary>
    public IEnumerable<IAccount> GetChecked() {
      // The filtering is deferred and keeps only accounts, so checked clients, types or classes
      // are left out; the expanded lists below are copied with ToList instead.
      return _controlTree.GetChecked().OfType<IAccount>();
    }

    public IEnumerable<AccountClass> GetExpandedAccountClasses() {
      return _controlTree.GetExpanded().OfType<AccountClass>().ToList();
    }

    public IEnumerable<IAccountType> GetExpandedAccountTypes() {
      return _controlTree.GetExpanded().OfType<IAccountType>().ToList();
    }

    public IEnumerable<IMandatoryClient> GetExpandedClients() {
      return _controlTree.GetExpanded().OfType<IMandatoryClient>().ToList();
    }
    #region Remove

    public void Remove(IUserDeletableObject obj) {
      _controlTree.Remove(obj);
    }
    #endregion Remove
    public void Select(IUserDeletableObject obj) {
      _controlTree.Select(obj);
    }

    #region imageIndex
    /// <summary>
    /// Returns an index into the four images of _imageList. The tests run from account down to
    /// client and the first match wins, so an object that implements both IAccount and IAccountType
    /// gets 3; anything else gets -1.
    /// </summary>
    private static int imageIndex(IUserDeletableObject userDeletableObject) {
      if (userDeletableObject is IAccount)
        return 3;
      if (userDeletableObject is AccountClass)
        return 2;
      if (userDeletableObject is IAccountType)
        return 1;
      if (userDeletableObject is IMandatoryClient)
        return 0;
      return -1;
    }
    #endregion imageIndex
    #region disposable

    /// <summary>
    /// components owns _imageList, so disposing it frees the images before the base class disposes.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
    #endregion disposable

    #region InitializeComponent
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMandatoryClientTree));
      this._imageList = new System.Windows.Forms.ImageList(this.components);
      this._controlTree = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree();
      this.SuspendLayout();
      // 
      // _imageList
      // 
      this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
      this._imageList.TransparentColor = System.Drawing.Color.Transparent;
      this._imageList.Images.SetKeyName(0, "");
      this._imageList.Images.SetKeyName(1, "");
      this._imageList.Images.SetKeyName(2, "");
      this._imageList.Images.SetKeyName(3, "");
      // 
      // _controlTree
      // 
      this._controlTree.CheckBoxes = false;
      this._controlTree.ContextMain = null;
      this._controlTree.DefaultContextMenuStrip = null;
      this._controlTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlTree.ImageIndex = null;
      this._controlTree.ImageList = this._imageList;
      this._controlTree.Location = new System.Drawing.Point(0, 0);
      this._controlTree.Name = "_controlTree";
      this._controlTree.ReadOnly = false;
      this._controlTree.Size = new System.Drawing.Size(150, 150);
      this._controlTree.TabIndex = 0;
      this._controlTree.Changed += new System.EventHandler(this._controlTree_Changed);
      this._controlTree.DoubleClick += new System.EventHandler(this._controlTree_DoubleClick);
      // 
      // ControlMandatoryClientTree
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._controlTree);
      this.Name = "ControlMandatoryClientTree";
      this.ResumeLayout(false);

    }
    #endregion InitializeComponent

    /// <summary>
    /// Container that owns the image list created in InitializeComponent.
    /// </summary>
    private IContainer components;
    private ImageList _imageList;
    /// <summary>
    /// The inner tree that nearly all members of this control forward to.
    /// </summary>
    private ControlUserDeletableObjectTree _controlTree;
  }
}
