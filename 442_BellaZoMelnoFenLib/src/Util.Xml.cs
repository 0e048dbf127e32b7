using System.Windows.Forms;
using System.Xml;

namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        /// <summary>
        /// Asks for the file (the suggestion as its name), saves the document there and tells the
        /// user so; false when the user cancels.
        /// </summary>
        public static bool SaveXmlWithDialog(XmlDocument xml, string suggestionFileName, string successText, string successCaption)
        {
            Condition.ArgumentIsNotNull(xml, nameof(xml));
            using (var dialog = new SaveFileDialog
            {
                FileName = suggestionFileName,
                DefaultExt = ".xml",
                Filter = "XML-Datei (*.xml)|*.xml",
                OverwritePrompt = true
            })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                xml.Save(dialog.FileName);
            }
            MessageBoxEx.Show(successText, successCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }
    }
}
