/*
 * Provides the edit page for an account class's number, name and description. These overrides of
 * the template base connect the current account class to a number-name-description control.
 * PrepareControl docks the control, FillControl copies Current into it, and IsModified and
 * IsSavable compare it with Current and check it. Save builds an AccountClassData record from the
 * control's values and runs the save through the transaction repeater. The same permit key is used
 * both to define access and to switch the control to read-only.
 */
using System.Windows.Forms;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditAccountClass {
   /// <summary>management of account classes and groups and account structures</summary>
   public sealed class PluginEditAccountClass : TemplatePluginControlContext<AccountClass, ControlNumberNameDescription>, IPluginManagementControl {

      // creator

      /// <summary>create the instance</summary>
      public PluginEditAccountClass() {
         Caption = Properties.Resources.MenuCaption;
         Rank = 1;
         HelpTopic = "251.html#c989";
      }

      // IPlug

      /// <summary>model access</summary>
      [Requirement]
      public IPluginModelFacade PluginModelFacade {
         get; set;
      }
      /// <summary>transaction repeater</summary>
      [Requirement]
      public IPluginTransactionRepeater PluginTransactionRepeater {
         get; set;
      }

      // protected

      /// <summary>clear the page</summary>
      protected override void ClearControl() {
         BaseControl.Clear();
      }
      /// <summary>define the permits</summary>
      protected override void DefineAccess() {
         // UpdateAccess checks this same key, so both strings must stay identical or the check
         // would refer to a different permit.
         DefineAccess("accounting/management/edit_account_class", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
      }
      /// <summary>fill the page</summary>
      protected override void FillControl() {
         Current.WriteNumberNameDescriptionTo(BaseControl);
      }
      /// <summary>check for modification</summary>
      /// <returns>modification</returns>
      protected override bool IsModified() {
         return Current.IsNumberNameDescriptionModifiedIn(BaseControl);
      }
      /// <summary>check for savable</summary>
      /// <returns>consistence</returns>
      protected override bool IsSavable() {
         return BaseControl.IsSufficient();
      }
      /// <summary>prepare the page</summary>
      protected override void PrepareControl() {
         BaseControl.Dock = DockStyle.Top;
      }
      /// <summary>save the page</summary>
      /// <remarks>if transaction repeated</remarks>
      protected override void Save() {
         // The values are read into locals and a data object first, so the lambda below captures
         // that finished object and does not read the control when the repeater runs it.
         string number = BaseControl.DisplayNumber;
         string name = BaseControl.DisplayName;
         string description = BaseControl.DisplayDescription;
         AccountClassData data = new AccountClassData(Current, number, name, description);
         // The save is handed over as a delegate instead of being called directly, so the cloned
         // repeater, named with the action caption, decides when it runs.
         PluginTransactionRepeater.Clone(Properties.Resources.ActionSaveName).Start(() => PluginModelFacade.Save<AccountClassData> (data));
      }
      /// <summary>update the permits</summary>
      protected override void UpdateAccess() {
         // Without the permit the control stays visible but becomes read-only.
         BaseControl.ReadOnly = !Access("accounting/management/edit_account_class");
      }
   }
}
