/*
 * Tracks the logged-in user, the defined authorization paths with their change handlers, and a
 * cache of Authorization records, and answers access questions against them. Init subscribes to
 * DatabaseOpened, which loads the existing records and observes new ones; each newly cached record
 * fires the handlers of its path. A path must be passed to Define before it can grant access,
 * because lookups cover only defined paths. TryLogin and Logout switch the current user first,
 * then fire the handlers of paths whose access they judge changed, then raise CurrentChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.ServiceAuthorize
{
    public sealed class PluginServiceAuthentication : Plugin, IPluginAuth
    {
        /// <summary>
        /// Filled only by Handle. TryLogin and Logout read this cache to compare users, while
        /// Access reads records through PluginModelFacade instead.
        /// </summary>
        private readonly List<Authorization> _authorizations = new List<Authorization>();
        /// <summary>
        /// Define is the only place that adds keys, so this dictionary and _types always hold the
        /// same paths.
        /// </summary>
        private readonly SortedDictionary<string, List<EventHandler>> _handler = new SortedDictionary<string, List<EventHandler>>();
        private readonly Dictionary<string, AuthorizationType> _types = new Dictionary<string, AuthorizationType>();
        private User _current;

        #region IPluginAuth Members

        public User Current
        {
            get { return _current; }
        }

        [RequirementAttribute]
        public IPluginDirectData PluginDirectData { get; set; }

        [RequirementAttribute]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public event EventHandler<TypedEventArgs<User>> CurrentChanged;

        public override void Init()
        {
            PluginDirectData.DatabaseOpened += PluginAuth_DatabaseOpened;
        }

        private void OnCurrentChanged(User user)
        {
            CurrentChanged?.Invoke(this, new TypedEventArgs<User>(user));
        }

        private void Authorization_Created(object sender, TypedEnumerableEventArgs<Authorization> e)
        {
            foreach (Authorization authorization in e.Enumerable)
            {
                Handle(authorization);
            }
        }

        /// <summary>
        /// Subscribing before the initial select can deliver a record twice, but the Contains check
        /// in Handle keeps only one copy.
        /// </summary>
        private void PluginAuth_DatabaseOpened(object sender, EventArgs e)
        {
            PluginModelFacade.ObserveCreated<Authorization>(Authorization_Created);
            foreach (Authorization authorization in PluginModelFacade.Select<Authorization>())
            {
                Handle(authorization);
            }
        }

        public bool Access(string path)
        {
            return Access(path, false);
        }

        /// <summary>
        /// A null user yields false and an admin yields true. Otherwise the latest record for the
        /// path decides. A record whose Access is null returns intermediate, so with intermediate
        /// true it grants access. A path with no record, or one never defined, yields false.
        /// </summary>
        public bool Access(string path, bool intermediate)
        {
            if (Current == null)
            {
                return false;
            }
            if (Current.IsAdmin)
            {
                return true;
            }

            Authorization[] authorizations = _GetCurrentAuthorizations(Current).Where(auth => auth.Path == path).ToArray();

            if (authorizations.Any())
            {
                return authorizations.Last().Access ?? intermediate;
            }

            return false;
        }

        /// <summary>
        /// Admins are skipped so only explicitly granted rights count. Intermediate is false, so a
        /// null Access counts as denied.
        /// </summary>
        public bool AccessAnyUserIgnoreAdmin(string path)
        {
            return PluginModelFacade.GetAvailable<User>().Where(user => !user.IsAdmin).Any(user => Access(user, path, false));
        }


        /// <summary>
        /// The first call for a path creates its type and an empty handler list. Later calls
        /// replace the type only when a name is given, so Define(path, changed) never blanks an
        /// existing caption.
        /// </summary>
        public void Define(string path, string name, string description)
        {
            if (!_types.ContainsKey(path))
            {
                _types.Add(path, new AuthorizationType(path, name, description));
                _handler.Add(path, new List<EventHandler>());
            }
            else
            {
                if (!string.IsNullOrEmpty(name))
                {
                    _types[path] = new AuthorizationType(path, name, description);
                }

            }
        }

        public void Define(string path, string name, string description, EventHandler changed)
        {
            Define(path, name, description);
            // The same handler can be added more than once and then runs once per addition.
            _handler[path].Add(changed);
        }

        public void Define(string path, EventHandler changed)
        {
            Define(path, string.Empty, string.Empty, changed);
        }


        public SortedDictionary<string, AuthorizationType> GetAuthorizationTypes()
        {
            return new SortedDictionary<string, AuthorizationType>(_types);
        }

        public bool Logout()
        {
            var last = _current;
            // Cleared before the handlers run, so any Access call made inside them already returns
            // false.
            _current = null;

            foreach (AuthorizationType authorizationType in _types.Values.ToList())
            {
                AuthorizationType type2 = authorizationType;
                // Takes the record with the highest Id for this path and the previous user.
                Authorization authLast = _authorizations.OrderByDescending(a => a.Id).FirstOrDefault(a => a.Path == type2.Path && a.User == last);

                // If the previous user was an admin, every path's handlers fire. Otherwise only
                // paths whose latest record granted access fire, with a null Access counted as
                // granted, since those are the paths that lose access now.
                if (last == null || !last.IsAdmin)
                {
                    if (authLast == null)
                    {
                        continue;
                    }
                    if (!(authLast.Access ?? true))
                    {
                        continue;
                    }
                }

                if (_handler.ContainsKey(authorizationType.Path))
                {
                    foreach (var method in _handler[authorizationType.Path])
                    {
                        method.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            OnCurrentChanged(_current);
            return true;
        }

        public bool TryLogin(string login, string password)
        {
            var availableLogin = PluginModelFacade.Select<User>().Available();

            var user = availableLogin.FirstOrDefault(u => u.Login == login);
            if (user == null)
            {
                return false;
            }

            // The stored hash is compared with one computed from login and password. On a mismatch
            // or an unknown login, the current user stays unchanged and false is returned.
            if (user.Passhash == User.CalculateHash(login, password))
            {
                var last = _current;
                _current = user;

                foreach (AuthorizationType authorizationType in _types.Values)
                {
                    if (_handler.ContainsKey(authorizationType.Path))
                    {
                        AuthorizationType type = authorizationType;
                        // For each user, the last matching entry in cache order counts as the
                        // latest.
                        List<Authorization> lastUserAuthorizations = _authorizations.FindAll(a => a.Path == type.Path && a.User == last);
                        List<Authorization> currentUserAuthorizations = _authorizations.FindAll(a => a.Path == type.Path && a.User == _current);

                        Authorization authLast = lastUserAuthorizations.Count > 0 ? lastUserAuthorizations[lastUserAuthorizations.Count - 1] : null;
                        Authorization authCurrent = currentUserAuthorizations.Count > 0 ? currentUserAuthorizations[currentUserAuthorizations.Count - 1] : null;

                        // Without a record, access falls back to the user's admin flag, and a
                        // missing previous user counts as false. Example: a previous non-admin
                        // without a record gives false, and the new user's last record with Access
                        // true gives true, so that path's handlers fire. Equal values, including
                        // null against null, fire nothing.
                        bool? accessLast = authLast != null ? authLast.Access : (last != null) && last.IsAdmin;
                        bool? accessCurrent = authCurrent != null ? authCurrent.Access : _current.IsAdmin;

                        if (accessLast != accessCurrent)
                        {
                            foreach (EventHandler h in _handler[authorizationType.Path])
                            {
                                h(this, EventArgs.Empty);
                            }
                        }
                    }
                }
                OnCurrentChanged(_current);
                return true;
            }
            return false;
        }

        public void UnRegister(string path, EventHandler changed)
        {
            Condition.ArgumentIsNotNull(path, nameof(path));
            Condition.ArgumentIsNotNull(changed, nameof(changed));
            // The path must be defined and the handler registered; Remove then drops one
            // occurrence of the handler.
            Condition.ArgumentIs(path, p => _handler.ContainsKey(p), nameof(path), "Pfad falsch");
            Condition.ArgumentIs(changed, ch => _handler[path].Contains(ch), nameof(changed), "EventHandler falsch");
            _handler[path].Remove(changed);
        }

        private void Handle(Authorization authorization)
        {
            List<EventHandler> methods = new List<EventHandler>();

            // Only a record not yet cached fires handlers. The handlers are copied under the lock
            // and run after the lock is released.
            lock (_authorizations)
            {
                if (!_authorizations.Contains(authorization))
                {
                    _authorizations.Add(authorization);
                    if (_handler.ContainsKey(authorization.Path))
                    {
                        methods.AddRange(_handler[authorization.Path]);
                    }
                }
            }

            foreach (var method in methods)
            {
                method.Invoke(this, EventArgs.Empty);
            }
        }

        private IEnumerable<Authorization> _GetCurrentAuthorizations(User user)
        {
            // Reads records through PluginModelFacade, not the local cache. It yields at most one
            // record per defined path, the one chosen by Authorization.FindLatest, and only for
            // paths with at least one record. Because it is lazy, the query runs only when the
            // result is enumerated.
            List<Authorization> userAuthorizations = PluginModelFacade.Select<Authorization>().Where(auth => auth.User == user).ToList();
            foreach (var authorizationType in _types)
            {
                if (userAuthorizations.Any(auth => authorizationType.Key == auth.Path))
                {
                    yield return Authorization.FindLatest(userAuthorizations, user, authorizationType.Key);
                }
            }
        }

        public bool Access(User user, string path, bool intermediate)
        {
            // Same rules as Access(path, intermediate) but for any given user, and it rejects a
            // null user or a blank path instead of returning false.
            Condition.ArgumentIsNotNull(user, nameof(user));
            Condition.ArgumentIs(path, p => !string.IsNullOrWhiteSpace(path), nameof(path), "Die Berechtigung darf nicht null oder leer sein.");

            if (user.IsAdmin)
            {
                return true;
            }

            Authorization[] authorizations = _GetCurrentAuthorizations(user).Where(auth => auth.Path == path).ToArray();

            if (authorizations.Any())
            {
                return authorizations.Last().Access ?? intermediate;
            }

            return false;
        }

        public IEnumerable<Authorization> GetCurrentAuthorizationsEnforceLoad(User user)
        {
            // Loads authorization records before building the list; the result is still evaluated
            // lazily.
            PluginModelFacade.Load<Authorization>();
            return _GetCurrentAuthorizations(user);
        }

        public IEnumerable<Authorization> GetCurrentAuthorizations(User user)
        {
            return _GetCurrentAuthorizations(user);
        }

        #endregion
    }
}
