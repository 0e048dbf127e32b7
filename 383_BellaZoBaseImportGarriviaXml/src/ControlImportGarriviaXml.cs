using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ImportGarriviaXml
{
    /// <summary>
    /// The page of the Garrivia import: the invoice file to read; the accounts and the document
    /// type come from the configuration of client 1, so the page has no settings of its own.
    /// </summary>
    public class ControlImportGarriviaXml : ControlFileIO
    {
        private readonly Label _labelDescription;

        public ControlImportGarriviaXml()
        {
            _labelDescription = new Label
            {
                Dock = DockStyle.Top,
                Height = 48,
                Name = "_labelDescription",
                Text = "Jede Position der Rechnung wird als Buchungskreis mit offenem Posten gebucht. Konten und Belegart stammen aus dem Mandanten 1.",
            };
            _groupBoxSettings.Controls.Add(_labelDescription);
        }
    }
}
