/*
 * Links one document info record to one accounting circle, optionally with a second external-DMS
 * document id. Both constructors run the shared id check first, so an object is never built with
 * an invalid id, and all ids are read-only after construction.
 */
using System.ComponentModel.DataAnnotations;
using BellaZo.MelnoFen.Lib;

using Res = BellaZo.Documents.Lib.Properties.Resources;

namespace BellaZo.Documents.Lib
{
	public class AccountingCircleLink : UserDeletableObject
	{
		public AccountingCircleLink(int idDocumentInfo, int idAccountingCircle)
		{
			Assert(idDocumentInfo, idAccountingCircle);
			IdDocumentInfo = idDocumentInfo;
			IdAccountingCircle = idAccountingCircle;
		}
		public AccountingCircleLink(int idDocumentInfo, int idAccountingCircle,
			int idDocumentInfoExternalDms)
		{
			Assert(idDocumentInfo, idAccountingCircle);
			// Unlike the other two ids, zero is accepted here.
			Condition.ArgumentIsInRangeIf(idDocumentInfoExternalDms,
				idDocumentInfoExternalDms >= 0, "idDocumentInfoExternalDms",
				string.Format(Res.TextIdOutOfRangeException, Res.TextIdDocumentInforamtion));

			IdDocumentInfo = idDocumentInfo;
			IdAccountingCircle = idAccountingCircle;
			IdDocumentInfoExternalDms = idDocumentInfoExternalDms;
		}

		/// <summary>
		/// Both ids must be at least 1; 0 or a negative value fails through Condition before any
		/// property is set.
		/// </summary>
		private static void Assert(int idDocumentInfo, int idAccountingCircle)
		{
			Condition.ArgumentIsInRangeIf(idDocumentInfo, idDocumentInfo >= 1, 
				"idDocumentInfo",
				string.Format(Res.TextIdOutOfRangeException, Res.TextIdDocumentInforamtion));

			Condition.ArgumentIsInRangeIf(idAccountingCircle, idAccountingCircle >= 1, 
				"idAccountingCircle",
				string.Format(Res.TextIdOutOfRangeException, Res.TextIdDocumentInforamtion));
		}

		public int IdAccountingCircle { get; }

		[Required()]
		public int IdDocumentInfo { get; }

		/// <summary>
		/// Stays null when the two-argument constructor is used.
		/// </summary>
		[Required()]
		public int? IdDocumentInfoExternalDms { get; }
	}
}
