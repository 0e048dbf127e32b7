/*
 * Supplies three list columns for user-created objects: the creator's name, the creator's login
 * and the creation time. The constructor registers each column under a key, and GetColumnValue
 * maps that key back to a value from the object.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SupplyColumnsForUserCreatedObjects.Properties;

namespace BellaZo.MelnoFen.SupplyColumnsForUserCreatedObjects
{
  public sealed class PluginSupplyColumnsForUserCreatedObjects : TemplatePluginColumnSupplier<IUserCreatedObject>
  {
    private const string _COLUMN_TIME_CREATION = "columnTimeCreation";
    private const string _COLUMN_USER_LOGIN = "columnUserLogin";
    private const string _COLUMN_USER_NAME = "columnUserName";
    

    public PluginSupplyColumnsForUserCreatedObjects()
    {
      AddColumn<string>(_COLUMN_USER_NAME, Resources.UserName, HorizontalAlignment.Left);
      AddColumn<string>(_COLUMN_USER_LOGIN, Resources.UserLogin, HorizontalAlignment.Left);
      // Only the time column is given the Compare delegate.
      AddColumn<DateTime>(_COLUMN_TIME_CREATION, Resources.TimeCreated, HorizontalAlignment.Left, Compare);
    }

    protected override object GetColumnValue(string columnName, IUserCreatedObject userCreatedObject)
    {
      switch (columnName)
      {
        case _COLUMN_USER_NAME:
          return userCreatedObject.UserCreation.Name;
        case _COLUMN_USER_LOGIN:
          return userCreatedObject.UserCreation.Login;
        case _COLUMN_TIME_CREATION:
          return userCreatedObject.TimeCreation;
        default:
          // Any key other than the three registered ones lands here; the message holds the
          // parameter name, not the unknown key.
          throw new ArgumentException("columnName");
      }
    }

    /// <summary>
    /// Orders by creation time: an earlier x gives a negative result and equal times give zero.
    /// </summary>
    private static int Compare(IUserCreatedObject x, IUserCreatedObject y)
    {
      return x.TimeCreation.CompareTo(y.TimeCreation);
    }
  }
}
