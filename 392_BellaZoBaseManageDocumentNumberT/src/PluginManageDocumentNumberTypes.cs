/*
 * Lets a user view, create and edit document number types in a preferences plugin built on an
 * editable template around ControlDocumentNumberTypes. Prepare fills the control with the types
 * the model facade reports as available and wires its events. The template then uses IsModified
 * and IsSavable, and Save writes the displayed values back through a transaction repeater. New
 * types come from a modal dialog and are saved in one repeated transaction before being added and
 * selected. The access keys defined in DefineAccess are read back in UpdateAccess to switch
 * creating and editing on the control.
 */
namespace BellaZo.Base.ManageDocumentNumberTypes
{
    using Lib;
    
    using global::MelnoFen.Kernel.Attributes;
	
	using BellaZo.MelnoFen.Lib;

	using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Plugin for managing document number types.
    /// </summary>
    public sealed class PluginManageDocumentNumberTypes : TemplatePluginControlEditable<ControlDocumentNumberTypes>, IPluginControlExtensionPreference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginManageDocumentNumberTypes"/> class.
        /// </summary>
        public PluginManageDocumentNumberTypes()
        {
            Caption = Properties.Resources.Caption;
            HelpTopic = "287.html";
        }

        /// <summary>
        /// Gets or sets the plugin model facade.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// Gets or sets the plugin tag collector for tag holder objects.
        /// </summary>
        [Requirement]
        public IPluginTagCollectorTagHolderObjects PluginTagCollectorTagHolderObjects { get; set; }

        /// <summary>
        /// Gets or sets the plugin transaction repeater.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Defines the access.
        /// </summary>
        protected override void DefineAccess()
        {
            // The parent key gets an empty description; the create and edit keys below it are the
            // ones UpdateAccess queries.
            DefineAccess("preferences/document_type", Properties.Resources.Caption, string.Empty);
            DefineAccess("preferences/document_type/create", Properties.Resources.CaptionCreate, Properties.Resources.DescriptionCreate);
            DefineAccess("preferences/document_type/edit", Properties.Resources.CaptionEdit, Properties.Resources.DescriptionEdit);
        }

