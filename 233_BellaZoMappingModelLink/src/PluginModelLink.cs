using System;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelLink
{
    /// <summary>
    /// Моделирует менеджер Ссылок в Системе
    /// </summary>
    public sealed class PluginModelLink : PluginModelDeletable<ILink>
    {
        /// <summary>
        /// Конструктор класса <see cref="PluginModelLink" color='blue'>класса</see>
        /// </summary>
        public
        PluginModelLink()
        {
            Config = Properties.Resources.Config;
            // Links are not loaded with the model; they are read only on request.
            AutoLoad = false;
        }

        /// <summary>
        /// Действие, выполняемое после вставки Ссылки в БД
        /// </summary>
        /// <param name="link">Ссылка</param>
        protected override
        void AfterInsert(ILink link)
        {
            // An insert can follow a link already held by its row, so the check keeps the row from
            // listing the same link twice.
            if (!link.Row.Contains(link))
                link.Row.Add(link);    
        }

        /// <summary>
        /// Действие, выполняемое после выборки Ссылки
        /// </summary>
        /// <param name="link">Ссылка</param>
        protected override
        void AfterSelect(ILink link)
        {
            // Added with no duplicate check, so each selected link is taken to be new to its row.
            link.Row.Add(link);
        }

        /// <summary>
        /// Получает параметры для вставки
        /// </summary>
        /// <param name="link">Ссылка</param>
        /// <returns>Массив параметров для вставки</returns>
        protected override
        object[] ObjectToInsertParams(ILink link)
        {
            return new object[] { link.Row, link.Account };
        }

        /// <summary>
        /// Закладывает выборку в Ссылку
        /// </summary>
        /// <returns>Ссылка</returns>
        protected override
        ILink RowToObject()
        {
            // Reads columns 1 and 2 as row and account, the same order ObjectToInsertParams
            // supplies them in.
            return new Link(Read<IRow>(1), Read<IAccount>(2));
        }

        /// <summary>
        /// Обновляет зависимые данные
        /// </summary>
        protected override
        void UpdateDependedData()
        {
            // Link data depends on the links, so it is reloaded whenever they change.
            Load<ILinkData>();
        }
    }
}
