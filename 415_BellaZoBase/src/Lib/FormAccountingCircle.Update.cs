namespace BellaZo.Base.Lib
{
    public partial class FormAccountingCircle
    {
        /// <summary>
        /// Brackets a change of the shown circles that is made in several steps (e.g. while they
        /// load in the background): the grid waits with its changes until EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _grid.BeginUpdate();
        }

        public void EndUpdate()
        {
            _grid.EndUpdate();
        }
    }
}
