/*
 * Registers user change history under German captions and an access path, and reports which name
 * and password fields differ between two user data states.
 */
using System.Collections.Generic;
using MelnoFen.History.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.HistoryUser
{
    public class PluginHistoryUser : PluginHistoryDataDeletable<User, UserData>
    {
        public PluginHistoryUser()
        {
            Caption = "Benutzer";
            Description = "Änderungen an Benutzern";
            AccessPath = "history/user";
            AccessName = "Änderungsprotokoll für Benutzer";
        }


        /// <summary>
        /// Identical records yield an empty sequence; as an iterator, it compares only when
        /// enumerated.
        /// </summary>
        protected override IEnumerable<Difference> GetDifferences(UserData previous, UserData current)
        {
            if (previous.ForeName != current.ForeName)
                yield return new Difference("Vorname", previous.ForeName, current.ForeName);
            if (previous.SurName != current.SurName)
                yield return new Difference("Nachname", previous.SurName, current.SurName);
            // Both values are masked, keeping the hash out of the history.
            if (previous.PassHash != current.PassHash)
                yield return new Difference("Passwort", "****", "****");
        }
    }
}
