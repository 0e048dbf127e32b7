/*
 * Keeps the user's database connections in memory and persists them as XML under the user's
 * application data folder, along with the name of the default connection. Init loads the file and
 * decrypts each password in place. Save writes copies whose passwords are encrypted, so the
 * in-memory objects keep plain passwords. Active is separate state that is never stored and is
 * announced through ActiveChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The user's database connections, stored with the default one in the file
    /// DatabaseConnections.xml of the user's application data (BellaZo), the passwords encrypted.
    /// </summary>
    public sealed class PluginDbConnection : Plugin, IPluginDbConnection
    {
        private readonly List<DatabaseConnectionInfo> _infos = new List<DatabaseConnectionInfo>();
        private DatabaseConnectionInfo _active;

        public event EventHandler ActiveChanged;

        public DatabaseConnectionInfo Active
        {
            get => _active;
            // The event fires on every assignment, even when the same connection is set again.
            set
            {
                _active = value;
                ActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default is only persisted when Save is called, and it is written by name.
        /// </summary>
        public DatabaseConnectionInfo Default { get; set; }

        private static string FileName => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BellaZo", "DatabaseConnections.xml");

        /// <summary>
        /// With replace, other entries sharing the name are dropped, but the instance itself is
        /// kept. The instance is then added only if the list does not already contain it.
        /// </summary>
        public void Add(DatabaseConnectionInfo info, bool replace)
        {
            Condition.ArgumentIsNotNull(info, nameof(info));
            if (replace)
            {
                _infos.RemoveAll(i => i != info && i.Name == info.Name);
            }
            if (!_infos.Contains(info))
            {
                _infos.Add(info);
            }
        }

        /// <summary>
        /// Deleting the default connection clears Default. Active is left unchanged, even when it
        /// was the deleted entry.
        /// </summary>
        public void Delete(DatabaseConnectionInfo info)
        {
            _infos.Remove(info);
            if (Default == info)
            {
                Default = null;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can iterate while Add or Delete change the list.
        /// </summary>
        public IEnumerable<DatabaseConnectionInfo> GetInfos() => _infos.ToList();

        /// <summary>
        /// A missing file is not an error; the list simply stays as it is.
        /// </summary>
        public override void Init()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            try
            {
                using (var stream = File.OpenRead(FileName))
                {
                    var file = (DatabaseConnections)new XmlSerializer(typeof(DatabaseConnections)).Deserialize(stream);
                    foreach (var info in file.Infos)
                    {
                        info.Password = Util.Decrypt(info.Password);
                        _infos.Add(info);
                    }
                    // The default is resolved by name against the loaded entries; an unmatched
                    // name leaves Default null, and duplicate names pick the first.
                    Default = file.Default == null ? null : _infos.FirstOrDefault(i => i.Name == file.Default);
                }
            }
            catch (Exception ex)
            {
                // An unreadable file leaves the list empty; the start then asks for a connection.
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Each entry is copied before encrypting, so the live objects are not altered. File.Create
        /// overwrites any earlier file, and the directory is created first because it may not exist
        /// yet.
        /// </summary>
        public void Save()
        {
            var file = new DatabaseConnections
            {
                Default = Default?.Name,
                Infos = _infos.Select(i => new DatabaseConnectionInfo(i) { Password = Util.Encrypt(i.Password) }).ToList()
            };
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (var stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(DatabaseConnections)).Serialize(stream, file);
            }
        }

        /// <summary>
        /// The content of the file.
        /// </summary>
        public sealed class DatabaseConnections
        {
            public string Default { get; set; }

            public List<DatabaseConnectionInfo> Infos { get; set; } = new List<DatabaseConnectionInfo>();
        }
    }
}
