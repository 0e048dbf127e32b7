/*
 * Caches tags of objects of type T in a dictionary keyed by database id, all access guarded by one
 * lock. The first read loads every tag, and later loads fetch only rows whose id is above the
 * highest one seen. Set inserts all new tags with one statement and numbers them from the id that
 * statement returns. Delete runs the delete statement per tag and marks it in memory. Opening
 * another database empties the cache so the next read starts from scratch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that store tags of objects of type T. The statement set (Config) holds
    /// "select" (the tags with an id above the parameter: id, target, kind, value, user_creation,
    /// time_creation, id_deletion, user_deletion, time_deletion), "insert" (target, kind, value,
    /// user, time; repeated for several tags) and "delete" (tag, user, time).
    /// </summary>
    public abstract class PluginTagging<T> : Plugin, IPluginTagging<T> where T : class, IIdObject
    {
        /// <summary>
        /// Cached tags by database id; reads copy the values under _lock so callers never see the
        /// dictionary change.
        /// </summary>
        private readonly Dictionary<int, Tag<T>> _tags = new Dictionary<int, Tag<T>>();
        private readonly object _lock = new object();
        /// <summary>
        /// False until the first Load completes and again after a database is opened; GetAll then
        /// loads on demand.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Highest id read from the database, passed to "select" so that repeated loads only fetch
        /// newer rows. Set does not raise it, so its tags come back once on the next load and are
        /// then recognized by id.
        /// </summary>
        private int _lastId;

        protected string Config { get; set; }

        protected string Namespace { get; set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        public override void Init()
        {
            // When Namespace is not set by the subclass, the full type name keys the statement set
            // registered from Config.
            Namespace = Namespace ?? GetType().FullName;
            var document = new XmlDocument();
            document.LoadXml(Config);
            PluginDirectData.AddConfig(Namespace, document);
            // A newly opened database makes the cached ids meaningless, so the cache is reset
            // under the lock and reloaded from id 0 on the next read.
            PluginDirectData.DatabaseOpened += (sender, e) =>
            {
                lock (_lock)
                {
                    _tags.Clear();
                    _lastId = 0;
                    _loaded = false;
                }
            };
        }

        /// <summary>
        /// Tags already deleted are skipped. Each tag is written separately, so if a statement
        /// fails, the earlier tags stay deleted and the later ones are untouched.
        /// </summary>
        public void Delete(IEnumerable<Tag<T>> tags)
        {
            Condition.ArgumentIsNotNull(tags, nameof(tags));
            var user = PluginAuth.Current;
            var time = DateTime.Now;
            foreach (var tag in tags.Where(t => !t.IsDeleted))
            {
                PluginDirectData.ExecuteNonQuery(Namespace, "delete", tag, user, time);
                tag.Delete(user, time);
            }
        }

        public IEnumerable<Tag<T>> Get(string kind, bool includeDeleted) =>
            GetAll().Where(t => t.Kind == kind && (includeDeleted || !t.IsDeleted)).ToList();

        public IEnumerable<Tag<T>> Get(T target, string kind)
        {
            Condition.ArgumentIsNotNull(target, nameof(target));
            return GetAll().Where(t => t.TargetId == target.Id && t.Kind == kind && !t.IsDeleted).ToList();
        }

        /// <summary>
        /// With onlyPersistedTargets, tags whose TargetId is 0 or negative are left out.
        /// </summary>
        public IEnumerable<Tag<T>> GetAvailable(string kind, bool onlyPersistedTargets) =>
            GetAll().Where(t => t.Kind == kind && !t.IsDeleted && (!onlyPersistedTargets || t.TargetId > 0)).ToList();

        /// <summary>
        /// Runs Load on the thread pool without waiting; Load takes the lock, so it is serialized
        /// with Set and other reads, and only newer rows are fetched.
        /// </summary>
        public void ReLoadAsync()
        {
            Task.Run(() => Load());
        }

        /// <summary>
        /// An empty call returns an empty list without touching the database.
        /// </summary>
        public List<Tag<T>> Set(params TagParams<T>[] tagParams)
        {
            Condition.ArgumentIsNotNull(tagParams, nameof(tagParams));
            Condition.ArgumentsAreNotNull(tagParams, nameof(tagParams));
            var tags = tagParams.Select(p => new Tag<T>(p.Target, p.Kind, p.Value)).ToList();
            if (tags.None())
            {
                return tags;
            }
            var user = PluginAuth.Current;
            var time = DateTime.Now;
            // Parameters are flattened to five per tag, in the order target, kind, value, user,
            // time; two tags give ten parameters for one "insert".
            var parameters = tags.SelectMany(t => new object[] { t.TargetId, t.Kind, t.Value, user, time }).ToArray();
            var id = PluginDirectData.ExecuteNonQuery(Namespace, "insert", parameters);
            lock (_lock)
            {
                foreach (var tag in tags)
                {
                    // Ids are numbered upwards from the returned value: if the insert returns 41,
                    // two tags get 41 and 42.
                    tag.Id = id++;
                    tag.UserCreation = user;
                    tag.TimeCreation = time;
                    _tags[tag.Id] = tag;
                }
            }
            return tags;
        }

        /// <summary>
        /// _loaded is checked outside the lock, so two threads may both load. The second load then
        /// only asks for ids above _lastId and finds nothing new.
        /// </summary>
        private IEnumerable<Tag<T>> GetAll()
        {
            if (!_loaded)
            {
                Load();
            }
            lock (_lock)
            {
                return _tags.Values.ToList();
            }
        }

        private void Load()
        {
            lock (_lock)
            {
                // Columns 0 to 3 are read by position as id, target, kind and value, following the
                // column order of the "select" statement.
                foreach (var table in PluginDirectData.ExecuteRead(Namespace, "select", _lastId))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        var id = Convert.ToInt32(row[0]);
                        // Known ids keep their existing instance, so references held by callers
                        // stay valid across loads.
                        if (!_tags.TryGetValue(id, out var tag))
                        {
                            tag = new Tag<T>(Convert.ToInt32(row[1]), Convert.ToString(row[2]), Convert.ToString(row[3])) { Id = id };
                            _tags.Add(id, tag);
                            _lastId = Math.Max(_lastId, id);
                        }
                        // Deletions are applied to known and new tags alike when the row carries a
                        // deletion id. The user is not resolved here, only the deletion time, and
                        // tags already deleted explicitly are left untouched.
                        if (row.Table.Columns.Contains("id_deletion") && row["id_deletion"] != DBNull.Value && !tag.IsExplicitDeleted)
                        {
                            tag.Delete(null, Convert.ToDateTime(row["time_deletion"]));
                        }
                    }
                }
                _loaded = true;
            }
        }
    }
}
