using System;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// What the model facade needs of each model plugin, whatever its object type.
    /// </summary>
    internal interface IModel
    {
        bool Loaded { get; }

        Type ObjectType { get; }

        IEnumerable<object> Objects { get; }

        void Delete(IList<object> objects, User user, DateTime time);

        bool ExecuteAllowDeletePredicate(IList<object> objects);

        void Insert(IList<object> objects, User user, DateTime time);

        void Load();

        object LookupObject(int id);
    }
}
