/*
 * Edits a single Proceeding through a ControlProceeding hosted in a plugin context. PrepareControl
 * loads the control with known proceedings, auto-generating document types and mandatory clients
 * from the model facade, and FillControl hands it the current proceeding. Modified and savable
 * state are read back from the control. Saving passes the control's proceeding data to the facade
 * inside a named transaction repeater.
 */
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.EditProceeding.Properties;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.GARVALIA.EditProceeding
{
	public sealed class PluginEditProceeding : TemplatePluginControlContext<Proceeding, ControlProceeding>, IPluginExtensionPreferences
	{
		public PluginEditProceeding()
			: base()
		{
			Caption = Resources.Caption;
		}

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		protected override void ClearControl()
		{
			((ControlStandard)BaseControl).Clear();
		}

		protected override void DefineAccess()
		{
			DefineAccess("preferences/garvalia/a-proceeding", Lib.Properties.Resources.AccessCaptionConfigurationProceeding, Lib.Properties.Resources.AccessDescriptionConfigurationProceeding);
		}

		protected override void FillControl()
		{
			BaseControl.Proceeding = Current;
		}

		protected override bool IsModified()
		{
			return ((ControlStandard)BaseControl).Modified;
		}

		protected override bool IsSavable()
		{
			// Savability also requires a modification, so unchanged data cannot be saved even when
			// the control reports it as savable.
			return Modified && ((ControlStandard)BaseControl).Savable;
		}

		protected override void PrepareControl()
		{
			BaseControl.KnownProceedings = PluginModelFacade.GetAvailable<IProceeding>();
			BaseControl.EnforceUniqueNumber = true;

			// Only document types flagged for auto generation are offered, and ToArray evaluates
			// the filter once.
			BaseControl.Add(PluginModelFacade.GetAvailable<IDocumentType>().Where(dt => dt.AutoGeneration).ToArray());
			BaseControl.Add(PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray());
		}

		protected override void Save()
		{
			TrySave(BaseControl.ValueProceedingData);
		}

    	private void TrySave(IProceedingData data)
    	{
			// The facade save runs as the action of a repeater cloned under the save action's
			// name.
			PluginTransactionRepeater.Clone(Resources.SaveActionName).Start(() => {
			{
					PluginModelFacade.Save(data);
			}});
		}
	}
}
