/*
 * Runs a Windows Forms window where the user picks a proceeding, browses its assessment items in a
 * tree, edits the selected item's number, name, description and tags, and picks an assessment
 * schema whose extension contexts are shown for that item. Data comes in through the Add
 * overloads. Loading balances, editing tags and saving common data are delegated to subscribers of
 * the three Demand events. Choosing a proceeding reloads the tree. Choosing an item loads its
 * common data and, when a schema is also chosen, requests balances and hands an item/schema link
 * to the contexts. _currentAssessmentItem is the shared target of saves and balance requests, and
 * UpdateButtons recomputes Save/Reset after each change.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.Management.Properties;

namespace BellaZo.GARVALIA.Management
{
	public class FormGeneralizedAssetsAccountingManagement : FormExplorer, ICustomFormatter
	{
		#region Events

		/// <summary>
		/// Raised with _currentAssessmentItem whenever an item and a schema are both selected and
		/// one of them changes.
		/// </summary>
		public event EventHandler<TypedEventArgs<IAssessmentItemBase>> DemandBalances;
		public event EventHandler DemandEditTags;
		/// <summary>
		/// Raised only while the common data is savable; when the handler returns, the editor is
		/// reloaded from the item, so the handler must write the edited values into it.
		/// </summary>
		public event EventHandler<TypedEventArgs<IAssessmentItemBase>> DemandSaveCommonData;

		#endregion

		#region Members (Elements)

		/// <summary>
		/// The last item selected in the tree; it is not reset when the tree selection becomes
		/// empty, and a pending edit still belongs to it until a new item is taken over.
		/// </summary>
		private IAssessmentItemBase _currentAssessmentItem;
		private IContainer components;
		private Panel _panelAssessmentItemCommonData;
		private Panel _panelRightCenter;
		private Panel _panelButtons;
		private FlowLayoutPanel _flowLayoutPanel;
		private Button _buttonSave;
		private Button _buttonCancel;
		private ControlExtensionContextContainer _controlExtensionContextContainer;
		private Panel _panelAssessment;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentSchema;
		private Label _labelAssessment;
		private Panel _panelView;
		private Panel _panelHeadLeftSide;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxProceeding;
		private Label _labelProceeding;
		private ControlUserDeletableObjectTree _controlTreeViewAssessmentItems;
		private GroupBox _groupBoxAssessmentItem;
		private Lib.ControlNumberNameDescription _controlNumberNameDescription;

		#endregion

		#region Members (Properties)

		public bool IsAssessmentItemSelected
		{
			get { return _controlTreeViewAssessmentItems.Selected != null; }
		}

		private bool IsAssessmentSchemaSelected
		{
			get { return _comboBoxAssessmentSchema.Selected != null; }
		}

		private bool IsProceedingSelected
		{
			get { return _comboBoxProceeding.Selected != null; }
		}

		public Assessment SelectedAssessmentSchema
		{
			get { return _comboBoxAssessmentSchema.Selected as Assessment; }
		}

		public IProceeding SelectedProceeding
		{
			get { return _comboBoxProceeding.Selected as IProceeding; }
		}

		public string ValueDescription
		{
			get { return _controlNumberNameDescription.ValueDescription; }
		}

		public string ValueDescriptionTagsIncluded
		{
			get { return _controlNumberNameDescription.ValueDescriptionTagsIncluded; }
		}

		public string ValueName
		{
			get { return _controlNumberNameDescription.ValueName; }
		}

		public string ValueNumber
		{
			get { return _controlNumberNameDescription.ValueNumber; }
		}

		public string ValueTags
		{
			get { return _controlNumberNameDescription.ValueTags; }
			set { _controlNumberNameDescription.ValueTags = value; }
		}

		#endregion

		#region Members (Methods)

		[AddData(AddDataEnum.Range)]
		public void Add(IEnumerable<Assessment> assessmentSchemes)
		{
			Condition.ArgumentIsNotNull(assessmentSchemes, nameof(assessmentSchemes));

			// Deleted and unnamed schemes are dropped, e.g. [deleted A, B with empty name, C]
			// leaves only C, which is also selected as the first remaining one.
			Assessment[] enabledAssessmentSchemes = assessmentSchemes.Where(as_ => !as_.IsDeleted && !string.IsNullOrEmpty(as_.Name)).ToArray();

			_comboBoxAssessmentSchema.Add(enabledAssessmentSchemes);

			if (enabledAssessmentSchemes.Any())
				_comboBoxAssessmentSchema.Selected = enabledAssessmentSchemes.First();
		}

		[AddData(AddDataEnum.Range)]
		public void Add(IEnumerable<IProceeding> proceedings)
		{
			Condition.ArgumentIsNotNull(proceedings, nameof(proceedings));

			// Sorted by Number and not auto-selected, so the tree stays empty until a proceeding
			// is chosen.
			IProceeding[] enabledProceedings = proceedings.Where(p => !p.IsDeleted).OrderBy(p => p.Number).ToArray();

			_comboBoxProceeding.Add(enabledProceedings);
		}

		[AddData(AddDataEnum.Range)]
		public void Add(IEnumerable<IAssessmentItemBase> assessmentItems)
		{
			Condition.ArgumentIsNotNull(assessmentItems, nameof(assessmentItems));

			// The window gets the available items whenever one is stored: those of the selected
			// procedure that the tree lacks are the new ones (whole trees are loaded when the
			// procedure changes).
			if (IsProceedingSelected)
			{
				// Only items of the selected proceeding that are assessment items or subordinates
				// are considered; items already in the tree are skipped, and each new one is added
				// and selected, so the last new one ends up selected.
				foreach (IAssessmentItemBase assessmentItemBase in assessmentItems.Where(ai => ai.Proceeding == SelectedProceeding).ToList())
				{
					if (assessmentItemBase.IsAssessmentItem || assessmentItemBase.IsSubordinate)
						UpdateTreeViewAssessmentItems(assessmentItemBase);
				}
			}
		}

		public void Add(IExtensionContext extension)
		{
			Condition.ArgumentIsNotNull(extension, nameof(extension));

			_controlExtensionContextContainer.Add(extension);
		}

		/// <summary>
		/// Accepts only IAssessmentItem arguments and the formats "fNumber" and "fName"; any other
		/// format, including null, reaches the default branch and throws ArgumentException.
		/// </summary>
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			IAssessmentItem assessmentItem = arg as IAssessmentItem;

			if (assessmentItem == null)
				throw new ArgumentException(Lib.Properties.Resources.MessageInvalidFormatObject);

			switch (format)
			{
				case "fNumber":
					return assessmentItem.Number;
				case "fName":
					return assessmentItem.Name;
				default:
					throw new ArgumentException(string.Format(Lib.Properties.Resources.MessageInvalidFormat, format));
			}
		}

		/// <summary>
		/// Only proceedings are handled; an element of any other type is ignored.
		/// </summary>
		public override void Select(object element)
		{
			if (element is IProceeding proceeding)
				SelectProceeding(proceeding);
		}

		/// <summary>
		/// assessmentItem must not be null. The proceeding is switched first so the tree holds that
		/// proceeding's items; the schema is applied only if the item was found in the tree and the
		/// schema is in the combo box.
		/// </summary>
		public void Select(IAssessmentItemBase assessmentItem, Assessment assessmentSchema = default(Assessment))
		{
			if (SelectedProceeding != assessmentItem.Proceeding)
				SelectProceeding(assessmentItem.Proceeding);

			if (_controlTreeViewAssessmentItems.Contains(assessmentItem))
			{
				_controlTreeViewAssessmentItems.Select(assessmentItem);

				if (assessmentSchema != null && _comboBoxAssessmentSchema.Contains(assessmentSchema))
					_comboBoxAssessmentSchema.Selected = assessmentSchema;
			}
		}

		/// <summary>
		/// Maps indices 1 to 5 to the proceeding box, tree, common data editor, schema box and
		/// context container; any other index returns false.
		/// </summary>
		protected override bool SelectControl(int index)
		{
			if (index == 1)
			{
				_comboBoxProceeding.Focus();
				return true;
			}

			if (index == 2)
			{
				_controlTreeViewAssessmentItems.Focus();
				return true;
			}

			if (index == 3)
			{
				_controlNumberNameDescription.Focus();
				return true;
			}

			if (index == 4)
			{
				_comboBoxAssessmentSchema.Focus();
				return true;
			}

			if (index == 5)
			{
				_controlExtensionContextContainer.Focus();
				return true;
			}

			return false;
		}

		#endregion

		#region Management (Constructor & Destructor)

		/// <summary>
		/// Handlers are attached after InitializeComponent because the controls only exist from
		/// then on.
		/// </summary>
		public FormGeneralizedAssetsAccountingManagement() : base()
		{
			InitializeComponent();

			// wire up events

			Shown += FormManagement_Shown;
			KeyDown += FormManagement_KeyDown;

			_comboBoxProceeding.SelectedChanged += ComboBoxProceeding_SelectedChanged;

			_controlNumberNameDescription.Changed += ControlNumberNameDescription_Changed;

			_comboBoxAssessmentSchema.SelectedChanged += ComboBoxAssessmentSchema_SelectedChanged;

			_controlTreeViewAssessmentItems.Changed += ControlTreeViewAssessmentItems_Changed;
			_controlTreeViewAssessmentItems.Demand += ControlTreeViewAssessmentItems_Demand;

			_controlExtensionContextContainer.Changed += ControlExtensionContextContainer_Changed;
			_controlExtensionContextContainer.StateChanged += ControlExtensionContextContainer_StateChanged;

			_controlNumberNameDescription.DemandEditTags += ControlNumberNameDescription_DemandEditTags;
		}

		#endregion

		#region Management (Event Handling)

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			if (GetAreAnyChanges())
			{
				// No is the default button. On Yes, the common data editor is cleared and the
				// extension contexts are cancelled.
				if (MessageBox.Show(Resources.QuestionTextDiscardChanges, Resources.QuestionCaptionDiscardChanges, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_controlNumberNameDescription.Clear();
					_controlExtensionContextContainer.Cancel();
				}
			}
		}

		/// <summary>
		/// The two parts are saved independently: common data can be stored while unsavable context
		/// changes stay pending, and vice versa.
		/// </summary>
		private void ButtonSave_Click(object sender, EventArgs e)
		{
			// Save common data ...

			if (_controlNumberNameDescription.Savable)
			{
				OnDemandSaveCommonData();

				UpdateButtons();
				UpdateStatus(string.Empty);
			}

			// ... and context data

			if (_controlExtensionContextContainer.Savable)
				_controlExtensionContextContainer.Save();
		}

		private void ComboBoxAssessmentSchema_SelectedChanged(object sender, EventArgs e)
		{
			// Both selections are required because the link pairs the current item with the
			// schema.
			if (IsAssessmentSchemaSelected && IsAssessmentItemSelected)
			{
				OnDemandBalances();

				UpdateContexts(new AssessmentItemAssessmentSchemaLink(_currentAssessmentItem, SelectedAssessmentSchema));
			}
		}

		private void ComboBoxProceeding_SelectedChanged(object sender, EventArgs e)
		{
			// The tree is cleared even when the selection becomes empty; KnownObjects is only
			// replaced when a proceeding is selected.
			_controlTreeViewAssessmentItems.Clear();

			if (IsProceedingSelected)
			{
				Context = SelectedProceeding;

				UpdateTreeViewAssessmentItems();

				_controlNumberNameDescription.KnownObjects = SelectedProceeding.GetAssessmentItems().Cast<INumberNameDescriptionObject>().Concat(SelectedProceeding.GetExclusiveInventoryCards().Cast<INumberNameDescriptionObject>());
			}
		}

		private void ControlExtensionContextContainer_Changed(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		private void ControlExtensionContextContainer_StateChanged(object sender, TypedEventArgs<IExtensionContext> e)
		{
			UpdateButtons();
			// The argument is cast to IExtensionStatus, so every context raising StateChanged must
			// implement it or an InvalidCastException is thrown.
			UpdateStatus(((IExtensionStatus)e.Argument).Status);
		}

		private void ControlNumberNameDescription_Changed(object sender, EventArgs e)
		{
			UpdateButtons();
			// Empty when nothing is modified or the edit is savable; otherwise, e.g. a modified
			// unsavable edit, the status reads the item caption, ": " and the editor's reason.
			UpdateStatus(!_controlNumberNameDescription.Modified || _controlNumberNameDescription.Savable ? string.Empty : Resources.CaptionAssessmentItem + ": " + _controlNumberNameDescription.StatusNotSavable);
		}

		private void ControlNumberNameDescription_DemandEditTags(object sender, EventArgs e)
		{
			DemandEditTags?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The pending edit of the previous item is handled before _currentAssessmentItem is
		/// reassigned; in the other order, the save would go to the newly selected item.
		/// </summary>
		private void ControlTreeViewAssessmentItems_Changed(object sender, EventArgs e)
		{
			// Save update of common data in an old one.

			if (_currentAssessmentItem != null && _controlNumberNameDescription.Modified)
			{
				// Yes is the default here. If the edit is not savable, the user is only told that
				// it is discarded, and Set below overwrites it.
				if (_controlNumberNameDescription.Savable && MessageBox.Show(Resources.QuestionTextSaveChangesCommonData, Lib.Properties.Resources.CaptionAssessmentItem, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					OnDemandSaveCommonData();
				else if (!_controlNumberNameDescription.Savable)
					MessageBox.Show(Resources.MessageDiscardChangesCommonData, Lib.Properties.Resources.CaptionAssessmentItem, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			// Update available data from a new selection in an old one.

			if (IsAssessmentItemSelected)
			{
				_currentAssessmentItem = (IAssessmentItemBase) _controlTreeViewAssessmentItems.Selected;

				_controlNumberNameDescription.Set(_currentAssessmentItem, GetCurrentRawTags());

				if (IsAssessmentSchemaSelected)
				{
					OnDemandBalances();

					UpdateContexts(new AssessmentItemAssessmentSchemaLink(_currentAssessmentItem, SelectedAssessmentSchema));
				}
			}
		}

		/// <summary>
		/// ThreadSafe runs the update on the form's thread even if Demand is raised on another one.
		/// </summary>
		private void ControlTreeViewAssessmentItems_Demand(object sender, TypedEventArgs<object> e)
		{
			// Update extension contexts.

			if (IsAssessmentSchemaSelected)
				ThreadSafe(() => _controlExtensionContextContainer.UpdateExtensions(false));
		}

		private void FormManagement_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyData includes modifiers, so only the exact combinations Shift+Esc (reset) and
			// Alt+Enter (save, only while Save is enabled) react.
			switch (e.KeyData)
			{
				case Keys.Shift | Keys.Escape:
					ButtonCancel_Click(this, EventArgs.Empty);
					break;
				case Keys.Alt | Keys.Enter:
					if (_buttonSave.Enabled)
						ButtonSave_Click(this, EventArgs.Empty);
					break;
			}
		}

		private void FormManagement_Shown(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		#endregion

		#region Management (Methods)

		private bool GetAreAnyChanges()
		{
			return _controlNumberNameDescription.Modified || _controlExtensionContextContainer.Modified;
		}

		private string GetCurrentRawTags()
		{
			// _currentAssessmentItem must be the concrete AssessmentItemBase class, or the cast
			// throws.
			return ((AssessmentItemBase) _currentAssessmentItem).TagsToString();
		}

		private bool GetIsSavable()
		{
			// True if either part is savable while the other is unmodified, or both are savable.
			// For example, savable common data with unsavable modified contexts gives false.
			return _controlNumberNameDescription.Savable && !_controlExtensionContextContainer.Modified || _controlExtensionContextContainer.Savable && !_controlNumberNameDescription.Modified || _controlNumberNameDescription.Savable && _controlExtensionContextContainer.Savable;
		}

		private void OnDemandBalances()
		{
			DemandBalances?.Invoke(this, new TypedEventArgs<IAssessmentItemBase>(_currentAssessmentItem));
		}

		private void OnDemandSaveCommonData()
		{
			// Without a subscriber nothing happens. Otherwise the editor is reloaded and the tree
			// refreshed so the stored number and name show.
			if (_controlNumberNameDescription.Savable && DemandSaveCommonData != null)
			{
				DemandSaveCommonData(this, new TypedEventArgs<IAssessmentItemBase>(_currentAssessmentItem));

				_controlNumberNameDescription.Set(_currentAssessmentItem, GetCurrentRawTags());

				_controlTreeViewAssessmentItems.Refresh();
			}
		}

		private void SelectProceeding(IProceeding proceeding)
		{
			if (_comboBoxProceeding.Contains(proceeding))
				_comboBoxProceeding.Selected = proceeding;
		}

		/// <summary>
		/// Invoke blocks until the delegate has run on the form's thread.
		/// </summary>
		private void ThreadSafe(MethodInvoker invoker)
		{
			if (InvokeRequired)
				Invoke(invoker);
			else
				invoker();
		}

		private void UpdateButtons()
		{
			_buttonSave.Enabled = GetIsSavable();
			// Reset is enabled for any modification, savable or not.
			_buttonCancel.Enabled = GetAreAnyChanges();
		}

		/// <summary>
		/// The form's Context switches from the proceeding to the link. The tree context is cleared
		/// first so the previous item and schema do not linger.
		/// </summary>
		private void UpdateContexts(AssessmentItemAssessmentSchemaLink assessmentItemSchemaLink)
		{
			Context = assessmentItemSchemaLink;

			_controlTreeViewAssessmentItems.Context.Clear();
			_controlTreeViewAssessmentItems.Context.Set(assessmentItemSchemaLink.AssessmentItem);
			_controlTreeViewAssessmentItems.Context.Set(assessmentItemSchemaLink.AssessmentSchema);

			_controlExtensionContextContainer.Set(assessmentItemSchemaLink);
		}

		private void UpdateStatus(string status)
		{
			Status = status;
		}

		/// <summary>
		/// The tree is cleared before the full list is added, and the bulk add is wrapped in
		/// BeginUpdate/EndUpdate.
		/// </summary>
		private void UpdateTreeViewAssessmentItems()
		{
			if (IsProceedingSelected)
			{
				_controlTreeViewAssessmentItems.Clear();

				_controlTreeViewAssessmentItems.BeginUpdate();

				_controlTreeViewAssessmentItems.Add(SelectedProceeding.GetAvailableAssessmentItemsSubordinateIncluded());

				_controlTreeViewAssessmentItems.EndUpdate();
			}
		}

		private void UpdateTreeViewAssessmentItems(IUserDeletableObject assessmentItem)
		{
			// Items already in the tree are ignored; a new item is added and selected.
			if (!_controlTreeViewAssessmentItems.Contains(assessmentItem))
			{
				_controlTreeViewAssessmentItems.Add(assessmentItem);
				_controlTreeViewAssessmentItems.Select(assessmentItem);
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the designer-created components and is disposed only on an explicit
			// dispose.
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGeneralizedAssetsAccountingManagement));
			_panelAssessmentItemCommonData = new Panel();
			_groupBoxAssessmentItem = new GroupBox();
			_controlNumberNameDescription = new Lib.ControlNumberNameDescription();
			_panelButtons = new Panel();
			_flowLayoutPanel = new FlowLayoutPanel();
			_buttonSave = new Button();
			_buttonCancel = new Button();
			_panelRightCenter = new Panel();
			_controlExtensionContextContainer = new ControlExtensionContextContainer();
			_panelAssessment = new Panel();
			_comboBoxAssessmentSchema = new ComboBoxVisibleUniqueObjectExtended();
			_labelAssessment = new Label();
			_panelHeadLeftSide = new Panel();
			_comboBoxProceeding = new ComboBoxVisibleUniqueObjectExtended();
			_labelProceeding = new Label();
			_panelView = new Panel();
			_controlTreeViewAssessmentItems = new ControlUserDeletableObjectTree();
			_panelLeft.SuspendLayout();
			_panelRight.SuspendLayout();
			_panelAssessmentItemCommonData.SuspendLayout();
			_groupBoxAssessmentItem.SuspendLayout();
			_panelButtons.SuspendLayout();
			_flowLayoutPanel.SuspendLayout();
			_panelRightCenter.SuspendLayout();
			_panelAssessment.SuspendLayout();
			_panelHeadLeftSide.SuspendLayout();
			_panelView.SuspendLayout();
			SuspendLayout();
			// 
			// _panelLeft
			// 
			_panelLeft.Controls.Add(_panelView);
			_panelLeft.Controls.Add(_panelHeadLeftSide);
			_panelLeft.Size = new System.Drawing.Size(351, 607);
			// 
			// _splitter
			// 
			_splitter.Location = new System.Drawing.Point(351, 0);
			_splitter.Size = new System.Drawing.Size(4, 607);
			// 
			// _panelRight
			// 
			_panelRight.Controls.Add(_panelRightCenter);
			_panelRight.Controls.Add(_panelButtons);
			_panelRight.Controls.Add(_panelAssessmentItemCommonData);
			_panelRight.Location = new System.Drawing.Point(355, 0);
			_panelRight.Padding = new Padding(0, 0, 8, 0);
			_panelRight.Size = new System.Drawing.Size(536, 607);
			// 
			// _panelAssessmentItemCommonData
			// 
			_panelAssessmentItemCommonData.Controls.Add(_groupBoxAssessmentItem);
			_panelAssessmentItemCommonData.Dock = DockStyle.Top;
			_panelAssessmentItemCommonData.Location = new System.Drawing.Point(0, 0);
			_panelAssessmentItemCommonData.Name = "_panelAssessmentItemCommonData";
			_panelAssessmentItemCommonData.Padding = new Padding(0, 5, 0, 0);
			_panelAssessmentItemCommonData.Size = new System.Drawing.Size(528, 131);
			_panelAssessmentItemCommonData.TabIndex = 0;
			// 
			// _groupBoxAssessmentItem
			// 
			_groupBoxAssessmentItem.Controls.Add(_controlNumberNameDescription);
			_groupBoxAssessmentItem.Dock = DockStyle.Fill;
			_groupBoxAssessmentItem.Location = new System.Drawing.Point(0, 5);
			_groupBoxAssessmentItem.Name = "_groupBoxAssessmentItem";
			_groupBoxAssessmentItem.Padding = new Padding(7, 3, 3, 3);
			_groupBoxAssessmentItem.Size = new System.Drawing.Size(528, 126);
			_groupBoxAssessmentItem.TabIndex = 1;
			_groupBoxAssessmentItem.TabStop = false;
			_groupBoxAssessmentItem.Text = "Bewertungsposten";
			// 
			// _controlNumberNameDescription
			// 
			_controlNumberNameDescription.CaptionNumber = "&Nummer:";
			_controlNumberNameDescription.ContextMain = null;
			_controlNumberNameDescription.DefaultContextMenuStrip = null;
			_controlNumberNameDescription.Dock = DockStyle.Fill;
			_controlNumberNameDescription.EnforceUniqueNumber = true;
			_controlNumberNameDescription.Location = new System.Drawing.Point(7, 16);
			_controlNumberNameDescription.Name = "_controlNumberNameDescription";
			_controlNumberNameDescription.Padding = new Padding(0, 0, 3, 0);
			_controlNumberNameDescription.Size = new System.Drawing.Size(518, 107);
			_controlNumberNameDescription.TabIndex = 1;
			_controlNumberNameDescription.TabStop = false;
			// 
			// _panelButtons
			// 
			_panelButtons.Controls.Add(_flowLayoutPanel);
			_panelButtons.Dock = DockStyle.Bottom;
			_panelButtons.Location = new System.Drawing.Point(0, 567);
			_panelButtons.Name = "_panelButtons";
			_panelButtons.Padding = new Padding(4);
			_panelButtons.Size = new System.Drawing.Size(528, 40);
			_panelButtons.TabIndex = 7;
			_panelButtons.TabStop = true;
			// 
			// _flowLayoutPanel
			// 
			_flowLayoutPanel.Controls.Add(_buttonSave);
			_flowLayoutPanel.Controls.Add(_buttonCancel);
			_flowLayoutPanel.Dock = DockStyle.Fill;
			_flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
			_flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
			_flowLayoutPanel.Name = "_flowLayoutPanel";
			_flowLayoutPanel.Size = new System.Drawing.Size(520, 32);
			_flowLayoutPanel.TabIndex = 2;
			// 
			// _buttonSave
			// 
			_buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_buttonSave.Location = new System.Drawing.Point(421, 3);
			_buttonSave.Name = "_buttonSave";
			_buttonSave.Size = new System.Drawing.Size(96, 24);
			_buttonSave.TabIndex = 0;
			_buttonSave.Text = "&Übernehmen";
			_buttonSave.UseVisualStyleBackColor = true;
			_buttonSave.Click += ButtonSave_Click;
			// 
			// _buttonCancel
			// 
			_buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_buttonCancel.Location = new System.Drawing.Point(319, 3);
			_buttonCancel.Name = "_buttonCancel";
			_buttonCancel.Size = new System.Drawing.Size(96, 24);
			_buttonCancel.TabIndex = 1;
			_buttonCancel.Text = "&Zurücksetzen";
			_buttonCancel.UseVisualStyleBackColor = true;
			_buttonCancel.Click += ButtonCancel_Click;
			// 
			// _panelRightCenter
			// 
			_panelRightCenter.Controls.Add(_controlExtensionContextContainer);
			_panelRightCenter.Controls.Add(_panelAssessment);
			_panelRightCenter.Dock = DockStyle.Fill;
			_panelRightCenter.Location = new System.Drawing.Point(0, 131);
			_panelRightCenter.Name = "_panelRightCenter";
			_panelRightCenter.Size = new System.Drawing.Size(528, 436);
			_panelRightCenter.TabIndex = 8;
			// 
			// _controlExtensionContextContainer
			// 
			_controlExtensionContextContainer.Dock = DockStyle.Fill;
			_controlExtensionContextContainer.Location = new System.Drawing.Point(0, 39);
			_controlExtensionContextContainer.Name = "_controlExtensionContextContainer";
			_controlExtensionContextContainer.Size = new System.Drawing.Size(528, 397);
			_controlExtensionContextContainer.TabIndex = 3;
			_controlExtensionContextContainer.TabStop = false;
			// 
			// _panelAssessment
			// 
			_panelAssessment.Controls.Add(_comboBoxAssessmentSchema);
			_panelAssessment.Controls.Add(_labelAssessment);
			_panelAssessment.Dock = DockStyle.Top;
			_panelAssessment.Location = new System.Drawing.Point(0, 0);
			_panelAssessment.Name = "_panelAssessment";
			_panelAssessment.Padding = new Padding(5, 0, 5, 0);
			_panelAssessment.Size = new System.Drawing.Size(528, 39);
			_panelAssessment.TabIndex = 2;
			// 
			// _comboBoxAssessmentSchema
			// 
			_comboBoxAssessmentSchema.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_comboBoxAssessmentSchema.Location = new System.Drawing.Point(110, 10);
			_comboBoxAssessmentSchema.MinDropDownWidth = 200;
			_comboBoxAssessmentSchema.Name = "_comboBoxAssessmentSchema";
			_comboBoxAssessmentSchema.SelectedIndex = -1;
			_comboBoxAssessmentSchema.Size = new System.Drawing.Size(409, 21);
			_comboBoxAssessmentSchema.TabIndex = 6;
			_comboBoxAssessmentSchema.TabStop = false;
			// 
			// _labelAssessment
			// 
			_labelAssessment.AutoSize = true;
			_labelAssessment.Location = new System.Drawing.Point(6, 14);
			_labelAssessment.Name = "_labelAssessment";
			_labelAssessment.Size = new System.Drawing.Size(103, 13);
			_labelAssessment.TabIndex = 5;
			_labelAssessment.Text = "Bewertungsschema:";
			// 
			// _panelHeadLeftSide
			// 
			_panelHeadLeftSide.Controls.Add(_comboBoxProceeding);
			_panelHeadLeftSide.Controls.Add(_labelProceeding);
			_panelHeadLeftSide.Dock = DockStyle.Top;
			_panelHeadLeftSide.Location = new System.Drawing.Point(0, 0);
			_panelHeadLeftSide.Name = "_panelHeadLeftSide";
			_panelHeadLeftSide.Padding = new Padding(3);
			_panelHeadLeftSide.Size = new System.Drawing.Size(351, 39);
			_panelHeadLeftSide.TabIndex = 3;
			// 
			// _comboBoxProceeding
			// 
			_comboBoxProceeding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_comboBoxProceeding.Location = new System.Drawing.Point(63, 8);
			_comboBoxProceeding.MinDropDownWidth = 200;
			_comboBoxProceeding.Name = "_comboBoxProceeding";
			_comboBoxProceeding.SelectedIndex = -1;
			_comboBoxProceeding.Size = new System.Drawing.Size(282, 21);
			_comboBoxProceeding.TabIndex = 4;
			_comboBoxProceeding.TabStop = false;
			// 
			// _labelProceeding
			// 
			_labelProceeding.AutoSize = true;
			_labelProceeding.Location = new System.Drawing.Point(6, 12);
			_labelProceeding.Name = "_labelProceeding";
			_labelProceeding.Size = new System.Drawing.Size(56, 13);
			_labelProceeding.TabIndex = 0;
			_labelProceeding.Text = "Verfahren:";
			// 
			// _panelView
			// 
			_panelView.Controls.Add(_controlTreeViewAssessmentItems);
			_panelView.Dock = DockStyle.Fill;
			_panelView.Location = new System.Drawing.Point(0, 39);
			_panelView.Name = "_panelView";
			_panelView.Size = new System.Drawing.Size(351, 568);
			_panelView.TabIndex = 4;
			// 
			// _controlTreeViewAssessmentItems
			// 
			_controlTreeViewAssessmentItems.AutoScroll = true;
			_controlTreeViewAssessmentItems.CheckBoxes = false;
			_controlTreeViewAssessmentItems.ContextMain = null;
			_controlTreeViewAssessmentItems.DefaultContextMenuStrip = null;
			_controlTreeViewAssessmentItems.Dock = DockStyle.Fill;
			_controlTreeViewAssessmentItems.ImageIndex = null;
			_controlTreeViewAssessmentItems.ImageList = null;
			_controlTreeViewAssessmentItems.Location = new System.Drawing.Point(0, 0);
			_controlTreeViewAssessmentItems.Name = "_controlTreeViewAssessmentItems";
			_controlTreeViewAssessmentItems.ReadOnly = false;
			_controlTreeViewAssessmentItems.Size = new System.Drawing.Size(351, 568);
			_controlTreeViewAssessmentItems.TabIndex = 4;
			_controlTreeViewAssessmentItems.TabStop = false;
			// 
			// FormGeneralizedAssetsAccountingManagement
			// 
			ClientSize = new System.Drawing.Size(891, 629);
			Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			MinimumSize = new System.Drawing.Size(860, 600);
			Name = "FormGeneralizedAssetsAccountingManagement";
			Text = "Anlagenbuchhaltung";
			_panelLeft.ResumeLayout(false);
			_panelRight.ResumeLayout(false);
			_panelAssessmentItemCommonData.ResumeLayout(false);
			_groupBoxAssessmentItem.ResumeLayout(false);
			_panelButtons.ResumeLayout(false);
			_flowLayoutPanel.ResumeLayout(false);
			_panelRightCenter.ResumeLayout(false);
			_panelAssessment.ResumeLayout(false);
			_panelAssessment.PerformLayout();
			_panelHeadLeftSide.ResumeLayout(false);
			_panelHeadLeftSide.PerformLayout();
			_panelView.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
