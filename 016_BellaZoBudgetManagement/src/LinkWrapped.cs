using System;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Management
{
   /// <summary>
   /// Класс отображения записи дерева линий в виде дерева
   /// </summary>
   public class LinkWrapped : UserDeletableObject
   {
      #region Constructors/Destructor
      /// <summary>
      /// Конструктор по умолчанию
      /// </summary>
      /// <param name="link">линия бюджета</param>
      public LinkWrapped(ILink link) :base(link.Position)
      {
         Condition.ArgumentIsNotNull(link, nameof(link));

         // Account, Position and Parent all read through Link, so it must be set before any of
         // them is used.
         Link = link;

         //Инициализация id
         Id = link.Id;
         //Зависимость добавления и удаления от всех класов
         AddImplicitDeletionGuide(link.Account);
      }
      #endregion

      #region Public methods
      /// <summary>
      /// Пребразование объекта в представление для отладки
      /// </summary>
      /// <returns>представление для отладки</returns>
      public override string ToString()
      {
         // The label is the account type number, a dash, then the account's own text; type number
         // 20 with account "Cash" gives "20 - Cash".
         return Account.Type.Number + " - " + Account;
      }
      #endregion

      #region Public properties
      /// <summary>
      /// Счет линии
      /// </summary>
      /// <returns>Счет</returns>
      public IAccount Account => Link.Account;
      /// <summary>
      /// Свойсто линия
      /// </summary>
      public ILink Link { get; }
      /// <summary>
      /// The owning position is reported as the parent, so in the deletion tree this node hangs
      /// under the same position that was passed to the base constructor.
      /// </summary>
      public override IUserDeletableObject Parent => Link.Position;
      /// <summary>
      /// родительская позиция
      /// </summary>
      public IPosition Position => Link.Position;
      #endregion
   }
}
