/*
 * Collects the outcome of translating data lines into accounting units: new units with their
 * latest data, data for units that already exist, and per-line errors. The properties return the
 * lists as new arrays. ToUpdate counts the data entries whose unit is not among those to create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Plugins
{
	internal class TranslationResult
	{
		private readonly List<AccountingUnitData> _accountingUnitData = new List<AccountingUnitData>();
		private readonly List<IAccountingUnit> _accountingUnits = new List<IAccountingUnit>();
		/// <summary>
		/// Each error holds the number, the line text and the description, in the order passed to
		/// AddError.
		/// </summary>
		private readonly List<Tuple<Int32, String, String>> _errors = new List<Tuple<Int32, String, String>>();

		public TranslationResult(Int32 dataLines)
		{
			this.DataLines = dataLines;
		}

		public AccountingUnitData[] AccountingUnitData
		{
			get { return this._accountingUnitData.ToArray(); }
		}

		public IAccountingUnit[] AccountingUnitsToCreate
		{
			get { return this._accountingUnits.ToArray(); }
		}

		public Int32 DataLines { get; }

		public Tuple<Int32, String, String>[] Errors
		{
			get { return this._errors.ToArray(); }
		}

		public Int32 ToCreate
		{
			get { return this.AccountingUnitsToCreate.Length; }
		}

		public Int32 ToUpdate
		{
			// Example: one unit added through Add(AccountingUnit) and two data entries for other
			// units give ToCreate 1 and ToUpdate 2.
			get { return this.AccountingUnitData.WhereNot(data => this._accountingUnits.Contains(data.AccountingUnit)).Count(); }
		}

		public void Add(AccountingUnit accountingUnit)
		{
			Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));
			Condition.ArgumentIs(accountingUnit, au => au.GetLast().IsNotNull());
			this._accountingUnits.Add(accountingUnit);
			this._accountingUnitData.Add(accountingUnit.GetLast());
		}

		public void Add(AccountingUnitData accountingUnitData)
		{
			Condition.ArgumentIsNotNull(accountingUnitData, nameof(accountingUnitData));
			// This check runs only against units added before this call, so adding a unit after
			// its data is not caught.
			Condition.ArgumentIs(accountingUnitData, data => !this._accountingUnits.Contains(data.AccountingUnit));
			this._accountingUnitData.Add(accountingUnitData);
		}

		public void AddError(Int32 number, String line, String description)
		{
			this._errors.Add(new Tuple<Int32, String, String>(number, line, description));
		}
	}
}
