/*
 * Represents a checked pairing of two accounting-row accounts: a source and the split account that
 * belongs to it. The constructor checks every precondition and throws before either property is
 * set. Both properties have private setters, so any instance that exists holds a pair that passed
 * these checks.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Model.Classes
{
    public class LinkTemplateAccountingRowAccount : UserCreatedObject
    {
        public AccountingRowAccount Source { get; private set; }
        public AccountingRowAccount Split { get; private set; }

        public LinkTemplateAccountingRowAccount(AccountingRowAccount source, AccountingRowAccount split)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (split == null) throw new ArgumentNullException(nameof(split));

            if (source.Account == null)
                throw new ArgumentException("Konto der Berechnungsgrundlage ist nicht zugewiesen.", nameof(source));
            if (split.Account == null)
                throw new ArgumentException("Konto der Prozentuierung ist nicht zugewiesen.", nameof(split));

            // Either entry is rejected if its degree is anything other than Double.
            if (source.AccountDegree != AccountDegree.Double)
                throw new ArgumentException("Berechnungsgrundlage hat keint Hauptkonto.", nameof(source));

            if (split.AccountDegree != AccountDegree.Double)
                throw new ArgumentException("Prozentuierung hat kein Hauptkonto.", nameof(split));

            if (split.Side != source.Side)
                throw new ArgumentException("Prozentuierung ist nicht auf derselben Seite wie die Berechnungsgrundlage.", nameof(split));

            // The cast assumes the split entry's account implements IMainAccount, and that
            // account's Split flag must be set for the pairing to be accepted.
            if (!((IMainAccount)split.Account).Split)
                throw new ArgumentException("Zugewiesenes Konto für Prozentuierung ist kein Prozentsatzkonto", nameof(split));

            Source = source;
            Split = split;
        }
    }
}
