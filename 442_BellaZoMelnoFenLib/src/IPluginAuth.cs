using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The logged-in user and the rights: the rights are defined by path ("a/b/c") with name,
    /// description and handlers called when the access to the path changes.
    /// </summary>
    public interface IPluginAuth : IPlugin
    {
        event EventHandler<TypedEventArgs<User>> CurrentChanged;

        User Current { get; }

        bool Access(string path);

        /// <summary>
        /// The access of the logged-in user; an open (null) access counts as intermediate.
        /// </summary>
        bool Access(string path, bool intermediate);

        bool Access(User user, string path, bool intermediate);

        bool AccessAnyUserIgnoreAdmin(string path);

        void Define(string path, string name, string description);

        void Define(string path, string name, string description, EventHandler changed);

        void Define(string path, EventHandler changed);

        SortedDictionary<string, AuthorizationType> GetAuthorizationTypes();

        IEnumerable<Authorization> GetCurrentAuthorizations(User user);

        IEnumerable<Authorization> GetCurrentAuthorizationsEnforceLoad(User user);

        bool Logout();

        bool TryLogin(string login, string password);

        void UnRegister(string path, EventHandler changed);
    }
}
