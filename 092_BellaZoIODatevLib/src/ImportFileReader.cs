namespace BellaZo.IO.Datev.Lib
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// Reads a whole import text file into its non-empty, trimmed lines. Read errors are shown to
	/// the user instead of being thrown.
	/// </summary>
	public class ImportFileReader
		: IOFileProcessor, IImportFileReader
	{
		#region Contructors *************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportFileReader" /> class.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <exception cref="System.ArgumentException"></exception>
		public ImportFileReader(string file)
			:base (file)
		{
			// Check property values.
			if (!System.IO.File.Exists(file)) { throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessageImportFileNotFound, file)); }
		}
		#endregion Contructors **********************************************



		#region Methods *****************************************************
		/// <summary>
		/// Reads the file.
		/// </summary>
		/// <param name="encoding">The encoding.</param>
		/// <returns></returns>
		public IEnumerable<string> ReadFile(Encoding encoding)
		{
			var lines = new List<string>();

			try
			{
				// Create an instance of StreamReader to read from a file.
				// The using statement also closes the StreamReader.
				using (System.IO.StreamReader sr = new System.IO.StreamReader(this.File, encoding))
				{
					// The reader is used only locally, so the synchronized wrapper only adds
					// locking around the calls.
					System.IO.TextReader reader = System.IO.TextReader.Synchronized(sr);
					String line;

					while ((line = reader.ReadLine()) != null)
					{
						// Whitespace-only lines pass this check and are added as empty strings
						// after trimming.
						if (!String.IsNullOrEmpty(line)) { lines.Add(line.Trim()); }
					}
				}
			}
			catch (Exception e)
			{
				// On failure a message box is shown and the lines read so far are returned, so the
				// caller cannot tell a partial read from a full one.
				System.Windows.Forms.MessageBox.Show(e.Message, Properties.Resources.TextReadingFile, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			return lines;
		}
		#endregion Methods **************************************************
	}
}
