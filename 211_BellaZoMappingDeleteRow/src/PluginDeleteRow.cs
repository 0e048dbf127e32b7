/*
 * Configures a row delete command with its access path and its menu, confirmation and error texts,
 * and decides which rows it accepts.
 */
using System.Linq;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.DeleteRow {
  public sealed class PluginDeleteRow: TemplatePluginContextFunctionDelete<IRow> {
    public PluginDeleteRow() {
      AccessCaption = Properties.Resources.AccessCaption;
      AccessDescription = Properties.Resources.AccessDescription;
      AccessPath = "report/Mapping/DeleteRow";
      CaptionSingular = Properties.Resources.MenuCaption;
      QuestionCaption = Properties.Resources.QuestionCaption;
      QuestionText = Properties.Resources.QuestionText;
      ErrorCaption = Properties.Resources.ErrorCaption;
      ErrorText = Properties.Resources.ErrorText;
    }

    /// <summary>
    /// True only when the row has a parent and no available row in its schema points to it as its
    /// alternative, so a row without a parent is always rejected.
    /// </summary>
    protected override bool Handle(IRow row) => row.ParentRow != null && row.Schema.GetAvailableRows().All(r => r.AlternativeRow != row);
  }
}
