using System.Collections;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.CreateAccountType
{
	/// <summary>
	/// Interfaceklasse des Anlegen-Bankkontenarten-Plugins.
	/// </summary>
	[ContextFunction(typeof(IMandatoryClient), Category = ContextFunctionCategory.Technical, Rank = "base-50_create_20_account_type")]
	public sealed class PluginCreateAccountType : PluginFunctionChildForm<IPluginManagement, FormCreateAccountType>
	{
		#region Konstruktoren

		/// <summary>
		/// Standardkonstruktor, welcher alle Eigenschaften der Schnittstelle belegt
		/// </summary>
		public PluginCreateAccountType()
		{
			// Beschriftung
			Caption = Properties.Resources.MenuCaption;

			// vollständiger Funktionspfad und Funktionsbezeichnung für Hauptbenutzerzugang
			AccessPath = "accounting/management/create_account_type";
			// The access path above must match the one checked in CanExecute, or the menu entry
			// and the permission check diverge.
			AccessCaption = Properties.Resources.AccessCaption;

			// Beschreibung des Zugangs
			AccessDescription = Properties.Resources.AccessDescription;

			// vollständiger Menüpfad und Menübezeichnung in der Verwaltung
			MenuPathBase = "/create";
			// MenuPath below must stay under MenuPathBase so the entry is placed inside this menu.
			MenuCaptionBase = Properties.Resources.MenuBaseCaption;

			// Einordnung des Menüpunktes in der Verwaltung
			MenuPath = "/create/20_account_type";

			// Tastenkürzel
			ShortcutKeys = Properties.Resources.Shortcut.Parse<Keys>();

			// Funktionssymbol
			Image = Properties.Resources.new_account_type;

			// Help topic anchor opened from the form.
			HelpTopic = "250.html#c919";
		}

		#endregion Konstruktoren

		#region Abhängige Plugins

		/// <summary>
		/// Ruft ein Transaktionswiederholungsinterface ab oder legt dieses fest.
		/// </summary>
		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		#endregion Abhängige Plugins

		#region interne Funktionen

		/// <summary>
		/// Bereitet ein Formular zur Verwendung vor.
		/// </summary>
		/// <param name="form">zu bereitendes Formular</param>
		/// <param name="context">Kontext</param>
		protected override void Prepare(FormCreateAccountType form, ArrayList context)
		{
			// Stays null when the context is null or empty, and no branch below matches, leaving
			// the form unchanged.
			object obj = null;

			// ggf. den Kontext (den ersten der übergebenen Objekte) abrufen
			if (context != null && context.Count > 0)
			{
				// Only the first context object is used; further entries are ignored.
				obj = context[0];
			}

			// ist der Kontext ein Konto?
			if (obj is IAccount account)
			{
				// The flag can only be true for an account of degree Account, since UseOpenItems
				// casts to the main account type only then.
				form.MandatoryClient = account.MandatoryClient;
				form.AccountDegree = account.Degree;
				form.AccountTypeOpenItem = UseOpenItems(account);
			}
			// ist der Kontext ein Kontenart?
			else if (obj is AccountClass accountClass)
			{
				form.MandatoryClient = accountClass.MandatoryClient;
				form.AccountDegree = accountClass.Degree;
				// As with accounts, the flag is read from the main account type only at degree
				// Account, so the cast cannot hit a lower-degree type.
				form.AccountTypeOpenItem = UseOpenItems(accountClass);
			}
			// ist der Kontext ein Kontenartentyp?
			else if (obj is IAccountType accountType)
			{
				form.MandatoryClient = accountType.MandatoryClient;
				// An account type carries no debit/credit flag here, so the form keeps its own
				// default for that option.
				form.AccountDegree = accountType.ToAccountDegree();
			}
			// ist der Kontext ein Kontengrad?
			else if (obj is AccountDegree)
			{
				// A bare degree gives no client; the form keeps whatever client it already holds.
				form.AccountDegree = (AccountDegree)obj;
			}
			// ist der Kontext ein Mandant?
			else if (obj is IMandatoryClient mandatoryClient)
			{
				form.MandatoryClient = mandatoryClient;

				// den Kontengrad des Kontenartenplans ermitteln
				if (PluginMdi.ActiveFormStandard is IFormManagement formManagement)
				{
					// With only a client selected, the degree is taken from the active management
					// window, if there is one; otherwise the form's degree stays unchanged.
					form.AccountDegree = formManagement.AccountDegree;
				}
			}
		}

		/// <summary>
		/// Verarbeitet die Eingaben des Formulars durch einen Aufruf des Ladeprozesses.
		/// </summary>
		/// <param name="form">zu verarbeitendes Formular</param>
		protected override void Process(FormCreateAccountType form)
		{
			// die Kontenart abspeichern
			IAccountType accountType = TrySave(form);
			if (accountType != null)
			{
				// Runs only when the transaction reported success; a failed or cancelled save
				// yields null, so no follow-up action sees an unsaved type.
				OnDemand(accountType);
			}
		}

		#endregion interne Funktionen

		#region andere Funktionen

		/// <summary>
		/// Prüft, ob dieses Plugin ausführbar ist und gibt diesen Zustand wieder.
		/// </summary>
		/// <param name="mandatoryClient">Mandant</param>
		/// <returns>zeigt das Ergebnis dieser Prüfung an</returns>
		public bool CanExecute(IMandatoryClient mandatoryClient)
		{
			// der Zugriff auf die Funktion muss erlaubt sein
			return PluginAuth.Access("accounting/management/create_account_type") &&

				// der Mandant muss existieren
				!mandatoryClient.IsDeleted;
		}

		/// <summary>
		/// Legt diese Kontenart an.
		/// </summary>
		/// <param name="mandatoryClient">Mandant</param>
		/// <returns>neue Kontenart</returns>
		public IAccount Execute(IMandatoryClient mandatoryClient)
		{
			// Opens the form with the client as context; the new type is created later in Process,
			// so this method has nothing to return.
			Call(new ArrayList { mandatoryClient });

			// The created type is not available synchronously, so null is always returned.
			return null;
		}

		/// <summary>
		/// Erstellt einen Bankkontenartentyp mit Regel für die für die Klasse <paramref name="ruleAccountType" />.
		/// </summary>
		/// <param name="ruleAccountType">Bankkontenartentyp</param>
		private void CreateOpenItemAccountType(IMainAccountType ruleAccountType)
		{
			// Bankkontenartentyp für Soll/Haben-Konten erstellen
			IOpenItemAccountType accountType = ruleAccountType.MandatoryClient.CreateOpenItemAccountType(ruleAccountType);

			// Bankkontenartentyp für Soll/Haben-Konten abspeichern
			PluginModelFacade.Save(accountType);

			// Bankkontenartendaten erstellen
			AccountTypeData accountTypeData = new AccountTypeData(accountType, string.Empty, string.Empty, string.Empty, true);

			// Bankkontenartendaten für Soll/Haben-Konten abspeichern
			PluginModelFacade.Save(accountTypeData);

			// Bankkontenartenregel mit Regelart erstellen
			AccountTypeRule accountTypeRule = new AccountTypeRule(ruleAccountType, accountType);

			// Bankkontenartenregel für Soll/Haben-Konten abspeichern
			PluginModelFacade.Save(accountTypeRule);
		}

		/// <summary>
		/// Versucht speichern
		/// </summary>
		/// <param name="accountType">Bankkontenart</param>
		/// <param name="accountTypeData">Bankkontenartendaten</param>
		private void SaveInternal(IInternalAccountType accountType, AccountTypeData accountTypeData)
		{
			// Bankkonotenart abspeichern
			PluginModelFacade.Save(accountType);

			// Bankkontenartendaten abspeichern
			PluginModelFacade.Save(accountTypeData);
		}

		/// <summary>
		/// Versucht speichern
		/// </summary>
		/// <param name="accountType">Bankkontenart</param>
		/// <param name="accountTypeData">Bankkontenartendaten</param>
		/// <param name="openItem">Soll/Haben-Flag</param>
		private void SaveMain(IMainAccountType accountType, AccountTypeData accountTypeData, bool openItem)
		{
			// Bankkontenart abspeichern
			PluginModelFacade.Save(accountType);

			// Bankkontenartendaten abspeichern
			PluginModelFacade.Save(accountTypeData);

			// Soll/Haben-Flag gesetzt oder nicht?
			if (openItem)
			{
				// Bankkontenart für Soll/Haben-Konten erstellen
				CreateOpenItemAccountType(accountType);
			}
		}

		/// <summary>
		/// Versucht eine gefundenen Kontenart <paramref name="form" />.
		/// </summary>
		/// <param name="form">zu speicherndes Formular</param>
		private IAccountType TrySave(FormCreateAccountType form)
		{
			// Only the top degree AccountDegree.Double takes the main path with its optional
			// debit/credit variant; every other degree, including one left unset on the form, is
			// saved as an internal type with predecessor and rule account type.
			return form.AccountDegree == AccountDegree.Double ? TrySaveMain(form)
				: TrySaveInternal(form);
		}

		/// <summary>
		/// Versucht eine Kontenart mit einem Kontengrad vor "Bankkonto" zu speichern.
		/// </summary>
		/// <param name="form">zu speicherndes Formular</param>
		private IInternalAccountType TrySaveInternal(FormCreateAccountType form)
		{
			// eine neue Bankkontenart erstellen
			IInternalAccountType accountType = form.MandatoryClient.CreateInternalAccountType(form.AccountTypeRuleAccountType, false);

			// Standardbankkontenartendaten erstellen
			AccountTypeData accountTypeData = new InternalAccountTypeData(accountType, form.Number, form.AccountTypeName, form.Description, form.Predecessor, true);

			// in einer wiederholbaren Transaktion abspeichern
			if (!PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreate).Start(delegate { SaveInternal(accountType, accountTypeData); }))
			{
				// Same contract as the main path: null means nothing was stored.
				return null;
			}

			return accountType;
		}

		/// <summary>
		/// Versucht eine Kontenart mit einem Kontengrad über "Bankkonto" zu speichern.
		/// </summary>
		/// <param name="form">zu speicherndes Formular</param>
		private IMainAccountType TrySaveMain(FormCreateAccountType form)
		{
			// eine neue Bankkontenart erstellen
			IMainAccountType accountType = form.MandatoryClient.CreateMainAccountType(false);

			// Standardbankkontenartendaten erstellen
			AccountTypeData accountTypeData
				= new AccountTypeData(accountType, form.Number, form.AccountTypeName, form.Description, true);

			// Soll/Haben-Flag setzen?
			bool openItem = form.AccountTypeOpenItem ?? false;

			// in einer wiederholbaren Transaktion abspeichern
			if (!PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreate).Start(delegate { SaveMain(accountType, accountTypeData, openItem); }))
			{
				// The repeater reported failure, so the caller gets null rather than the created
				// but unsaved object.
				return null;
			}

			// The returned object is the one saved inside the transaction, so callers see the
			// persisted instance.
			return accountType;
		}

		/// <summary>
		/// Ruft das Soll/Haben-Flag des Kontos <paramref name="account" /> ab.
		/// </summary>
		/// <param name="account">Konto</param>
		/// <returns>gibt das Soll/Haben-Flag wieder</returns>
		private static bool UseOpenItems(IAccount account) => account.Degree == AccountDegree.Double
			&& ((IMainAccount)account).UseOpenItems;

		/// <summary>
		/// Ruft das Soll/Haben-Flag der Kontenart <paramref name="accountClass" /> ab.
		/// </summary>
		/// <param name="accountClass">Kontenart</param>
		/// <returns>gibt das Soll/Haben-Flag wieder</returns>
		private static bool UseOpenItems(AccountClass accountClass) => accountClass.Degree == AccountDegree.Double
			&& ((IMainAccountType)accountClass.Type).OpenItem;

		#endregion andere Funktionen
	}
}
