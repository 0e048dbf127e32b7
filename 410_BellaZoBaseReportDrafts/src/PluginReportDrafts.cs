/*
 * Adds a report-drafts menu command that hands off to the report protocol plugin and is enabled
 * only for a signed-in user holding the "report/drafts" right. Init registers the menu entry and
 * access rights and re-checks enablement whenever the current user changes.
 */
using System;
using System.Collections;
using MelnoFen.Kernel.Attributes;
using BellaZo;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportDrafts.Properties;

namespace BellaZo.Base.ReportDrafts
{
    public sealed class PluginReportDrafts : PluginFunction
    {

        public PluginReportDrafts()
        {
            Caption = Resources.MenuCaption;
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginReportProtocol PluginReportProtocol { get; set; }

        public override bool Enabled 
        {
            // The null check runs first, so Access is never consulted when nobody is signed in.
            get { return PluginAuth.Current != null && PluginAuth.Access("report/drafts"); }
            // Enablement is always computed, so any assignment throws.
            protected set { throw new NotSupportedException(); }
        }

        public override void Call(ArrayList context)
        {
            PluginReportProtocol.ReportDrafts();
        }

        public override void Init()
        {
            PluginMenu.Define("/c_reports", Resources.CaptionBase);
            PluginMenu.Register("/c_reports/report-drafts", this);

            PluginAuth.Define("report", Resources.CaptionBase, Resources.DescriptionBase);
            PluginAuth.Define("report/drafts", Resources.AccessCaption, Resources.Description);
            // Raises the enabled-changed notification on every user switch, so the menu re-reads
            // Enabled.
            PluginAuth.CurrentChanged += (sender, args) => OnEnabledChanged();
        }
    }
}
