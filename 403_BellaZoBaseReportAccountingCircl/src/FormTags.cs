/*
 * Lists accounting-circle tags in a window: the form acts as the list's own formatter, Add fills
 * the list, and Format supplies each cell's text by matching the column name it receives as the
 * format string.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;


using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;


namespace BellaZo.Base.ReportAccountingCircleTags
{
	public partial class FormTags : FormStandard, ICustomFormatter
	{
		public FormTags()
		{
			InitializeComponent();
			
			// Set after InitializeComponent, which assigns a null formatter.
			_controlList.Formatter = this;
			
			_buttonClose.Click += delegate { this.Close(); };
		}
		
		
		public void Add(List<Tag<AccountingCircle>> tags)
		{
			_controlList.AddRange(tags);
			// The context is taken from the first tag only, so an empty list leaves it unset.
			if (tags.Count > 0) _controlList.Context.Set(tags.First().Target);
		}
		
		
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// Throws if the list passes anything other than a tag.
			var tag = (Tag<AccountingCircle>)arg;			
			if (format == _controlList.ColumnNames[0]) return tag.UserFriendlyDescription;
			if (format == _controlList.ColumnNames[1]) return tag.TimeCreation.ToString("G");
			if (format == _controlList.ColumnNames[2]) return tag.UserCreation.Login + ", " + tag.UserCreation.Name;
			// Deletion columns stay blank for tags that are not deleted.
			if (format == _controlList.ColumnNames[3] && tag.IsDeleted) return tag.TimeDeletion.ToString("G");
			if (format == _controlList.ColumnNames[4] && tag.IsDeleted) return tag.UserDeletion.Login + ", " + tag.UserDeletion.Name;
			return string.Empty;
		}
	}
}
