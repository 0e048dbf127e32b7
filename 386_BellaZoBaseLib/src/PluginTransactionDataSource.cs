/*
 * Base class for plugins that read accounting circles from a data store and turn them into
 * balances. Init must run first: it sets Namespace, registers any XML Config with PluginDirectData
 * under that Namespace, and sets up the lazy default accounting unit that the loaders need.
 * GetFullBalances and GetSimpleBalances turn each date query into a field query, make one batched
 * call to the subclass's GetAccountingCircles, and add each circle's balances to the original
 * query. The protected statement overload runs one read that returns six tables and builds the
 * object graph in a fixed order; each stage keys its objects by database id for the next stage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public abstract class PluginTransactionDataSource : Plugin,
		IPluginTransactionDataSource
	{
		protected PluginTransactionDataSource()
		{
		}

		/// <summary>
		/// Raw XML text. Init parses and registers it only when it is not null, empty or
		/// whitespace.
		/// </summary>
		protected string Config;

		/// <summary>
		/// Null until Init runs, so CreateAccountingCircle and LoadAccountingRow throw
		/// NullReferenceException if called before Init. The facade lookup runs on the first access
		/// to Value, not in Init.
		/// </summary>
		protected Lazy<IAccountingUnit> DefAccountingUnit;

		/// <summary>
		/// Set by Init to the runtime type's full name. It keys the registered config and every
		/// ExecuteRead call.
		/// </summary>
		protected string Namespace;

		protected abstract string SourceCaption { get; }

		protected abstract string SourceId { get; }

		public abstract AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] queries);

		[Requirement] public IPluginDirectData PluginDirectData { get; set; }

		[Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

		/// <summary>
		/// Begin is replaced by DateTime.MinValue, so circles up to End are fetched from the
		/// earliest record. All account filters are copied, inclusive and exclusive alike.
		/// </summary>
		public virtual FullBalanceResult GetFullBalances(params QueryByDateParameter[] queries)
		{
			Condition.ArgumentIsNotNull(queries, nameof(queries));

			var map = new Dictionary<QueryByDateParameter, QueryByDateFieldParameter>();

			foreach (var parameter in queries)
			{
				var query = new QueryByDateFieldParameter(
					parameter.MandatoryClient,
					parameter.Assessment,
					parameter.TransactionData,
					DateTime.MinValue,
					parameter.End);

				query.AddRange(parameter.GetAccountFilter());
				// If a query appears twice in queries, as judged by the parameter type's equality,
				// Add throws ArgumentException.
				map.Add(parameter, query);
			}

			// All queries are sent in one call. Results are then read back per field query, in the
			// loop below.
			var circleResult = GetAccountingCircles(map.Values.ToArray());

			var result = new FullBalanceResult(queries);

			foreach (var item in map)
			{
				foreach (var accountingCircle in circleResult.GetResults(item.Value))
				{
					// The circle computes balances for the original query, not the field query, so
					// the original Begin still applies there.
					result.AddBalances(item.Key, accountingCircle.GetFullBalances(item.Key));
				}
			}

			return result;
		}

		public virtual SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries)
		{
			Condition.ArgumentIsNotNull(queries, nameof(queries));

			var map = new Dictionary<QueryByDateParameter, QueryByDateFieldParameter>();

			foreach (var query in queries)
			{
				var fieldQuery = new QueryByDateFieldParameter(
					query.MandatoryClient,
					query.Assessment,
					query.TransactionData,
					query.Begin,
					query.End);

				// Only inclusive filters go into the fetch. The circle's GetSimpleBalances still
				// receives the original query with all of its filters.
				fieldQuery.AddRange(query.GetAccountFilter().Where(af => af.IsInclusiveFilter));
				map.Add(query, fieldQuery);
			}

			var circleResult = GetAccountingCircles(map.Values.ToArray());

			var result = new SimpleBalanceResult(queries);

			foreach (var item in map)
			{
				foreach (var accountingCircle in circleResult.GetResults(item.Value))
				{
					result.AddBalances(item.Key, accountingCircle.GetSimpleBalances(item.Key));
				}
			}

			return result;
		}

		public IEnumerable<TransactionDataSourceInformation> GetSourceInformations()
		{
			// The default source always comes first, followed by whatever a subclass adds.
			return GetSourceInformationDefaultSource().Concat(GetSourceInformationAdditionalSources());
		}

		public override void Init()
		{
			Namespace = GetType().FullName;

			if (!string.IsNullOrWhiteSpace(Config))
			{
				var directoryConfig = new XmlDocument();
				// Malformed XML throws XmlException here. Init then stops before DefAccountingUnit
				// is assigned.
				directoryConfig.LoadXml(Config);
				PluginDirectData.AddConfig(Namespace, directoryConfig);
			}

			DefAccountingUnit = new Lazy<IAccountingUnit>(() => PluginModelFacade.Default<IAccountingUnit>());
		}

		protected virtual AccountingCircle CreateAccountingCircle(
			int id, Assessment assessment, IDocumentType documentNumberType, User userCreation, DateTime timeCreation,
			int? idCanceled, int? idCanceling)
		{
			// Every circle gets the default accounting unit. Subclasses can override this method
			// to build a different circle.
			return new AccountingCircle(id, DefAccountingUnit.Value, assessment, documentNumberType, userCreation, timeCreation)
			{
				IdCanceled = idCanceled,
				IdCanceling = idCanceling
			};
		}

		/// <summary>
		/// Expects six tables in this order: circles, circle data, rows, row accounts, account
		/// links, account texts. Each loader needs the dictionary from an earlier stage, so the
		/// order cannot change. Fewer than six tables throws. Exceptions are traced and rethrown
		/// with their stack intact.
		/// </summary>
		protected List<AccountingCircle> GetAccountingCircles(string statement, params object[] parameter)
		{
			try
			{
				var tables = PluginDirectData.ExecuteRead(Namespace, statement, parameter);
				var accountingCircles = LoadAccountingCircle(tables[0]);
				LoadAccountingCircleData(accountingCircles, tables[1]);
				var accountingRows = LoadAccountingRow(accountingCircles, tables[2]);
				var accountingRowAccounts = LoadAccountingRowAccount(accountingRows, tables[3]);
				LoadAccountingRowAccountLink(accountingRowAccounts, tables[4]);
				LoadAccountingRowAccountText(accountingRowAccounts, tables[5]);

				return accountingCircles.Values.ToList();
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);
				throw;
			}
		}

		protected string CustomizeStatementName(string baseName, QueryByDateParameter query)
		{
			// Example: a base name of "balance" stays "balance" for Complete, and becomes
			// "balance_assessment_range" for any other range.
			if (query.AssessmentRange == AssessmentRange.Complete)
				{
					return baseName;
				}

			return baseName + '_' + "assessment_range";
		}

		protected virtual IEnumerable<TransactionDataSourceInformation> GetSourceInformationAdditionalSources()
		{
			return new TransactionDataSourceInformation[] { };
		}

		protected T Lookup<T>(object o) where T : class, IIdObject
		{
			// The cast to int throws InvalidCastException for DBNull or for any non-int value.
			return PluginModelFacade.Lookup<T>((int)o);
		}

		protected T LookupIfNotNull<T>(object o) where T : class, IIdObject
		{
			// DBNull maps to null instead of throwing. Any other value must be a boxed int.
			return o != DBNull.Value ? PluginModelFacade.Lookup<T>((int)o) : null;
		}

		private IEnumerable<TransactionDataSourceInformation> GetSourceInformationDefaultSource()
		{
			return new[]
				   {
					   new TransactionDataSourceInformation(SourceId, SourceCaption, this)
				   };
		}

		private IDictionary<int, AccountingCircle> LoadAccountingCircle(DataTable table)
		{
			var result = new Dictionary<int, AccountingCircle>();
			// A 7-column table carries the cancel ids in columns 3 and 4, with user and time in 5
			// and 6. Otherwise user and time sit in 3 and 4, and both cancel ids stay null.
			var defaultAttributes = table.Columns.Count == 7;
			var idxUserCreation = defaultAttributes ? 5 : 3;
			var idxTimeCreation = defaultAttributes ? 6 : 4;

			for (var i = 0; i < table.Rows.Count; i++)
			{
				var row = table.Rows[i];

				// type AccountingCircle
				var id = (int)row[0];

				// type Assessment
				var assessment = LookupIfNotNull<Assessment>(row[1]);

				// type IDocumentType
				var documentNumberType = Lookup<IDocumentType>(row[2]);

				// type Document
				int? idCanceled = defaultAttributes ? ToNullableInt(row[3]) : null;
				int? idCanceling = defaultAttributes ? ToNullableInt(row[4]) : null;

				// user
				var userCreation = Lookup<User>(row[idxUserCreation]);
				var timeCreation = (DateTime)row[idxTimeCreation];

				var accountingCircle = CreateAccountingCircle(id, assessment, documentNumberType, userCreation, timeCreation, idCanceled, idCanceling);
				// Links the circle back to its database id.
				accountingCircle.Source.Reference = id;
				// A duplicate circle id throws ArgumentException.
				result.Add(id, accountingCircle);
			}

			return result;
		}

		private void LoadAccountingCircleData(IDictionary<int, AccountingCircle> accountingCircles, DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				// 0:	int -> id
				var id = (int)row[0];

				// 1:	int -> accounting circle
				var idAccountingCircle = (int)row[1];

				// 2:	time
				var validBegin = (DateTime)row[2];

				// 3:	time
				var validEnd = (DateTime)row[3];

				// 4:	text
				var caption = (string)row[4];

				// 5:	text
				var remark = (string)row[5];

				// 6:	text
				var signCode = (string)row[6];

				// 7:	user
				var userCreation = Lookup<User>(row[7]);

				// 8:	time
				var timeCreation = (DateTime)row[8];

				var accountingCircleData = new AccountingCircleData(validBegin, validEnd, caption, remark, signCode, userCreation)
				{
					Id = id,
					TimeCreation = timeCreation
				};

				// Throws KeyNotFoundException if the data row names a circle that is absent from
				// the first table.
				var accountingCircle = accountingCircles[idAccountingCircle];
				accountingCircle.Add(accountingCircleData);
			}
		}

		private IDictionary<int, AccountingCircleRow> LoadAccountingRow(IDictionary<int, AccountingCircle> accountingCircles, DataTable table)
		{
			var result = new Dictionary<int, AccountingCircleRow>();
			// With 6 columns, column 5 holds the journal. Otherwise Journal defaults to 0.
			var defaultAttributes = table.Columns.Count == 6;

			foreach (DataRow row in table.Rows)
			{
				// 0:	int -> id
				var id = (int)row[0];

				// type AccountingCircle
				var idAccountCircle = (int)row[1];

				// type int
				var decimalPoint = DefAccountingUnit.Value.Convert((int)row[2]);

				// type	accountingunit
				// type int
				var cent = Lookup<IAccountingUnit>(row[3]);
				var decimalPointCent = cent.Convert((int)row[4]);
				var journal = defaultAttributes ? (int)row[5] : 0;

				var accountCircle = accountingCircles[idAccountCircle];
				// Rows have no creation columns of their own, so they inherit time and user from
				// their circle.
				var accountingRow = new AccountingCircleRow(accountCircle, decimalPoint, cent, decimalPointCent)
				{
					Id = id,
					Journal = journal,
					TimeCreation = accountCircle.TimeCreation,
					UserCreation = accountCircle.UserCreation
				};

				accountCircle.Add(accountingRow);
				result.Add(id, accountingRow);
			}

			return result;
		}

		private IDictionary<int, AccountingRowAccount> LoadAccountingRowAccount(IDictionary<int, AccountingCircleRow> accountingRows, DataTable table)
		{
			var result = new Dictionary<int, AccountingRowAccount>();

			// Caches the last row used, so a fresh dictionary lookup happens only when idRow
			// changes. Rows sorted by idRow need one lookup per group; unsorted input still gives
			// the same result.
			AccountingCircleRow currentRow = null;

			foreach (DataRow row in table.Rows)
			{
				var id = (int)row[0];
				var idRow = (int)row[1];

				var debitOrCredit = ToAccountingSide(row[2]);
				var account = Lookup<IAccount>(row[3]);

				if (currentRow == null || currentRow.Id != idRow)
				{
					currentRow = accountingRows[idRow];
				}

				// The account entry inherits id-independent creation time and user from its row.
				var accountingRowAccount = currentRow.Add(debitOrCredit, account);
				accountingRowAccount.Id = id;
				accountingRowAccount.TimeCreation = currentRow.TimeCreation;
				accountingRowAccount.UserCreation = currentRow.UserCreation;

				result.Add(id, accountingRowAccount);
			}

			return result;
		}

		private static void LoadAccountingRowAccountLink(IDictionary<int, AccountingRowAccount> accountingRowAccounts, DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				var first = (int)row[0];
				var second = (int)row[1];

				try
				{
					// If either id is unknown, the indexer throws KeyNotFoundException before any
					// assignment. The link is then skipped and only traced.
					var firstAccountingRowAccount = accountingRowAccounts[first];
					var secondAccountingRowAccount = accountingRowAccounts[second];

					// Links both ways: the first entry points to its split, and the split points
					// back to its source.
					firstAccountingRowAccount.Split = secondAccountingRowAccount;
					secondAccountingRowAccount.Source = firstAccountingRowAccount;
				}
				catch (Exception e)
				{
					Trace.WriteLine(e);

					// since we have no foreign keys, corrupted data might happen in older application-versions
					// they do not break the system
				}
			}
		}

		private static void LoadAccountingRowAccountText(IDictionary<int, AccountingRowAccount> accountingRowAccounts, DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				var id = (int)row[0];
				var caption = (string)row[1];
				// Texts for unknown account ids are silently ignored.
				if (accountingRowAccounts.ContainsKey(id))
				{
					accountingRowAccounts[id].Text = caption;
				}
			}
		}

		private static AccountingSide ToAccountingSide(object o)
		{
			// Only a lowercase 'd' as the first character means debit; anything else, including
			// 'D', means credit. An empty string throws IndexOutOfRangeException.
			return ((string)o)[0] == 'd' ? AccountingSide.Debit : AccountingSide.Credit;
		}

		private static int? ToNullableInt(object o)
		{
			// DBNull becomes null; otherwise the boxed int is unboxed.
			return o != DBNull.Value ? (int?)o : null;
		}
	}
}
