using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the model plugins: registers its statement set (<see cref="Config"/>, XML) under
    /// its <see cref="Namespace"/> with the data layer, reads its objects with the statement
    /// "select" (parameter: the highest id read so far) once the database opens and stores new ones
    /// with "insert" (the parameters of <see cref="ObjectToInsertParams"/>, then user_creation
    /// and time_creation; several objects at once as repeats). A row holds the id, the values in
    /// insert order, user_creation and time_creation.
    /// </summary>
    public abstract partial class PluginModel<T> : Plugin, IPluginModel<T>, IModel where T : class
    {
        private readonly List<T> _list = new List<T>();
        private readonly Dictionary<int, T> _objects = new Dictionary<int, T>();
        private int _handledOpening;
        private bool _loading;
        private int _readOpening;
        private DataRow _row;

        protected PluginModel()
        {
            Namespace = GetType().FullName;
        }

        /// <summary>
        /// Reads the objects as soon as the database opens; otherwise at the first request.
        /// </summary>
        /// <summary>
        /// Decides from the value of the statement "allow_delete" (e.g. the number of references)
        /// whether an object may be deleted; null allows every deletion.
        /// </summary>
        public Func<object, bool> AllowDeletePredicate { get; set; }

        public bool AutoLoad { get; set; }

        /// <summary>
        /// The column of the creation time; empty when the rows have none.
        /// </summary>
        public string ColumnTimeCreation { get; set; } = "time_creation";

        /// <summary>
        /// The column of the creating user; empty when the rows have none.
        /// </summary>
        public string ColumnUserCreation { get; set; } = "user_creation";

        /// <summary>
        /// The statement set as XML text.
        /// </summary>
        public string Config { get; set; }

        public bool Loaded { get; private set; }

        public string Namespace { get; set; }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginModelFacadeUnsafe PluginModelFacadeUnsafe { get; set; }

        /// <summary>
        /// Raised after new objects are stored.
        /// </summary>
        public event EventHandler<TypedEnumerableEventArgs<T>> Created;

        /// <summary>
        /// Raised after objects are deleted.
        /// </summary>
        public event EventHandler<TypedEnumerableEventArgs<T>> Deleted;

        /// <summary>
        /// Raised when the objects are read for the first time after the database opens.
        /// </summary>
        public event EventHandler InitialLoadComplete;

        protected int LastId { get; private set; }

        Type IModel.ObjectType => typeof(T);

        IEnumerable<object> IModel.Objects => _list.ToList();

        public override void Init()
        {
            var document = new XmlDocument();
            document.LoadXml(Config);
            PluginDirectData.AddConfig(Namespace, document);
            PluginDirectData.DatabaseOpened += PluginDirectData_DatabaseOpened;
        }

        /// <summary>
        /// Reads the objects stored since the last read.
        /// </summary>
        public void Load()
        {
            if (_loading)
            {
                return;
            }
            _loading = true;
            var count = _list.Count;
            var initial = false;
            try
            {
                foreach (var table in PluginDirectData.ExecuteRead(Namespace, SelectStatement, GetSelectParams()))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        ReadRow(row);
                    }
                }
                if (!Loaded)
                {
                    Loaded = true;
                    initial = true;
                }
            }
            finally
            {
                _loading = false;
                _row = null;
            }
            UpdateDependedData();
            // Told once the dependent data are read too (the values of the settings, say).
            if (initial)
            {
                InitialLoadComplete?.Invoke(this, EventArgs.Empty);
            }
            if (_list.Count > count)
            {
                OnCreated(_list.Skip(count).Cast<object>().ToList());
            }
        }

        public T Lookup(int id)
        {
            if (!_objects.ContainsKey(id))
            {
                ((IModel)this).Load();
            }
            _objects.TryGetValue(id, out var obj);
            return obj;
        }

        /// <summary>
        /// Deletes the objects through the model facade (as the logged-in user) if every one may be
        /// deleted; false when one may not.
        /// </summary>
        public bool Delete(params T[] objects)
        {
            if (!ExecuteAllowDeletePredicate(objects))
            {
                return false;
            }
            PluginModelFacade.Delete(objects.Cast<object>().ToArray());
            return true;
        }

        /// <summary>
        /// True when AllowDeletePredicate allows each of the objects (the value of the statement
        /// "allow_delete" for the object).
        /// </summary>
        public bool ExecuteAllowDeletePredicate(params T[] objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            return AllowDeletePredicate == null
                || objects.All(o => AllowDeletePredicate(PluginDirectData.ExecuteScalar(Namespace, "allow_delete", o)));
        }

        /// <summary>
        /// Stores the objects through the model facade (as the logged-in user).
        /// </summary>
        public void Insert(params T[] objects) => PluginModelFacade.Save(objects.Cast<object>().ToArray());

        public List<T> Select() => ((IModel)this).Objects.Cast<T>().ToList();

        public List<T> Select(Predicate<T> predicate) => Select().Where(o => predicate(o)).ToList();

        void IModel.Delete(IList<object> objects, User user, DateTime time)
        {
            var list = objects.Cast<T>().ToList();
            Delete(list, user, time);
            Deleted?.Invoke(this, new TypedEnumerableEventArgs<T>(list));
        }

        bool IModel.ExecuteAllowDeletePredicate(IList<object> objects) => ExecuteAllowDeletePredicate(objects.Cast<T>().ToArray());

        void IModel.Insert(IList<object> objects, User user, DateTime time)
        {
            var list = objects.Cast<T>().ToList();
            list.ForEach(BeforeInsert);
            var parameters = list.SelectMany(o => ObjectToInsertParams(o).Concat(new object[] { user, time })).ToArray();
            var id = PluginDirectData.ExecuteNonQuery(Namespace, InsertStatement, parameters);
            foreach (var obj in list)
            {
                SetCreation(obj, id++, user, time);
                Add(obj);
            }
            list.ForEach(AfterInsert);
            Created?.Invoke(this, new TypedEnumerableEventArgs<T>(list));
            OnCreated(list.Cast<object>().ToList());
        }

        void IModel.Load()
        {
            if (ClearIfStale())
            {
                Load();
            }
        }

        object IModel.LookupObject(int id) => Lookup(id);

        protected virtual void AfterInsert(T obj)
        {
        }

        protected virtual void AfterSelect(T obj)
        {
        }

        protected virtual void BeforeInsert(T obj)
        {
        }

        internal virtual void Delete(IList<T> objects, User user, DateTime time) =>
            throw new InvalidOperationException("Die Objekte von " + typeof(T).Name + " können nicht gelöscht werden.");

        protected virtual object[] GetSelectParams() => new object[] { LastId };

        /// <summary>
        /// Has the model of TObject read the objects stored since its last read.
        /// </summary>
        protected void Load<TObject>() => PluginModelFacadeUnsafe.Load<TObject>();

        /// <summary>
        /// The values of a new object in the order of the statement "insert"; none by default.
        /// </summary>
        protected virtual object[] ObjectToInsertParams(T obj) => new object[0];

        /// <summary>
        /// The object of the id, from the model of TObject.
        /// </summary>
        protected TObject Lookup<TObject>(int id) => PluginModelFacadeUnsafe.Lookup<TObject>(id);

        /// <summary>
        /// The object referenced by the id in column i, from the model of TObject; a value of
        /// type TObject itself is taken as it is.
        /// </summary>
        protected TObject Read<TObject>(int i)
        {
            var value = ReadValue(i);
            if (value == null)
            {
                return default(TObject);
            }
            if (value is TObject same)
            {
                return same;
            }
            return PluginModelFacadeUnsafe.Lookup<TObject>(Convert.ToInt32(value));
        }

        protected bool ReadBool(int i)
        {
            var value = ReadValue(i);
            return value is string text ? bool.Parse(text) : Convert.ToBoolean(value);
        }

        protected DateTime ReadDateTime(int i) => Convert.ToDateTime(ReadValue(i));

        protected decimal ReadDecimal(int i) => Convert.ToDecimal(ReadValue(i));

        protected TEnum ReadEnum<TEnum>(int i) => (TEnum)Enum.Parse(typeof(TEnum), ReadString(i), true);

        protected int ReadInt(int i) => Convert.ToInt32(ReadValue(i));

        protected DateTime? ReadNullableDateTime(int i) => ReadValue(i) == null ? (DateTime?)null : ReadDateTime(i);

        protected int? ReadNullableInt(int i) => ReadValue(i) == null ? (int?)null : ReadInt(i);

        protected string ReadString(int i) => ReadValue(i) == null ? null : Convert.ToString(ReadValue(i));

        /// <summary>
        /// The value of column i of the row being read; null for NULL.
        /// </summary>
        protected object ReadValue(int i)
        {
            Condition.IsValidOperationIf(_row != null, "Es wird keine Zeile gelesen.");
            var value = _row[i];
            return value == DBNull.Value ? null : value;
        }

        internal virtual void ReadRowOfKnownObject(T obj, DataRow row)
        {
        }

        /// <summary>
        /// A new object for the row being read; by default made with T's parameterless constructor.
        /// </summary>
        protected virtual T RowToObject() => (T)Activator.CreateInstance(typeof(T), true);

        /// <summary>
        /// Reads the objects that depend on this model's objects, after each read.
        /// </summary>
        protected virtual void UpdateDependedData()
        {
        }

        internal User LookupUser(object id) =>
            id == null || id == DBNull.Value ? null : PluginModelFacadeUnsafe.Lookup<User>(Convert.ToInt32(id));

        private void Add(T obj)
        {
            var id = ((obj as IIdObject)?.Id).GetValueOrDefault();
            _objects[id] = obj;
            _list.Add(obj);
            LastId = Math.Max(LastId, id);
        }

        /// <summary>
        /// Drops the objects read from an earlier database. Models read each other's objects
        /// while the opening of a database is still being told to them one after another: a
        /// model asked for its objects before it was told drops the old ones first.
        /// </summary>
        /// <returns>false while no database is open</returns>
        private bool ClearIfStale()
        {
            var opening = ModelOpenings.Of(PluginDirectData);
            if (opening.Count == 0)
            {
                return false;
            }
            if (_readOpening != opening.Count)
            {
                _objects.Clear();
                _list.Clear();
                LastId = 0;
                Loaded = false;
                _readOpening = opening.Count;
                OnDatabaseOpened();
            }
            return true;
        }

        private void OnCreated(IList<object> objects)
        {
            (PluginModelFacadeUnsafe as PluginModelFacade)?.OnCreated(objects);
        }

        private void PluginDirectData_DatabaseOpened(object sender, EventArgs e)
        {
            var opening = ModelOpenings.Of(PluginDirectData);
            // The first model told of an opening counts it.
            if (_handledOpening == opening.Count)
            {
                opening.Count++;
            }
            _handledOpening = opening.Count;
            ClearIfStale();
            if (AutoLoad)
            {
                Load();
            }
        }

        internal virtual void OnDatabaseOpened()
        {
        }

        private void ReadRow(DataRow row)
        {
            var id = Convert.ToInt32(row[0]);
            if (_objects.TryGetValue(id, out var known))
            {
                ReadRowOfKnownObject(known, row);
                return;
            }
            _row = row;
            var obj = RowToObject();
            var columns = row.Table.Columns;
            SetCreation(obj, id,
                !string.IsNullOrEmpty(ColumnUserCreation) && columns.Contains(ColumnUserCreation) ? LookupUser(row[ColumnUserCreation]) : null,
                !string.IsNullOrEmpty(ColumnTimeCreation) && columns.Contains(ColumnTimeCreation) && row[ColumnTimeCreation] != DBNull.Value
                    ? Convert.ToDateTime(row[ColumnTimeCreation]) : default(DateTime));
            Add(obj);
            ReadRowOfKnownObject(obj, row);
            AfterSelect(obj);
        }

        private static void SetCreation(T obj, int id, User user, DateTime time)
        {
            if (obj is IdObject idObject)
            {
                idObject.Id = id;
            }
            if (obj is UserCreatedObject created)
            {
                created.UserCreation = user;
                created.TimeCreation = time;
            }
        }
    }
}
