using BellaZo.Budget.Lib;
using BellaZo.Budget.ModelRowData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelRowData
{
    /// <summary>
    /// Плагин модели данных
    /// </summary>
    public sealed class PluginModelRowData : PluginModel<IRowData>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public PluginModelRowData()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }

        /// <summary>
        /// После сохранения объекта
        /// </summary>
        /// <param name="link">Объект со ссылкой</param>
        protected override void AfterInsert(IRowData link)
        {
            // Insert may be called for an entry its row already lists, so the check keeps the
            // row's collection free of duplicates.
            if (!link.Row.Contains(link))
            {
                link.Row.Add(link);
            }
        }

        /// <summary>
        /// После извлечения объекта
        /// </summary>
        /// <param name="data">Объект</param>
        protected override void AfterSelect(IRowData data)
        {
            // Attaching after each load keeps the row's collection in step with stored entries.
            data.Row.Add(data);
        }

        /// <summary>
        /// Параметры для запроса на сохранение
        /// </summary>
        /// <param name="data">Данные объекта</param>
        /// <returns>Массив параметров</returns>
        protected override object[] ObjectToInsertParams(IRowData data)
        {
            // The order is positional: row, parent, number, name, description. Reordering shifts
            // every value into the wrong field.
            return new object[] { data.Row, data.Parent, data.Number, data.Name, data.Description };
        }

        /// <summary>
        /// Создание данных объекта из строки DataRow
        /// </summary>
        /// <returns>Объект сформированный из DataRow</returns>
        protected override IRowData RowToObject()
        {
            // Column indexes 1 to 5 follow the same order as the insert parameters.
            return new RowData(Read<IRow>(1), Read<IRow>(2), ReadString(3), ReadString(4), ReadString(5));
        }
    }
}
