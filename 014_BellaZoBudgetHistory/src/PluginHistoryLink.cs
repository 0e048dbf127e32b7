/*
 * Sets up the link history plugin with resource texts and the history/link access path. It adds no
 * GetHandles override, so handle lookup stays with the base class.
 */
using System.Diagnostics.CodeAnalysis;
using MelnoFen.History;
using MelnoFen.History.Classes;
using BellaZo.Budget.History.Properties;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.History
{
    public sealed class PluginHistoryLink : PluginHistoryDeletable<ILink>
    {
        #region Constructors

        public PluginHistoryLink()
        {
            Caption = Resources.CaptionLink;
            Description = Resources.DescriptionLink;
            AccessPath = "history/link";
            AccessName = Resources.AccessCaptionLink;
        }

        #endregion Constructors
    }
}
