/*
 * Holds the identity, selection, name and creation data shared by document view models; each
 * property reads and writes through the base Get and Set, passing a lambda that names the
 * property.
 */
using System;
using System.Linq.Expressions;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
  public class ViewModelChild : TemplateModel
  {
    public int Id
    {
      get { return Get(() => Id); }

      // Protected, so only derived types assign the Id.
      protected set { Set(value, () => Id); }
    }

    public bool IsSelected
    {
      get { return Get(() => IsSelected); }
      set { Set(value, () => IsSelected); }
    }

    public string Name
    {
      get { return Get(() => Name); }
      set { Set(value, () => Name); }
    }

    public DateTime TimeCreation
    {
      get { return Get(() => TimeCreation); }

      protected set { Set(value, () => TimeCreation); }
    }

    public string UserCreation
    {
      get { return Get(() => UserCreation); }

      protected set { Set(value, () => UserCreation); }
    }
  }
}
