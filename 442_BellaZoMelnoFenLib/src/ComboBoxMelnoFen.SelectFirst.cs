namespace BellaZo.MelnoFen.Lib
{
    public partial class ComboBoxMelnoFen
    {
        /// <summary>
        /// Selects the first entry; an empty box stays without selection.
        /// </summary>
        public void SelectFirst()
        {
            if (Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }
    }
}
