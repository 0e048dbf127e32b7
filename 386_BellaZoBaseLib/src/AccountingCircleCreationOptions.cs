using System;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Vorgaben für einen Buchungssatz, der aus einem anderen Buchungssatz oder einer Vorlage
	/// entsteht: gesetzte Werte ersetzen die der Quelle (siehe AccountingCircleCreationOptionsResolver),
	/// Konten können durch andere ersetzt werden.
	/// </summary>
	public class AccountingCircleCreationOptions
	{
		private readonly Dictionary<IAccount, IAccount> _replacements = new Dictionary<IAccount, IAccount>();
		private string _memo;

		public AccountingCircleCreationOptions(User userCreation)
		{
			Condition.ArgumentIsNotNull(userCreation, nameof(userCreation));

			UserCreation = userCreation;
		}

		public DateTime AccountingDate { get; set; }

		public string AccountingHint { get; set; } = string.Empty;

		public Assessment Assessment { get; set; }

		public DateTime DocumentDate { get; set; }

		public string DocumentNumber { get; set; } = string.Empty;

		public IDocumentType DocumentType { get; set; }

		/// <summary>
		/// Der neue Buchungssatz storniert die Quelle: Beträge und Mengen mit umgekehrtem Vorzeichen.
		/// </summary>
		public bool EnforceCancellation { get; set; }

		/// <summary>
		/// Hauptkonten mit Offenen Posten erhalten einen dynamischen Offenen Posten, wo ihnen einer
		/// fehlt.
		/// </summary>
		public bool EnforceCreateDynamicOpenItem { get; set; }

		/// <summary>
		/// Dynamische Offene Posten der Quelle werden nicht übernommen.
		/// </summary>
		public bool ExcludeExistingOpenItems { get; set; }

		/// <summary>
		/// Eine gesetzte Notiz ersetzt die der Quelle, auch wenn sie leer ist.
		/// </summary>
		public bool HasMemo { get; private set; }

		public string Memo
		{
			get { return _memo; }
			set
			{
				_memo = value;
				HasMemo = true;
			}
		}

		public string Text { get; set; }

		public bool UseOpenItemsFromSource { get; set; }

		/// <summary>
		/// Konten werden nach den mit Replace hinterlegten Ersetzungen ausgetauscht.
		/// </summary>
		public bool UseReplacements { get; set; }

		public User UserCreation { get; }

		/// <summary>
		/// Das Konto, das im neuen Buchungssatz für das Konto der Quelle gebucht wird.
		/// </summary>
		public IAccount GetAccount(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, nameof(account));

			return UseReplacements && _replacements.TryGetValue(account, out var replacement) ? replacement : account;
		}

		public void Replace(IAccount account, IAccount replacement)
		{
			Condition.ArgumentIsNotNull(account, nameof(account));
			Condition.ArgumentIsNotNull(replacement, nameof(replacement));

			_replacements[account] = replacement;
		}
	}
}
