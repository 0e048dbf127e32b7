using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Direct database access by named statements: each namespace hands in its statement set
    /// (see <see cref="Config"/>) and runs its statements by name with parameters in mapping order.
    /// </summary>
    public interface IPluginDirectData : IPlugin
    {
        event EventHandler DatabaseClosed;

        event EventHandler DatabaseOpened;

        void AddConfig(string @namespace, XmlDocument doc);

        /// <returns>the id of the (first) inserted row</returns>
        int ExecuteNonQuery(string ns, string statementName, params object[] parameters);

        DataTable[] ExecuteRead(string ns, string statementName, params object[] parameters);

        object ExecuteScalar(string nameSpace, string statementName, params object[] parameters);

        void ExecuteScripts(IEnumerable<string> scripts);
    }
}
