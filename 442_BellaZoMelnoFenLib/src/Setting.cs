using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A named setting of a user (or of all users when the user is null); its values are kept as
    /// <see cref="SettingData"/> by array index.
    /// </summary>
    public class Setting : UserCreatedObject
    {
        private readonly List<SettingData> _data = new List<SettingData>();

        public Setting(string name, User user)
        {
            Condition.ArgumentIsNotNull(name, nameof(name));
            Name = name;
            User = user;
        }

        public string Name { get; }

        public User User { get; }

        public void Add(SettingData data)
        {
            Condition.ArgumentIsNotNull(data, nameof(data));
            _data.Add(data);
        }

        public bool Contains(SettingData data) => _data.Contains(data);

        /// <summary>
        /// The values by array index; of several data at one index the last added counts.
        /// </summary>
        public string[] GetValues() => _data
            .GroupBy(d => d.ArrayIndex)
            .OrderBy(g => g.Key)
            .Select(g => g.Last().Value)
            .ToArray();

        public override string ToString() => Name;
    }
}
