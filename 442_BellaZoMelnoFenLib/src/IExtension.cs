using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A page that a plugin adds to a window: caption, control and rank among the pages.
    /// </summary>
    public interface IExtension
    {
        string Caption { get; }

        Control Control { get; }

        int Rank { get; }
    }
}
