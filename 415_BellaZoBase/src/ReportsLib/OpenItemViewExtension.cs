/*
 * True only for OnlyNotClear, BalanceDifferentZero and BalanceDifferentZeroOrNotClear; any other
 * view gives false.
 */
namespace BellaZo.Base.ReportsLib
{
  public static class OpenItemViewExtension
  {
    public static bool NotClearVisible(this OpenItemView openItemView)
    {
      return openItemView == OpenItemView.OnlyNotClear || openItemView == OpenItemView.BalanceDifferentZero ||
             openItemView == OpenItemView.BalanceDifferentZeroOrNotClear;
    }
  }
}
