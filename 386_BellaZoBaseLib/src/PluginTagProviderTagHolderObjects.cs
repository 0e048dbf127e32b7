/*
 * Returns the built-in tags for a tag holder by testing its runtime type in a fixed order; the
 * first match wins, and anything else gets an empty set.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
namespace BellaZo.Base.Lib
{
	public class PluginTagProviderTagHolderObjects : global::MelnoFen.Kernel.Classes.Plugin, MelnoFen.Lib.IPluginTagProviderTagObjects
	{
		public int Rank => 0;

		public IEnumerable<MelnoFen.Lib.Tag> GetProgrammaticallyTags(MelnoFen.Lib.ITagHolderObject tagHolderObject)
		{
			// Tested first, so an Assessment gets no tags even if it implements a later interface.
			if (tagHolderObject is Assessment)
			{
				return Array.Empty<MelnoFen.Lib.Tag>();
			}

			if (tagHolderObject is IDocumentType)
			{
				return DocumentType.GetFixedTags();
			}

			if (tagHolderObject is IMandatoryClient)
			{
				return MandatoryClient.GetFixedTags();
			}

			if (tagHolderObject is IAccountType)
			{
				List<MelnoFen.Lib.Tag> tags = new List<MelnoFen.Lib.Tag>();

				// An account type that is neither main nor internal falls through to the account
				// checks below.
				if (tagHolderObject is IMainAccountType)
				{
					tags.AddRange(new[] { new MelnoFen.Lib.Tag("Debitoren"), new MelnoFen.Lib.Tag("Kreditoren") });

					return tags;
				}

				if (tagHolderObject is IInternalAccountType)
				{
					tags.AddRange(new[] { new MelnoFen.Lib.Tag("Kostenstellen"), new MelnoFen.Lib.Tag("Buchungsjahr explizit") });

					return tags;
				}
			}

			if (tagHolderObject is IAccount)
			{
				List<MelnoFen.Lib.Tag> tags = new List<MelnoFen.Lib.Tag>();

				// Other accounts fall through to the empty result.
				if (tagHolderObject is IMainAccount)
				{
					tags.AddRange(new[] { new MelnoFen.Lib.Tag("Geldkonto") });

					return tags;
				}
			}

			return Array.Empty<MelnoFen.Lib.Tag>();
		}
	}
}
#pragma warning restore
