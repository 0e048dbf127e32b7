using System.Collections;
using System.Linq;
using BellaZo.Commitments.Interfaces;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Management
{
    /// <summary>
    /// Opens the commitments window (Buchhaltung > Verpflichtungen): the commitment types and
    /// commitments, and the pages of every commitment panel plugin for the object selected. The
    /// functions that create commitment types, commitments and positions hang themselves into its
    /// menu; Show opens it at a commitment.
    /// </summary>
    public sealed class PluginManagement : PluginFunctionForm<FormManagement>, IPluginManagement
    {
        public PluginManagement()
        {
            // One window only: a commitment to show is selected in the open one.
            MultipleForms = false;
            Caption = Properties.Resources.MenuCaption;
            AccessPath = Constants.ACCESS_MANAGEMENT;
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            MenuPathBase = Constants.MENU_BASE;
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            MenuPath = Constants.MENU_COMMITMENT;
        }

        public void Show(ICommitment commitment)
        {
            Call(new ArrayList { commitment });
        }

        /// <summary>
        /// Hands the window the pages of every commitment panel plugin.
        /// </summary>
        protected override void AddExtensions(FormManagement form)
        {
            foreach (var extension in Kernel.GetPlugins<IPluginCommitmentControl>().SelectMany(p => p.GetExtensions()))
            {
                form.Add(extension);
            }
        }

        protected override void Prepare(FormManagement form)
        {
            form.Add(PluginModelFacade.GetAvailable<ICommitmentType>());
        }
    }
}