        /// <summary>
        /// Determines whether the control is modified.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the control is modified; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsModified()
        {
            // With nothing selected no field can differ, so the method falls through to false.
            var lDocumentNumberType = BaseControl.Selected;

            if (lDocumentNumberType != null)
            {
                // Null and empty are folded together on both sides, so a null Description against
                // an empty text box counts as unchanged.
                if ((lDocumentNumberType.Description ?? "") != (BaseControl.DisplayDescription ?? "")) return true;
                if ((lDocumentNumberType.Name ?? "") != (BaseControl.DisplayName ?? "")) return true;
                if ((lDocumentNumberType.Number ?? "") != (BaseControl.DisplayNumber ?? "")) return true;
                // Tags are compared as the string from TagsToString against DisplayTags, without
                // the null folding the other fields get.
                if ((lDocumentNumberType.TagsToString()) != (BaseControl.DisplayTags)) return true;
                if ((lDocumentNumberType.Pattern ?? "") != (BaseControl.DisplayPattern ?? "")) return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the control is savable.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the control is savable; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsSavable()
        {
            // An empty pattern is accepted. A non-empty one must pass
            // DocumentNumberBuilder.IsValidPattern, so a rejected pattern keeps the control
            // unsavable even with a type selected.
            return BaseControl.Selected != null && (string.IsNullOrEmpty(BaseControl.DisplayPattern) || Base.Lib.DocumentNumberBuilder.IsValidPattern(BaseControl.DisplayPattern));
        }

        /// <summary>
        /// Prepares this instance.
        /// </summary>
        protected override void Prepare()
        {
            // The control is filled with the full set of available types once here; types created
            // later reach it through AddAndSelect.
            BaseControl.Add(PluginModelFacade.GetAvailable<IDocumentType>());
            BaseControl.Changed += (e, i) => { OnChanged(); };
            BaseControl.DemandNew += BaseControl_DemandNew;
            BaseControl.DemandEditTags += BaseControl_DemandEditTags;
            BaseControl.DocumentNumberTypeUnSelected += BaseControl_DocumentNumberTypeUnSelected;
        }

        private void BaseControl_DocumentNumberTypeUnSelected(object sender, EventArgs e)
        {
            if (IsModified())
            {
                // The prompt names the type still held in Selected when the unselect event fires,
                // formatted into the resource message.
                AskSaveOrDiscard(string.Format(Properties.Resources.MessagePartProcessChanges, BaseControl.Selected));
            }
        }

        /// <summary>
        /// Resets the control.
        /// </summary>
        public override void Reset()
        {
            BaseControl.Reset();
        }

        /// <summary>
        /// Saves the display values.
        /// </summary>
        protected override void Save()
        {
            // This path updates the selected existing type and passes the flags true and false,
            // where the create path passes true and true. The description slot takes
            // DescriptionTagsIncluded rather than DisplayDescription.
            var data = new DocumentTypeData
                (
                    BaseControl.Selected,
                    BaseControl.DisplayNumber,
                    BaseControl.DisplayName,
                    BaseControl.DescriptionTagsIncluded,
                    BaseControl.DisplayPattern,
                    true,
                    false
                );

            // Clone yields a repeater labelled with the action name, and Start runs the save
            // lambda under it.
            PluginTransactionRepeater.Clone(Properties.Resources.ActionNameSaveDocumentNumberType).Start
            (
                () => PluginModelFacade.Save(new[] { data })
            );
        }

        /// <summary>
        /// Un-prepares this instance.
        /// </summary>
        protected override void UnPrepare()
        {
            BaseControl.Changed -= BaseControl_Changed;
            BaseControl.DemandEditTags -= BaseControl_DemandEditTags;
            BaseControl.DemandNew -= BaseControl_DemandNew;
        }

        /// <summary>
        /// Updates the controls according to the access.
        /// </summary>
        protected override void UpdateAccess()
        {
            // Each right is checked against its own key, so a user may hold create without edit or
            // edit without create.
            BaseControl.AllowCreate = Access("preferences/document_type/create");
            BaseControl.AllowEdit = Access("preferences/document_type/edit");
        }

        private void BaseControl_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void BaseControl_DemandNew(object sender, EventArgs e)
        {
            // The sender is cast to the control type, so this handler expects to be raised by a
            // ControlDocumentNumberTypes.
            var lControl = (ControlDocumentNumberTypes)sender;
            var lForm = new FormCreateDocumentNumberType();

            // Cancelling or closing the dialog returns here without creating anything.
            if (lForm.ShowDialog(lControl.FindForm()) != DialogResult.OK)
            {
                return;
            }

            // A fresh DocumentType is paired with the dialog values. Unlike Save, the description
            // slot here gets the plain DisplayDescription.
            var lDocumentNumberType = new DocumentType();
            var lData = new DocumentTypeData
                (
                    lDocumentNumberType,
                    lForm.DisplayNumber,
                    lForm.DisplayName,
                    lForm.DisplayDescription,
                    lForm.DisplayPattern,
                    true,
                    true
                );

            // Start returns a bool, and the new type is put into the control only when it reports
            // true. A failed transaction leaves the list unchanged.
            if (PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreateDocumentNumberType).Start
                (
                    () => Save(lDocumentNumberType, lData)
                )
            )
            {
                AddAndSelect(lControl, lDocumentNumberType);
            }
        }

        private static void AddAndSelect(ControlDocumentNumberTypes control, DocumentType documentType)
        {
            // Add takes a collection, like the call in Prepare. The new type is then made the
            // selection.
            control.Add(new List<IDocumentType> { documentType });
            control.Selected = documentType;
        }

        private void BaseControl_DemandEditTags(object sender, EventArgs e)
        {
            var lDocumentNumberType = BaseControl.Selected;

            if (lDocumentNumberType != null)
            {
                // The dialog receives the tags the collector lists for the selected type and the
                // pool of tags across all available types. Both are materialized to arrays.
                DialogSetTagsSupporter.AssignTags(BaseControl, PluginTagCollectorTagHolderObjects.GetProgrammaticallyTags(lDocumentNumberType).ToArray(), PluginModelFacade.GetAvailable<IDocumentType>().GetAvailableTags().ToArray());
            }
        }

        private void Save(IDocumentType documentType, DocumentTypeData data)
        {
            // The type object is saved first and its data record second. Both calls run inside the
            // single repeater call made in BaseControl_DemandNew.
            PluginModelFacade.Save(new[] { documentType });
            PluginModelFacade.Save(new[] { data });
        }
    }
}
