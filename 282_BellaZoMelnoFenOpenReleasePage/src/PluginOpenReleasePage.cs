/*
 * Adds a menu entry that opens a release web page, with its image and caption taken from
 * resources. Init places the entry under a help menu, and Call opens the page. PluginMenu must be
 * assigned before Init runs.
 */
using System.Collections;
using System.Diagnostics;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.OpenReleasePage.Properties;

namespace BellaZo.MelnoFen.OpenReleasePage
{
    public sealed class PluginOpenReleasePage : PluginFunction
    {
        public PluginOpenReleasePage()
        {
            this.Image = Resources.Info;
            this.Caption = Resources.Caption;
        }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        public override void Call(ArrayList context)
        {
            // The page address is the base web URL, a slash, the resource-derived id and ".html".
            // The context argument is ignored.
            Process.Start(Util.GetBellaZoBaseWebUrl() + "/" + Util.GetClickOnceUid(Resources.Uid) + ".html");
        }

        public override void Init()
        {
            // The parent "/y_help" path is defined before this function is registered beneath it.
            this.PluginMenu.Define("/y_help", Resources.MenuCaptionBase);
            this.PluginMenu.Register("/y_help/release-page", this);
        }
    }
}
