using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The MDI main window service.
    /// </summary>
    public interface IPluginMdi : IPlugin
    {
        FormStandard ActiveFormStandard { get; set; }

        Form MdiParent { get; }

        void SetBoundsToVisibleScreen();
    }
}
