/*
 * Reports the change history of authorization entries as a list of modifications. Search chains an
 * optional time range, creating account and related object into one predicate, then picks one of
 * three views: per related account, per authorization type path, or unfiltered. Each view selects
 * matching authorizations ordered by Id and passes them to the static iterator. That iterator
 * sorts them by creation time and turns each change of access into a Create or Alter modification
 * with the old and new access text. The unfiltered and per-account views drop entries whose path
 * has no known authorization type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.History.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.HistoryAuthorization
{
    public class PluginHistoryAuthorization : PluginHistory
    {
        public PluginHistoryAuthorization()
        {
            Caption = "Berechtigungen";
            Description = "Änderungen an Berechtigungen";
            AccessPath = "history/authorization";
            AccessName = "Änderungsprotokoll für Berechtigungen";
        }
        
        /// <summary>
        /// Accepts the same three cases that Search dispatches on: null for all entries, an
        /// account, or an authorization type.
        /// </summary>
        public override bool Handle(object related)
        {
            return related == null || related is User || related is AuthorizationType;
        }

        public override List<Modification> Search(DateTime? start, DateTime? end, User user, object related)
        {
            // Starts from an always-true predicate. Each optional filter wraps the previous one
            // through a fresh local, so the new lambda calls the earlier predicate instead of
            // itself.
            Predicate<Authorization> predicate = a => true;
            if (start != null)
            {
                Predicate<Authorization> oldPredicate = predicate;
                DateTime minDate = start.Value;
                // Both bounds are inclusive, so an entry created exactly at start or end is kept.
                predicate = a => oldPredicate(a) && a.TimeCreation >= minDate;
            }
            if (end != null)
            {
                Predicate<Authorization> oldPredicate = predicate;
                DateTime maxDate = end.Value;
                predicate = a => oldPredicate(a) && a.TimeCreation <= maxDate;
            }
            if (user != null)
            {
                Predicate<Authorization> oldPredicate = predicate;
                predicate = a => oldPredicate(a) && a.UserCreation == user;
            }

            if (related is User relatedUser)
            {
                Predicate<Authorization> oldPredicate = predicate;
                predicate = a => oldPredicate(a) && a.User == relatedUser;

                // The related account is filtered as the account the authorization applies to, not
                // as its creator; the user parameter handled that.
                return GetModificationsViewUser(predicate);
            }
            else if (related is AuthorizationType authorizationType)
            {
                Predicate<Authorization> oldPredicate = predicate;
                predicate = a => oldPredicate(a) && a.Path == authorizationType.Path;

                return GetModificationsViewAuthorization(predicate);
            }
            else
            {
                return GetModifications(predicate);
            }
        }

        /// <summary>
        /// Maps the nullable access to display text: a missing authorization or null access gives
        /// "Nicht zugewiesen", false gives "Verweigert", and true gives "Erlaubt". It also serves
        /// the null previous state of a Create.
        /// </summary>
        private static string GetAccessString(Authorization authorization)
        {
            if (authorization?.Access is null)
            {
                return "Nicht zugewiesen";
            }

            if (!authorization.Access.Value)
            {
                return "Verweigert";
            }

            return "Erlaubt";
        }

        private static IEnumerable<Modification> GetModifications(IEnumerable<Authorization> authorizations,
            IReadOnlyDictionary<string, AuthorizationType> authorizationTypes)
        {
            // OrderBy is stable, so entries with equal TimeCreation keep the Id order the callers
            // supplied.
            var orderdAuth = authorizations.OrderBy(auth => auth.TimeCreation).ToArray();

            Authorization lastAuthorization = null;
            // On empty input the name stays empty and the loop yields nothing.
            string authorizationName = orderdAuth.Any() ? authorizationTypes[orderdAuth.First().Path].Name : string.Empty;
            string path = orderdAuth.FirstOrDefault()?.Path ?? string.Empty;
            // True only when more than one path occurs. A path change can only reset the
            // comparison and switch the displayed name in that case.
            bool multiplePaths = orderdAuth.Any(auth => auth.Path != path);

            Dictionary<AuthorizationType, Dictionary<User, List<Authorization>>> lastState =
                new Dictionary<AuthorizationType, Dictionary<User, List<Authorization>>>();
            foreach (Authorization authorization in orderdAuth)
            {
                // Initialize dictionaries if missing.
                if (!lastState.ContainsKey(authorizationTypes[authorization.Path]))
                {
                    lastState.Add(authorizationTypes[authorization.Path], new Dictionary<User, List<Authorization>>());
                }

                if (!lastState[authorizationTypes[authorization.Path]].ContainsKey(authorization.User))
                {
                    lastState[authorizationTypes[authorization.Path]].Add(authorization.User, new List<Authorization>());
                }

                // Without this reset, an entry for the same account and access under a new type
                // would be swallowed as a duplicate of the previous type's entry.
                if (lastAuthorization != null &&
                    multiplePaths &&
                    authorization.Path != lastAuthorization.Path)
                {
                    lastAuthorization = null;
                    authorizationName = authorizationTypes[authorization.Path].Name;
                }

                // Collapses repeats against the last reported entry. For example, one account with
                // Erlaubt, Erlaubt, Verweigert yields two modifications: a Create and an Alter
                // from Erlaubt to Verweigert.
                if (lastAuthorization != null &&
                    lastAuthorization.User == authorization.User &&
                    lastAuthorization.Access == authorization.Access)
                {
                    continue;
                }

                // The last reported entry for this type and account supplies the old state. If
                // there is none, the change is a Create.
                Authorization previousAuthorization =
                    lastState[authorizationTypes[authorization.Path]][authorization.User].LastOrDefault();
                // The first reported entry for a type and account is a Create with old state
                // "Nicht zugewiesen"; later ones are Alters.
                ModificationTypeEnum type = previousAuthorization == null
                    ? ModificationTypeEnum.Create
                    : ModificationTypeEnum.Alter;

                var difference = new Difference(
                    authorizationName,
                    GetAccessString(previousAuthorization),
                    GetAccessString(authorization)
                );
                Modification modification =
                    new Modification(type, authorization.User, authorization.UserCreation, authorization.TimeCreation,
                        difference);

                // Only reported entries update both trackers, so skipped duplicates never become
                // the previous value.
                lastAuthorization = authorization;
                lastState[authorizationTypes[authorization.Path]][authorization.User].Add(authorization);
                yield return modification;
            }
        }

        private List<Modification> GetModifications(Predicate<Authorization> predicate)
        {
            var authorizationTypes = PluginAuth.GetAuthorizationTypes();

            // Unknown paths are removed before the iterator, which indexes authorizationTypes by
            // path.
            return GetModifications(PluginModelFacade.Select(predicate).OrderBy(a => a.Id)
                .Where(auth => authorizationTypes.ContainsKey(auth.Path)),
                authorizationTypes).ToList();
        }

        private List<Modification> GetModificationsViewAuthorization(Predicate<Authorization> predicate)
        {
            var authorizations = PluginModelFacade.Select(predicate).OrderBy(a => a.Id);
            var authorizationTypes = PluginAuth.GetAuthorizationTypes();

            // The iterator is lazy, and ToList runs it once.
            var modifications = GetModifications(authorizations, authorizationTypes);
            return modifications.ToList();
        }

        private List<Modification> GetModificationsViewUser(Predicate<Authorization> predicate)
        {
            List<Modification> modifications = new List<Modification>();

            var authorizations = PluginModelFacade.Select(predicate).OrderBy(a => a.Id);
            var authorizationTypes = PluginAuth.GetAuthorizationTypes();
            
            // Orders groups by the account's own UserCreation. Each account and path pair is then
            // processed separately, so deduplication and Create/Alter are decided per pair, and
            // the results are concatenated in group order rather than by time.
            foreach (var group in authorizations.GroupBy(a => a.User).OrderBy(grUsr => grUsr.Key.UserCreation))
            {
                foreach (var grAuth in group.GroupBy(a => a.Path))
                {
                    string path = grAuth.Key;
                    if (authorizationTypes.ContainsKey(path))
                    {
                        modifications.AddRange(GetModifications(grAuth, authorizationTypes));
                    }
                }
            }
            
            return modifications;
        }
    }
}
