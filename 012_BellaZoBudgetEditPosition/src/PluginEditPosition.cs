/*
 * Edits a budget position's number, name and description through a base control: FillControl loads
 * Current into it, IsModified compares Current with its entries, and IsSavable requires the
 * control to report sufficient input. Save then builds new position data and persists it through
 * the model facade.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.EditPosition
{
	public sealed class PluginEditPosition : TemplatePluginControlContext<IPosition, BellaZo.Base.Lib.ControlNumberNameDescription>, BellaZo.Budget.Lib.IPluginControl
	{

		/// <include file='documentation.xml' path='PluginEditPositionDocumentation/PluginEditPositionClass[@name="constructor"]/*' />
		public PluginEditPosition()
		{
			Caption  = Properties.Resources.Caption;
			Rank     = 1;
			HelpTopic = "332.html#c1279";
		}

		[RequirementAttribute]
		public IPluginModelFacade PluginModelFacade  { get; set; }

		[RequirementAttribute]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		protected override void ClearControl()
		{
			BaseControl.Clear();
		}

		protected override void DefineAccess()
		{
			DefineAccess(path        : "accounting/budget/edit_position",
			             caption     : Properties.Resources.AccessCaption,
			             description   : Properties.Resources.AccessDescription
			);
		}
		protected override void FillControl()
		{
			BaseControl.Set(Current);
		}

		protected override bool IsModified()
		{
			return Current.IsNumberNameDescriptionModifiedIn(BaseControl);
		}

		protected override bool IsSavable()
		{
			return BaseControl.IsSufficient();
		}

		protected override void Save()
		{
			// Row and limitation are taken unchanged from Current; only number, name and
			// description come from the control.
			var data = new PositionData(
				data : Current,
				row : Current.Row,
				number : BaseControl.DisplayNumber,
				name : BaseControl.DisplayName,
				description : BaseControl.DisplayDescription,
				limitation : Current.Limitation
			);
			Current.Add(data);
			// The repeater is cloned with the save action name, and the facade save runs inside
			// the lambda passed to Start.
			PluginTransactionRepeater
				.Clone(actionName : BellaZo.Budget.EditPosition.Properties.Resources.SaveActionName)
				.Start(()=>PluginModelFacade.Save<IPositionData>(data));
		}
	}
}
