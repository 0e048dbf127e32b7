using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.ContinuousObligations.Lib;

namespace BellaZo.ContinuousObligations.DetectCancellation
{
	/// <summary>
	/// Deletes the Link between Obligation and cancelled AccountingCircle
	/// </summary>
	public sealed class PluginDetectCancellation : PluginBookPipe
	{
		#region dependencies
		/// <summary>
		/// A plugin that serves the access to data through the interfaces ISave and IDelete
		/// </summary>
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }
		/// <summary>
		/// A plugin that serves the access to transaction data.
		/// </summary>
		[Requirement]
		public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }
		#endregion

		#region interface PluginBookPipe
		/// <summary>
		/// Determines whether to handle the specified accounting circle.
		/// <para/>
		/// This means if the accounting circle (if it is cancelling) is the only accounting circle, 
		/// that the link refers to. The link can only refer to exactly one accounting circle.
		/// </summary>
		/// <param name="accountingCircle">The accounting circle.</param>
		public override bool Handle(AccountingCircle accountingCircle)
		{
			// Only when exactly one link points at the cancelled circle is the cancellation
			// handled; with none or several, Pipe is never reached, so Single() there holds.
			return accountingCircle.IsCancelation && GetLinks(accountingCircle).IsSingle();
		}

		/// <summary>
		/// Pipes the specified accounting circle.
		/// </summary>
		/// <param name="accountingCircle">The accounting circle.</param>
		public override void Pipe(AccountingCircle accountingCircle)
		{
			PluginModelFacade.Delete(GetLinks(accountingCircle).Single());
		}
		#endregion

		#region interface PluginBookPipe modification processing
		/// <summary>Processes the modifications.</summary>
		public override void Pipe(List<AccountingCircleModification> modifications)
		{
			Condition.ArgumentIsNotNull(modifications, nameof(modifications));
			Condition.ArgumentsAreNotEmpty(modifications, nameof(modifications), "");
			Condition.ArgumentsAreNotNull(modifications, nameof(modifications), null);

			// Modifications that are not replacements are ignored by this plugin.
			ProcessReplacements(modifications.Where(m => m.IsReplacement).ToList());
		}
		#endregion

		private IEnumerable<Link> GetLinks(AccountingCircle cancelingAccountingCircle)
		{
			// A missing IdCanceled falls back to the default id, so the result then rests on links
			// stored with that id.
			return PluginModelFacade.GetAvailable<Link>()
				.Where(l => l.IdAccountingCircle == cancelingAccountingCircle.IdCanceled.GetValueOrDefault());
		}

		private IEnumerable<Link> GetLinks(IEnumerable<AccountingCircle> accountingCircles)
		{
			return PluginModelFacade.GetAvailable<Link>()
				.Where(l => accountingCircles.Any(c => c.Id == l.IdAccountingCircle));
		}

		private void ProcessReplacements(List<AccountingCircleModification> toProcess)
		{
			// The links are materialised once, because the facade's available set changes during
			// SaveAndDelete.
			var links = GetLinks(toProcess.Select(r => r.Existing)).ToList();

			// Replacements whose existing circle has no link are dropped, so they yield no save or
			// delete.
			ProcessReplacements(links, 
				toProcess.Where(r => links.Any(l => l.IdAccountingCircle == r.Existing.Id)).ToList());
		}

		private void ProcessReplacements(
			List<Link> links, 
			IEnumerable<AccountingCircleModification> replacements)
		{
			// Each link is deleted and replaced by a new one carrying the same obligation and
			// accounting date but pointing at the created circle. First() cannot fail here,
			// because the replacements were filtered to those whose existing circle has a link.
			PluginModelFacade.SaveAndDelete(
				links.Select(
					l => new Link(
						l.Obligation, 
						replacements.First(r => r.Existing.Id == l.IdAccountingCircle).Created.Id, 
						l.AccountingDate
					)
				).ToList(), links);
		}
	}
}
