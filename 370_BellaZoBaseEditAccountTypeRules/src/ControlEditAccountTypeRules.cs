/*
 * Shows account types in a three-column checkable list and supplies that list's cell text by
 * acting as its formatter. The column formats fNumber, fName and fDescription select the branch in
 * Format. The description appears only for checked types and counts available account entries
 * typed as the current AccountType. Callers fill the list with AddRange, mark rows with SetChecked
 * and read them with GetChecked, while list changes are passed on through OnChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.EditAccountTypeRules.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditAccountTypeRules
{
	public sealed partial class ControlEditAccountTypeRules: ControlStandard, ICustomFormatter
	{
		public ControlEditAccountTypeRules()
		{
			InitializeComponent();

			// Must follow InitializeComponent, which sets Formatter to null.
			this._controlAccountTypeList.Formatter = this;
		}

		public IAccountType AccountType
		{
			get;
			set;
		}

		public void AddRange(IEnumerable<IAccountType> accountTypes)
		{
			_controlAccountTypeList.AddRange(accountTypes);
		}

		public void Clear()
		{
			_controlAccountTypeList.Clear();
			AccountType = null;
		}

		public String Format(String format, Object arg, IFormatProvider formatProvider)
		{
			// Any argument that is not an IAccountType throws InvalidCastException here.
			IAccountType accountType = (IAccountType)arg;

			switch (format)
			{
				case "fNumber":
				{
					return ((INumberNameDescriptionObject)accountType).Number;
				}

				case "fName":
				{
					return ((INumberNameDescriptionObject)accountType).Name;
				}

				case "fDescription":
				{
					if (GetChecked().Contains(accountType) == false)
					{
						return String.Empty;
					}
					break;
				}

				default:
				{
					return String.Empty;
				}
			}

			// Counts the entries in every available account's set whose Type is the same object as
			// AccountType; both sides are interfaces, so == compares references, not Equals.
			List<IAccount> items = accountType.GetAvailableAccounts().SelectMany(a => a.GetSet().Where(a2 => a2.Type == AccountType)).ToList();
			if (items.Any() == false)
			{
				return Resources.DisplayDescriptionTextNoneAssignments;
			}
			// For example, two matching entries give the assignments text formatted with 2.
			return String.Format(Resources.DisplayDescriptionTextAssignments, items.Count);
		}
		
		public IEnumerable<IAccountType> GetChecked()
		{
			return _controlAccountTypeList.GetChecked().Cast<IAccountType>();
		}

		public void SetChecked(IEnumerable<IAccountType> accountTypes)
		{
			_controlAccountTypeList.SetChecked(accountTypes);
		}

		private void _controlAccountTypeList_Changed(Object sender, EventArgs e)
		{
			OnChanged();
		}
	}
}
