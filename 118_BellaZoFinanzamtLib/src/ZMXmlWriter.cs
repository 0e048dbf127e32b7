/*
 * Fills a ZM XML form template, loaded from an embedded resource, by editing and appending
 * elements in one namespace. Header properties read or overwrite the text of the first element
 * whose id attribute matches. A missing element reads as an empty string, and writes to it are
 * dropped. Subtotals become datarow elements appended under the template's dataset node. ToXml
 * hands back the same live document, so later edits still show in it.
 */
namespace BellaZo.Finanzamt.Lib {
	using System.Collections.Generic;
	using System.Xml;

	public class ZMXmlWriter {
		/// <summary>
		/// Both XPath lookups and new elements use this namespace, so the template must declare it
		/// or no node is found.
		/// </summary>
		private const string _NS = "http://www.lucom.com/ffw/xml-data-1.0.xsd";

		#region Fields

		private readonly XmlDocument _doc;

		#endregion

		#region Constructors

		public ZMXmlWriter() {
			_doc = new XmlDocument();
			// LoadXml throws if the resource text is not well-formed XML.
			_doc.LoadXml(Properties.Resources.ZM);
		}

		#endregion

		#region Properties

		public string Hart {
			get => GetElement("Hart");
			set => SetElement("Hart", value);
		}

		public string Hemail {
			get => GetElement("Hemail");
			set => SetElement("Hemail", value);
		}

		public string Hhausnr {
			get => GetElement("Hhausnr");
			set => SetElement("Hhausnr", value);
		}

		public string Hname {
			get => GetElement("Hname");
			set => SetElement("Hname", value);
		}

		public string HOrt {
			get => GetElement("HOrt");
			set => SetElement("HOrt", value);
		}

		public string Hplz {
			get => GetElement("Hplz");
			set => SetElement("Hplz", value);
		}

		public string Hstrasse {
			get => GetElement("Hstrasse");
			set => SetElement("Hstrasse", value);
		}

		public string Htelefon {
			get => GetElement("Htelefon");
			set => SetElement("Htelefon", value);
		}

		public int Jahr {
			// int.Parse throws when the element is missing, because it then reads as "", or when
			// its text is not numeric; Quart behaves the same.
			get => int.Parse(GetElement("jahr"));
			set => SetElement("jahr", value.ToString());
		}

		public string Knri1 {
			get => GetElement("knri1");
			set => SetElement("knri1", value);
		}

		public string Knri2 {
			get => GetElement("knri2");
			set => SetElement("knri2", value);
		}

		public int Quart {
			get => int.Parse(GetElement("quart"));
			set => SetElement("quart", value.ToString());
		}

		public string Quartal {
			get => GetElement("quartal");
			set => SetElement("quartal", value);
		}

		public string Uemail {
			get => GetElement("Uemail");
			set => SetElement("Uemail", value);
		}

		public string UnternehmerHausnummer {
			get => GetElement("Uhausnr");
			set => SetElement("Uhausnr", value);
		}

		public string UnternehmerName {
			get => GetElement("Uname");
			set => SetElement("Uname", value);
		}

		public string UnternehmerOrt {
			get => GetElement("UOrt");
			set => SetElement("UOrt", value);
		}

		public string UnternehmerPlz {
			get => GetElement("Uplz");
			set => SetElement("Uplz", value);
		}

		public string UnternehmerStrasse {
			get => GetElement("Ustrasse");
			set => SetElement("Ustrasse", value);
		}

		public string Utelefon {
			get => GetElement("Utelefon");
			set => SetElement("Utelefon", value);
		}

		public string Zlnr {
			get => GetElement("zlnr");
			set => SetElement("zlnr", value);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each call appends a new row, so adding the same subtotal twice gives two rows; a
		/// template without a dataset node makes this throw a NullReferenceException.
		/// </summary>
		public void Add(ZMSubtotal subtotal) {
			GetDataSetElement().AppendChild(CreateXml(subtotal));
		}

		public void AddRange(IEnumerable<ZMSubtotal> subtotals) {
			foreach(var subtotal in subtotals) {
				Add(subtotal);
			}
		}

		/// <summary>
		/// Returns the writer's own document, not a copy.
		/// </summary>
		public XmlDocument ToXml() {
			return _doc;
		}

		#endregion

		#region Non-Public Methods

		private XmlElement CreateElement(string id, string value) {
			var element = _doc.CreateElement("element", _NS);
			element.SetAttribute("id", id);
			// Setting InnerXml parses value as markup, so a value containing "<" or "&" either
			// adds nodes or throws.
			element.InnerXml = value;
			return element;
		}

		private XmlElement CreateXml(ZMSubtotal subtotal) {
			var dataRow = _doc.CreateElement("datarow", _NS);
			dataRow.AppendChild(CreateElement("knre1", subtotal.LaenderKennzeichen));
			dataRow.AppendChild(CreateElement("knre2", subtotal.UStIdNr));
			// A fractional amount is rounded to the nearest whole number, with halves going to the
			// even one: 1234.5 gives 1234 and 1235.5 gives 1236.
			dataRow.AppendChild(CreateElement("betrag", System.Convert.ToInt32(subtotal.Bemessungsgrundlage).ToString()));
			dataRow.AppendChild(CreateElement("zeile_m", subtotal.Row.ToString()));
			dataRow.AppendChild(CreateElement("umsatz_art", subtotal.Art.ToString()));
			return dataRow;
		}

		private XmlElement GetDataSetElement() {
			// XPath 1.0 cannot match a default namespace without a prefix, so "xd" is bound to _NS
			// for the query.
			var nsmgr = new XmlNamespaceManager(_doc.NameTable);
			nsmgr.AddNamespace("xd", _NS);
			return (XmlElement)_doc.SelectSingleNode("//xd:dataset", nsmgr);
		}

		private string GetElement(string id) {
			// A missing element gives string.Empty rather than null.
			if(GetNode(id) != null) {
				return GetNode(id).InnerText;
			}
			return string.Empty;
		}

		private XmlNode GetNode(string id) {
			var nsmgr = new XmlNamespaceManager(_doc.NameTable);
			nsmgr.AddNamespace("xd", _NS);
			// The id is inserted between double quotes, and the "//" search returns the first
			// match anywhere in the document.
			return _doc.SelectSingleNode("//xd:element[@id=\"" + id + "\"]", nsmgr);
		}

		private void SetElement(string id, string value) {
			var node = GetNode(id);
			// Writes to an id that is not in the template are ignored without any error.
			if(node != null) {
				node.InnerText = value;
			}
		}

		#endregion
	}
}
