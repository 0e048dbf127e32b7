/*
 * Attaches help to Windows Forms controls, addressing each one as the shared base set by Init
 * followed by the given topic.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.HelpFile
{
    public class PluginHelpFile : Plugin, IPluginHelpFile
    {
        /// <summary>
        /// Static, so all instances share it; it is null until Init runs, and ApplyHelp then uses
        /// the topic alone.
        /// </summary>
        public static string HelpDomain { get; set; }

        public string PathHelpFile { get => HelpDomain; }

        public void ApplyHelp(Control control, string helpTopic)
        {
            var helper = new HelpProvider();
            helper.SetShowHelp(control, true);
            helper.SetHelpNavigator(control, HelpNavigator.Topic);
            // Base and topic are joined as they stand, with no separator added between them.
            helper.HelpNamespace = PathHelpFile + helpTopic;
        }


        public override void Init()
        {
            HelpDomain = @"http://hilfe.example/";
        }
    }
}
