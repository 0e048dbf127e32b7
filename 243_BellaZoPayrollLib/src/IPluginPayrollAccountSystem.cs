/*
 * Payroll-specific view of the account system. It exposes the account types and main accounts that
 * payroll booking needs. It classifies internal and main accounts as employees, personnel groups,
 * billing accounts, wage expenses or wage liabilities. It also resolves the main account to use
 * for a wage element. The Configured flag reports whether all of these settings are in place.
 */
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib
{
   /// <summary>
   /// Spezifische Funktionalitäten für das Kontosystem.
   /// </summary>
   public interface IPluginPayrollAccountSystem
   {
      /// <summary>
      /// Gibt bekannt, ob alle Einstellungen für eine Verarbeitung des Kontorahmens konfiguriert wurden.
      /// </summary>
      bool Configured { get; }

      /// <summary>
      /// Kontenart für Löhne Aufwand
      /// </summary>
      IMainAccountType AccountTypeWageExpenses { get; }

      /// <summary>
      /// Kontenart für Mitarbeiter
      /// </summary>
      IInternalAccountType AccountTypeEmployees { get; }

      /// <summary>
      /// Kontenart für Personalgruppen
      /// </summary>
      IInternalAccountType AccountTypePersonnelGroups { get; }

      IInternalAccountType AccountTypeBillings { get; }

      IInternalAccountType AccountTypeCausations { get; }

      IMainAccount AccountImputedResult { get; }

      IMainAccount AccountOvertimeClearing { get; }

      /// <summary>
      /// Kontenart der Lohnverbindlichkeiten
      /// </summary>
      IMainAccountType AccountTypeWageLiabilities { get; }

      /// <summary>
      /// Main account for wage clearing, kept apart from the overtime clearing account above.
      /// </summary>
      IMainAccount AccountWageClearing { get; }

      bool IsPersonalGroup(IInternalAccount account);

      /// <summary>
      /// Returns the personnel group assigned to an employee account; SetPersonnelGroup below
      /// writes that assignment.
      /// </summary>
      IInternalAccount GetPersonnelGroup(IInternalAccount employee);

      IEnumerable<IInternalAccount> GetAvailablePersonnelGroups();

      void SetPersonnelGroup(IInternalAccount employee, IInternalAccount personnelGroup);

      IEnumerable<IInternalAccount> GetEmployees();

      IEnumerable<IInternalAccount> GetAvailableEmployees();

      bool IsEmployee(IInternalAccount account);

      IEnumerable<IInternalAccount> GetAvailableBillingAccounts();

      IEnumerable<IInternalAccount> GetBillingAccounts();

      bool IsBillingAccount(IInternalAccount account);

      bool IsWageExpense(IMainAccount account);

      IEnumerable<IMainAccount> GetAvailableExpenseAccounts();

      bool IsWageLiability(IMainAccount account);

      IEnumerable<WageElement> GetAvailableWageElementsExpense();

      IEnumerable<WageElement> GetAvailableWageElementsLiability();

      IEnumerable<IMainAccount> GetAvailableLiabilityAccounts();

      IMainAccount GetLiabilityAccount(WageElement element);

      /// <summary>
      /// Expense accounts are looked up per personnel group as well as per element, while
      /// GetLiabilityAccount depends on the element alone.
      /// </summary>
      IMainAccount GetExpenseAccount(WageElement element, IInternalAccount personnelGroup);

      /// <summary>
      /// Resolves an account for a wage element in the context of a payroll candidate rather than a
      /// personnel group.
      /// </summary>
      IMainAccount GetWageAccount(WageElement element, Payroll payrollCandidate);

      IEnumerable<IInternalAccount> GetAvailableCausationAccounts();

      /// <summary>
      /// Account types offered when completing account input automatically.
      /// </summary>
      IEnumerable<IAccountType> GetAccountTypesForAutoCompletion();
   }
}
