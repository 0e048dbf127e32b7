// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: a column's
// Editor control that holds objects hands the grid the value to store, where a plain control
// hands its text.
namespace C1.Win.C1FlexGrid
{
    public interface IC1EmbeddedEditor
    {
        /// <summary>The value the grid stores in the edited cell when the edit is finished.</summary>
        object C1EditorGetValue();
    }
}
