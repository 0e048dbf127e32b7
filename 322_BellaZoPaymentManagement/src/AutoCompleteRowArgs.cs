/*
 * Turns a non-negative amount entered for a payment row into signed Clearing and Paying values on
 * a RowArgs. The sign comes from args.Side: Debit keeps the amount positive, and any other side
 * negates it. Each method rejects a null args or a negative input before writing anything.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Payment.Management
{
  public static class AutoCompleteRowArgs
  {
    public static void SetClearing(decimal clearing, RowArgs args)
    {
      Condition.ArgumentIsNotNull(args, "args");

      if (clearing < decimal.Zero)
      {
        throw new ArgumentOutOfRangeException("clearing", "Betrag muss positiv sein.");
      }

      // Clearing and Paying get the same signed value. For example, a credit row with clearing 50
      // gets Clearing = Paying = -50.
      var amount = args.Side == AccountingSide.Debit ? clearing : -clearing;
      args.Clearing = amount;
      args.Paying = amount;
    }

    public static void SetDiscount(decimal discount, RowArgs args)
    {
      Condition.ArgumentIsNotNull(args, "args");

      if (discount < decimal.Zero)
      {
        throw new ArgumentOutOfRangeException("discount", "Betrag muss positiv sein.");
      }

      var amount = args.Side == AccountingSide.Debit ? discount : -discount;
      // Only Clearing changes. It is Paying plus the signed discount, so a debit row with Paying
      // 95 and discount 5 gets Clearing 100.
      args.Clearing = args.Paying + amount;
    }

    public static void SetPaying(decimal paying, RowArgs args)
    {
      Condition.ArgumentIsNotNull(args, "args");

      if (paying < decimal.Zero)
      {
        throw new ArgumentOutOfRangeException("paying", "Betrag muss positiv sein.");
      }

      var amount = args.Side == AccountingSide.Debit ? paying : -paying;
      args.Paying = amount;
      args.Clearing = amount;
    }

    public static void SetPercent(decimal percent, RowArgs args)
    {
      Condition.ArgumentIsNotNull(args, "args");

      if (percent < decimal.Zero)
      {
        throw new ArgumentOutOfRangeException("percent", "Der Prozentsatz muss positiv sein.");
      }

      // This works on the already-signed Clearing and ignores Side. For example, Clearing 200 and
      // percent 2.5 give diff 5.00 and Paying 195.00. Math.Round uses midpoint-to-even, so 0.125
      // becomes 0.12.
      var diff = Math.Round(args.Clearing * percent / 100, 2);
      args.Paying = args.Clearing - diff;
    }

    public static void SetRemain(decimal remain, RowArgs args)
    {
      Condition.ArgumentIsNotNull(args, "args");

      if (remain < decimal.Zero)
      {
        throw new ArgumentOutOfRangeException("remain", "Betrag muss positiv sein.");
      }

      var amount = args.Side == AccountingSide.Debit ? remain : -remain;
      // The remainder is subtracted from the row's Subtotal. For example, a debit row with
      // Subtotal 100 and remain 30 gets Clearing = Paying = 70.
      var value = args.Subtotal - amount;
      args.Clearing = value;
      args.Paying = value;
    }
  }
}
