using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib
{
   /// <summary>
   /// Zuordnung eines Hauptkontos zu einem Lohnelement auf der Passivseite
   /// </summary>
   public class WageLiabilityAccountRule : UserDeletableObject
   {
      ///<summary>
      /// Erzeugung eines neuen Regelmodells ohne Personalgruppe
      /// </summary>
      public WageLiabilityAccountRule(WageElement element, IMainAccount liabilityAccount)
      {
         // Both arguments are required; the rule has no meaning without an element and an account,
         // so construction fails instead of leaving a half-filled rule.
         if (element == null)
            throw new ArgumentNullException(nameof(element));
         if (liabilityAccount == null)
            throw new ArgumentNullException(nameof(liabilityAccount));
         Element = element;
         LiabilityAccount = liabilityAccount;
         // Registers the element and the account as deletion guides, so deleting either one also
         // implies handling of this rule instead of leaving it pointing at a removed object.
         AddImplicitDeletionGuide(element);
         AddImplicitDeletionGuide(liabilityAccount);
      }

      /// <summary>
      /// Lohnelement, dem das Konto zugeordnet ist.
      /// </summary>
      public WageElement Element { get; private set; }

      #region "Verbindlichkeitskonto"

      /// <summary>
      /// Konto der Lohnverbindlichkeit
      /// </summary>
      public IMainAccount LiabilityAccount { get; private set; }

      #endregion "Verbindlichkeitskonto"
   }
}
