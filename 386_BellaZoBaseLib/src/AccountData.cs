using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Enthält aufbereitete Daten eines <see cref="Account"/>-Objektes.
	/// </summary>
	public sealed class AccountData : NumberNameDescriptionData, IPackageExecutionObject
	{
		/// <summary>
		/// Erzeugt ein neues <see cref="AccountData"/>-Objekt.
		/// </summary>
		/// <param name="account">Konto, denen die Daten zugeordnet sind.</param>
		/// <param name="number">Kontonummer, Länge max. 32 Zeichen.</param>
		/// <param name="name">Kontoname, , Länge max. 100 Zeichen.</param>
		/// <param name="description">Kontobeschreibung, Länge max. 4000 Zeichen.</param>
		/// <param name="termStart">Datum, ab dem die Daten gültig sind.</param>
		/// <param name="category">Kategorie des Kontos.</param>
		/// <param name="splitSide">Saldenbildungsarten bei Depotsplittungen.</param>
		/// <param name="isLocked">Wert, der angibt, ob Buchungen auf dem Konto gesperrt sind.</param>
		/// <exception cref="ArgumentNullException"><paramref name="account"/> ist <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="category"/> ist <see cref="BellaZo.Base.Lib.AccountCategory.Undefined"/>.</exception>
		public AccountData(IAccount account, string number, string name, string description, DateTime termStart, AccountCategory category, SubtotalCondition splitSide, bool isLocked, bool allowTags = true, bool createTags = true)
			: base(number.LeftMax(Constants.MAX_LENGTH_ACCOUNT_NUMBER), name.LeftMax(Constants.MAX_LENGTH_NAME), description, allowTags, createTags)
		{
			Condition.ArgumentIsNotNull(account, "account");
			// Rejects the undefined category, whose value is zero.
			Condition.ArgumentIs(category, (AccountCategory c) => c != 0, "category", "");

			this.Account = account;
			// The time of day is dropped, so validity starts at midnight of the given day.
			this.TermStart = termStart.Date;
			this.Category = category;
			this.SplitSide = splitSide;
			this.IsLocked = isLocked;
		}

		[Obsolete]
		public AccountData(IAccount account, string number, string name, string description, DateTime termStart, AccountCategory category, SubtotalCondition splitSide)
			: this(account, number, name, description, termStart, category, splitSide, false)
		{
		}

		/// <summary>
		/// Ruft das Konto ab, dem die Daten zugeordnet sind.
		/// </summary>
		/// <value>Enthält das Konto.</value>
		[Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameAccount))]
		public IAccount Account { get; }

		/// <summary>
		/// Ruft die Kategorie des Kontos ab.
		/// </summary>
		/// <value>Enthält die Kategorie des Kontos.</value>
		/// <remarks>Die Kontokategorie wird manuell im Kontenplan festgelegt und dient zur manuellen Auswertung.</remarks>
		[Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameCategory))]
		public AccountCategory Category { get; }

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob keine Buchungen auf dem Konto zugelässig sind, oder legt diesen fest.
		/// </summary>
		/// <value>Enthält <see langword="true"/>, wenn keine Buchungen auf dem Konto zugelässig sind, sonst <see langword="false"/>.</value>
		[Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameIsLocked))]
		public bool IsLocked { get; set; }

		/// <summary>
		/// Ruft die Saldenbildungsart bei Depotsplittung für die Konten ab.
		/// </summary>
		/// <value>Enthält den Wert der Saldenbildungsart bei Depotsplittung für die Konten.</value>
		/// <remarks>Die Saldenbildungsarten bei Depotsplittungen werden manuell im Kontenplan festgelegt.
		/// und bestimmen, wie sich Debitoren-Nummern zu Kreditor-Nummern verhalten.</remarks>
		[Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameSplitSide))]
		public SubtotalCondition SplitSide { get; }

		/// <summary>
		/// Ruft den Starttermin der Daten ab.
		/// </summary>
		/// <value>Enthält das Datum, das den Starttermin als erste gültige Zeit festlegt.</value>
		[Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameTermStart))]
		[DisplayFormat(DataFormatString = "d")]
		public DateTime TermStart { get; }
	}
}
