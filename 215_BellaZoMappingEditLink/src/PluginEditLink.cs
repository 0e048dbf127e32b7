/*
 * Lets a user edit one link's switch and alternative row. PrepareControl loads the model's
 * available rows. FillControl rebuilds the control from the current link's schema rows, account,
 * switch and alternative row. IsModified and IsSavable compare the edited values with the link.
 * Save packs them into link data and saves it through a cloned transaction.
 */
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.EditLink
{
    public sealed class PluginEditLink : TemplatePluginControlContext<ILink, ControlLink>, IPluginMappingControl
    {
	    public PluginEditLink()
	    {
	    Caption  = Properties.Resources.MenuCaption;
	    HelpTopic = "307.html#c1096";
	    }

	    [Requirement]
	    public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }
				
	    #region Implementation of TemplatePluginControlContext

	    protected override void ClearControl()
	    {
		    BaseControl.Clear();
	    }

	    protected override void DefineAccess()
	    {
		    DefineAccess(@"report/Mapping/EditLink", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
	    }

	    protected override void FillControl()
	    {
		    // Drops any rows added earlier, such as those from PrepareControl, so the list holds
		    // only the schema's available rows.
		    BaseControl.Clear();

            BaseControl.AddRange(Current.Schema.GetAvailableRows());
            BaseControl.Account = Current.Account.ToStringRpic();
            BaseControl.LinkSwitch = Current.Switch;
            BaseControl.LinkAlternativeRow = Current.AlternativeRow;
	    }

	    protected override bool IsModified()
	    {
            // Account is left out because it is shown but never saved.
            return
                BaseControl.LinkSwitch != Current.Switch ||
                BaseControl.LinkAlternativeRow != Current.AlternativeRow;
	    }

	    protected override bool IsSavable()
	    {
            // An alternative row is required unless the switch is Never; any other switch with no
            // row selected blocks saving.
            return BaseControl.LinkSwitch == Switch.Never || BaseControl.LinkAlternativeRow != null;
        }

	    protected override void PrepareControl()
	    {
            BaseControl.AddRange(PluginModelFacade.GetAvailable<IRow>());
        }

	    protected override void Save()
	    {
            Switch switchValue = BaseControl.LinkSwitch;
            IRow linkAlternativeRow = BaseControl.LinkAlternativeRow;

            // The edited values are read before the transaction starts, so the saved data matches
            // the control at the moment Save is called.
            ILinkData data = new LinkData(Current, switchValue, linkAlternativeRow);

            PluginTransactionRepeater
                .Clone(Properties.Resources.ActionNameEditLinks)
                .Start(() => PluginModelFacade.Save<ILinkData>(new[] { data }));
	    }

	    #endregion
    }
}
