/*
 * Contract for a plugin that maps payrolls to accounting circles, one at a time or in bulk from
 * booking parameters, and reports integer progress through an event.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib
{
   public interface IPluginAccountingCircle
   {
      event EventHandler<TypedEventArgs<int>> Progress;

      void ClearCache();

      AccountingCircle GetAccountingCircle(Payroll payroll);

      Dictionary<Payroll, AccountingCircle> GetAccountingCircles(PayrollBookingParameter parameter);
   }
}
