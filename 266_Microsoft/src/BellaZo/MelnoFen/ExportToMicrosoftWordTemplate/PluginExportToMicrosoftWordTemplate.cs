/*
 * Fills a Word template from name/value pairs and shows the result in a visible Word window. The
 * XML overload and the two-argument overload pass their input on to the three-argument overload.
 * That overload starts Word through COM, creates a document from the template and writes each
 * value into the fields of the bookmark with the same name. Handle tells whether a template file
 * suits this plugin.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace BellaZo.MelnoFen.ExportToMicrosoftWordTemplate
{
	public sealed class PluginExportToMicrosoftWordTemplate : Plugin, IPluginOfficeExport
	{
		public void Export(XmlDocument xml, FileInfo template)
		{
			if (xml == null)
			{
				throw new ArgumentNullException("xml");
			}
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}
			StringDictionary stringDictionary = new StringDictionary();
			foreach (XmlElement element in xml.GetElementsByTagName("field"))
			{
				// StringDictionary keys are case-insensitive, so two field elements with the same
				// name, or names that differ only in case, make Add throw ArgumentException before
				// Word is started.
				stringDictionary.Add(element.GetAttribute("name"), element.GetAttribute("value"));
			}
			Export(stringDictionary, template);
		}

		public void Export(StringDictionary dictionary, FileInfo template)
		{
			Export(dictionary, new List<string>(), template);
		}

		public void Export(StringDictionary dictionary, List<string> list, FileInfo template)
		{
			if (dictionary == null)
			{
				throw new ArgumentNullException("dictionary");
			}
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}
			// Collects, one per line, the name of each bookmark that has no matching key.
			string text = "Nicht belegt:";
			try
			{
				Microsoft.Office.Interop.Word.Application application = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));
				object missing = System.Reflection.Missing.Value;
				object templateName = template.FullName;
				Microsoft.Office.Interop.Word.Document document = application.Documents.Add(ref templateName, ref missing, ref missing, ref missing);
				foreach (Microsoft.Office.Interop.Word.Bookmark bookmark in document.Bookmarks)
				{
					if (dictionary.ContainsKey(bookmark.Name))
					{
						foreach (Microsoft.Office.Interop.Word.Field field in bookmark.Range.Fields)
						{
							try
							{
								// A failure on one field is only traced, so the remaining fields
								// and bookmarks are still filled.
								field.Result.Text = dictionary[bookmark.Name];
							}
							catch (Exception exception)
							{
								Trace.WriteLine(exception);
							}
						}
					}
					else
					{
						text = text + "\n" + bookmark.Name;
					}
				}
				foreach (object field2 in document.Fields)
				{
					((Microsoft.Office.Interop.Word.Field)field2).Result.Calculate();
				}
				application.Visible = true;
			}
			catch (Exception ex)
			{
				// Any failure from starting Word onward is shown in a message box and is not
				// rethrown to the caller.
				MessageBox.Show(ex.Message, "Export fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		public bool Handle(FileInfo template)
		{
			// The extension match is exact and case-sensitive: report.doc passes and report.DOC
			// does not, and a file that does not exist fails before the extension is checked.
			return template.Exists && Array.Exists(new string[]
			{
				".dot",
				".doc"
			}, (string s) => s == template.Extension);
		}
	}
}
