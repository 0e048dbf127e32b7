/*
 * Static helpers for internal template validation and consolidation, next-number generation,
 * container captions, account creation and lists of assessment schemes. Validation and
 * consolidation share one rule: the first divided template sets the split pattern. Consolidation
 * then expands each undivided template into copies that follow that pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public class Util
	{
		public static bool AreTemplatesAccountingDegreeInternalValid(IEnumerable<ITemplateAccountingDegreeInternal> templates)
		{
			// Any incomplete template fails the whole set at once.
			if (templates.Any(t => !t.IsComplete))
				return false;

			// With no divided template, the items of each template must pass IsSingle.
			if (!AsAnyDividedTemplateAccountingDegreeInternal(templates))
				return templates.All(t => t.GetTemplateItems().IsSingle());

			// Each other divided template must have the same item count and the same number of
			// items at each percentage as the first one, whatever the order or account: {50,30,20}
			// matches {20,50,30} but not {50,50}.
			var toCompare = GetFirstDividedTemplateAccountingDegreeInternal(templates);
			foreach (var template in templates.Where(t => t.IsDivided))
				if (!template.Equals(toCompare))
					if (template.GetTemplateItems().Count() != toCompare.GetTemplateItems().Count())
						return false;
					else if (template.GetTemplateItems().Any(
						current =>
							template.GetTemplateItems().Count(item => item.PercentBook.CompareTo(current.PercentBook) == 0) !=
							toCompare.GetTemplateItems().Count(item => item.PercentBook.CompareTo(current.PercentBook) == 0)))
						return false;

			return true;
		}

		public static bool AsAnyDividedTemplateAccountingDegreeInternal(IEnumerable<ITemplateAccountingDegreeInternal> templates)
		{
			return templates.Any(t => t.IsDivided);
		}

		public static string AssignNextNumber(IEnumerable<INumberNameDescriptionObject> knownObjects, bool excludeSeparator, bool fillLeftWith0, byte expectedLength = 0)
		{
			if (knownObjects == null || !knownObjects.Any())
				return fillLeftWith0 ? "1".PadLeft(expectedLength, '0') : "1";

			var actualContractSchnr = "1";
			char[] separators = { '-', ' ', '/', ';', ',' };

			if (knownObjects.Any())
			{
				// The last object whose Number has no separator (excludeSeparator) or has one is
				// picked; if there is none, the result stays "1".
				var numberedObject = excludeSeparator
					? knownObjects.LastOrDefault(ko => ko.Number.IndexOfAny(separators) == -1)
					: knownObjects.LastOrDefault(ko => ko.Number.IndexOfAny(separators) > -1);

				if (numberedObject != null)
				{
					var lastNumber = excludeSeparator ? knownObjects.LastOrDefault(ko => ko.Number.IndexOfAny(separators) == -1)?.Number : knownObjects.LastOrDefault(ko => ko.Number.IndexOfAny(separators) > -1)?.Number;

					if (lastNumber != null)
					{
						var numberParts = lastNumber.Split(separators);
						// The first part is incremented when excluding separators and the last
						// part otherwise; for "12/4" the result is "12" + '/' + Increment("4").
						actualContractSchnr = MelnoFen.Lib.Util.Increment(excludeSeparator ? numberParts.First() : numberParts.Last());
						if (numberParts.Length > 1)
						{
							var indexOfSeparator = lastNumber.IndexOfAny(separators);
							actualContractSchnr = lastNumber.Substring(0, indexOfSeparator) +
												  lastNumber[indexOfSeparator] + actualContractSchnr;
						}
					}
				}
			}

			var actualNumberParts = actualContractSchnr.Split(separators);
			var number = actualNumberParts[0];
			if (fillLeftWith0 && number.Length < expectedLength)
				number = number.PadLeft(expectedLength, '0');
			// Only the first separator is kept, and the later parts are joined without one, so
			// "1-2-3" becomes "1-23"; the padding applies only to the part before it.
			actualContractSchnr = actualNumberParts.Count() == 1
				? string.Empty
				: (actualContractSchnr[actualContractSchnr.IndexOfAny(separators)]) + (actualNumberParts.Skip(1).Aggregate((result, nextItem) => result + nextItem));

			return number + actualContractSchnr;
		}

		public static string CaptionContainer(ContainerType containerType)
		{
			switch (containerType)
			{
				case ContainerType.Main:
					return Resources.CaptionContainerMain;
				case ContainerType.Preliminary:
					return Resources.CaptionContainerPreliminary;
				case ContainerType.BreakCondition:
					return Resources.CaptionContainerBreakCondition;
				default:
					// Any other container type gets an empty caption.
					return string.Empty;
			}
		}

		public static IMainAccount CreateMainAccountForAssessmentItem(
			string number,
			string name,
			string description,
			AccountClass accountClass)
		{
			var mainAccount = new MainAccount(accountClass);
			// The name gets the assessment-item prefix and today's date, the Asset category and
			// Normal subtotal condition.
			mainAccount.Add(
				new AccountData(mainAccount, number, Resources.PrefixNameAssessmentItem + name, description, System.DateTime.Today,
					AccountCategory.Asset, SubtotalCondition.Normal));

			return mainAccount;
		}

		public static IEnumerable<Assessment> GetAvailableAssessmentSchemes(IPluginModelFacade facade)
		{
			// Schemes with a null or empty Name are left out.
			return facade.GetAvailable<Assessment>().Where(@as => !string.IsNullOrEmpty(@as.Name));
		}

		public static IEnumerable<ITemplateAccountingDegreeInternal>
			GetConsolidatedTemplatesDegreeInternal(IEnumerable<ITemplateAccountingDegreeInternal> templates)
		{
			var consolidated = new List<ITemplateAccountingDegreeInternal>();
			var dividedTemplate = GetFirstDividedTemplateAccountingDegreeInternal(
				templates.Where(t => t.IsComplete));
			// If no complete template is divided, the input comes back unchanged, incomplete
			// templates included; otherwise incomplete templates are dropped.
			if (dividedTemplate == null)
				return templates;

			foreach (var template in templates.Where(t => t.IsComplete))
				if (template.IsDivided || template.Equals(dividedTemplate))
				{
					consolidated.Add(template);
				}
				else
				{
					// A complete undivided template holds exactly one live item, since zero items
					// add up to 0, so First is that item.
					var item = template.GetTemplateItems().First();
					var expandedTemplate = new TemplateAccountingDegreeInternal(template.InternalAccountType);
					// Example: a divided split of 60/40 and an undivided account X at 100 give X
					// at 60 and X at 40, each keeping X's assessment item and text.
					foreach (var dividedItem in dividedTemplate.GetTemplateItems())
					{
						var expandedItem = new TemplateAccountingDegreeInternalItem(item.AssessmentItem, item.Account);
						expandedItem.Add(new TemplateAccountingDegreeInternalItemData(expandedItem, dividedItem.PercentBook, item.Text));
						expandedTemplate.Add(expandedItem);
					}

					consolidated.Add(expandedTemplate);
				}

			return consolidated;
		}

		public static ITemplateAccountingDegreeInternal GetFirstDividedTemplateAccountingDegreeInternal(
			IEnumerable<ITemplateAccountingDegreeInternal> templates)
		{
			// Returns null when no template is divided.
			return templates.FirstOrDefault(t => t.IsDivided);
		}
	}
}
