/*
 * Pairs a sortable number and name list of inventory cards with a detail editor for the selected
 * card. Set binds the control to an assessment item, fills the list from its inventory cards and
 * appends each child it later reports through AddedChild. A selection change either asks to
 * discard edits that cannot be saved or raises DemandSave for savable ones, then loads the new
 * card. Modified, Savable and the Value properties go through the editor, and tag editing is
 * passed up through DemandEditTags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib.Properties;

namespace BellaZo.GARVALIA.Lib
{
	public class ControlInventoryCards : ControlStandard
	{
		IContainer components;
		IAssessmentItem _assessmentItem;
		/// <summary>
		/// Card shown in the editor; stays null until the list selection is an assessment item.
		/// </summary>
		IAssessmentItem _currentInventoryCard = null;
		ControlListNumberNameDescriptionObject _controlInventoryCards;
		Splitter _splitter;
		Panel _panelContentRight;
		ControlNumberNameDescription _controlNumberNameDescription;
		Panel _panelTop;

		public ControlInventoryCards()
			: base()
		{
			this.InitializeComponent();
			_controlNumberNameDescription.Changed += new EventHandler(this.ControlNumberNameDescription_Changed);
			_controlInventoryCards.Changed += new EventHandler(this.ControlInventoryCards_Changed);
			this.Disposed += new EventHandler(this.ControlInventoryCards_Disposed);
			_controlNumberNameDescription.EnforceUniqueNumber = true;
			_controlNumberNameDescription.DemandEditTags += new EventHandler(this.ControlNumberNameDescription_DemandEditTags);
		}

		#region Events

		public event EventHandler DemandEditTags;
		public event EventHandler DemandSave;

		#endregion   // Events
		#region Properties
		bool IsInventoryCardSelected
		{
			get
			{
				return _currentInventoryCard != null;
			}
		}

		public override bool Modified
		{
			get
			{
				// With no card selected, the editor's contents never count as a change.
				return this.IsInventoryCardSelected ? _controlNumberNameDescription.Modified : false;
			}
		}

		public override bool Savable
		{
			get
			{
				return _controlNumberNameDescription.Savable;
			}
		}

		public IAssessmentItem SelectedInventoryCard
		{
			get
			{
				return _currentInventoryCard;
			}
		}

		public string ValueDescription
		{
			get
			{
				return _controlNumberNameDescription.ValueDescription;
			}
			set
			{
				_controlNumberNameDescription.ValueDescription = value;
			}
		}

		public string ValueDescriptionTagsIncluded
		{
			get
			{
				return _controlNumberNameDescription.ValueDescriptionTagsIncluded;
			}
		}

		public string ValueName
		{
			get
			{
				return _controlNumberNameDescription.ValueName;
			}
			set
			{
				_controlNumberNameDescription.ValueName = value;
			}
		}

		public string ValueNumber
		{
			get
			{
				return _controlNumberNameDescription.ValueNumber;
			}
			set
			{
				_controlNumberNameDescription.ValueNumber = value;
			}
		}

		public string ValueTagsAsString
		{
			get
			{
				return _controlNumberNameDescription.ValueTags;
			}
			set
			{
				_controlNumberNameDescription.ValueTags = value;
			}
		}
		#endregion   // Properties
		#region Event Handlers
		void ControlNumberNameDescription_DemandEditTags(object sender, EventArgs e)
		{
			if (this.DemandEditTags != null)
			{
				this.DemandEditTags(this, EventArgs.Empty);
			}
		}
		#endregion   // Event Handlers
		#region Methods

		/// <summary>
		/// Only the editor is emptied; the list, its selection and the current card stay as they
		/// are.
		/// </summary>
		public override void Clear()
		{
			_controlNumberNameDescription.Clear();
		}

		void OnDemandSave()
		{
			if (this.DemandSave != null)
			{
				this.DemandSave(this, EventArgs.Empty);
			}
		}
		#region EventHandlers
		void AssessmentItem_AddedChild(object sender, TypedEventArgs<IAssessmentItemBase> e)
		{
			_controlInventoryCards.AddRange(new IAssessmentItemBase[] { e.Argument });
		}

		void ControlInventoryCards_Changed(object sender, EventArgs e)
		{
			// Unsaved changes that cannot be saved trigger a prompt to discard them. Discarding
			// goes on to load the newly selected card; Cancel returns and keeps the edits.
			if (this.Modified && !this.Savable)
			{
				if (MessageBox.Show(BellaZo.GARVALIA.Lib.Properties.Resources.QuestionDiscardChanges, BellaZo.GARVALIA.Lib.Properties.Resources.CaptionInventoryCard, MessageBoxButtons.OKCancel)
					== DialogResult.OK)
				{
					_controlNumberNameDescription.Clear();
				}
				else
				{
					return;
				}
			}
			else if (this.Modified && this.Savable)
			{
				// Subscribers must save during this event, because the editor is loaded with the
				// newly selected card right after it returns.
				this.OnDemandSave();
			}
			// A selection that is not an assessment item, such as none, leaves the previous card
			// and the editor untouched.
			if (_controlInventoryCards.Selected is IAssessmentItem)
			{
				_currentInventoryCard = (IAssessmentItem)_controlInventoryCards.Selected;
				_controlNumberNameDescription.Set(_currentInventoryCard, _currentInventoryCard == null ? null : _currentInventoryCard.TagsToString());
			}
		}

		/// <summary>
		/// Reloads the editor from the current card, replacing any pending edits, so changes made
		/// to the card elsewhere become visible.
		/// </summary>
		public void UpdateViewSelectedInventoryCard()
		{			
			_controlNumberNameDescription.Set(_currentInventoryCard, _currentInventoryCard == null ? null : _currentInventoryCard.TagsToString());
		}

		void ControlInventoryCards_Disposed(object sender, EventArgs e)
		{
			// Detaches from the bound item so it stops calling into this control once disposed.
			if (_assessmentItem != null)
			{
				_assessmentItem.AddedChild -= new EventHandler<TypedEventArgs<IAssessmentItemBase>>(AssessmentItem_AddedChild);
			}
		}

		void ControlNumberNameDescription_Changed(object sender, EventArgs e)
		{
			this.OnChanged();
		}
		#endregion // EventHandlers

		/// <summary>
		/// Gives the editor the cards as its known objects; the list itself is filled only through
		/// Set.
		/// </summary>
		public void Add(IEnumerable<IAssessmentItem> inventoryCards)
		{
			_controlNumberNameDescription.KnownObjects = inventoryCards;
		}

		public void Set(IAssessmentItem assessmentItem)
		{
			Condition.ArgumentIsNotNull(assessmentItem, "assessmentItem");

			// Unsubscribing first means rebinding, even to the same item, leaves exactly one
			// AddedChild handler, and a replaced item no longer adds rows here.
			if (_assessmentItem != null)
			{
				_assessmentItem.AddedChild -= new EventHandler<TypedEventArgs<IAssessmentItemBase>>(AssessmentItem_AddedChild);
			}
			_assessmentItem = assessmentItem;
			_assessmentItem.AddedChild += new EventHandler<TypedEventArgs<IAssessmentItemBase>>(AssessmentItem_AddedChild);
			this.BuildControlInventoryCards();
		}

		void BuildControlInventoryCards()
		{
			// The list is rebuilt from scratch, so cards from a previously bound item do not
			// remain.
			_controlInventoryCards.Clear();
			_controlInventoryCards.AddRange(_assessmentItem.GetInventoryCards());
		}

		#endregion // Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._controlInventoryCards = new ControlListNumberNameDescriptionObject();
			this._splitter = new System.Windows.Forms.Splitter();
			this._panelContentRight = new System.Windows.Forms.Panel();
			this._controlNumberNameDescription = new ControlNumberNameDescription();
			this._panelTop = new System.Windows.Forms.Panel();
			this._panelContentRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// _controlInventoryCards
			// 
			this._controlInventoryCards.AllowSort = true;
			this._controlInventoryCards.CheckBoxes = false;
			this._controlInventoryCards.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[2];
			this._controlInventoryCards.ColumnCaptions = new string[] {
        "Nummer",
        "Name"};
			this._controlInventoryCards.ColumnCount = 2;
			this._controlInventoryCards.ColumnFormats = new string[] {
        "number",
        "name"};
			this._controlInventoryCards.ColumnNames = new string[] {
        "number",
        "name"};
			this._controlInventoryCards.ColumnWidths = new int[] {
        60,
        60};
			this._controlInventoryCards.ContextMain = null;
			this._controlInventoryCards.DefaultContextMenuStrip = null;
			this._controlInventoryCards.Dock = System.Windows.Forms.DockStyle.Left;
			this._controlInventoryCards.Formatter = _controlInventoryCards;
			this._controlInventoryCards.ImageList = null;
			this._controlInventoryCards.Location = new System.Drawing.Point(0, 0);
			this._controlInventoryCards.Name = "_controlInventoryCards";
			this._controlInventoryCards.Selected = null;
			this._controlInventoryCards.Size = new System.Drawing.Size(283, 370);
			this._controlInventoryCards.TabIndex = 0;
			// 
			// _splitter
			// 
			this._splitter.Location = new System.Drawing.Point(283, 0);
			this._splitter.Name = "_splitter";
			this._splitter.Size = new System.Drawing.Size(3, 370);
			this._splitter.TabIndex = 1;
			this._splitter.TabStop = false;
			// 
			// _panelContentRight
			// 
			this._panelContentRight.Controls.Add(this._controlNumberNameDescription);
			this._panelContentRight.Controls.Add(this._panelTop);
			this._panelContentRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelContentRight.Location = new System.Drawing.Point(286, 0);
			this._panelContentRight.Name = "_panelContentRight";
			this._panelContentRight.Size = new System.Drawing.Size(451, 370);
			this._panelContentRight.TabIndex = 2;
			// 
			// _controlNumberNameDescription
			// 
			this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
			this._controlNumberNameDescription.ContextMain = null;
			this._controlNumberNameDescription.DefaultContextMenuStrip = null;
			this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this._controlNumberNameDescription.EnforceUniqueNumber = true;
			this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 24);
			this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
			this._controlNumberNameDescription.Size = new System.Drawing.Size(451, 104);
			this._controlNumberNameDescription.TabIndex = 2;
			// 
			// _panelTop
			// 
			this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelTop.Location = new System.Drawing.Point(0, 0);
			this._panelTop.Name = "_panelTop";
			this._panelTop.Size = new System.Drawing.Size(451, 24);
			this._panelTop.TabIndex = 1;
			// 
			// ControlInventoryCards
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this._panelContentRight);
			this.Controls.Add(this._splitter);
			this.Controls.Add(this._controlInventoryCards);
			this.Name = "ControlInventoryCards";
			this.Size = new System.Drawing.Size(737, 370);
			this._panelContentRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
