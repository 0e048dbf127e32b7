using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A window whose grid columns keep their widths (0 or less: hidden), visibility and order per
    /// view, by column name.
    /// </summary>
    public interface ISettingsColumnsBase : ISettingsFormUserViewsBase
    {
        Dictionary<string, int> ColumnsOrder { get; set; }

        Dictionary<string, int> ColumnsWidth { get; set; }

        string[] VisibleColumns { get; set; }
    }
}
