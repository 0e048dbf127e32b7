/*
 * Plugin function that finishes payrolls, with overloads taking an internal account, an internal
 * account type or one payroll.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib
{
   public interface IPluginFinishPayroll : IPluginFunction, IPlugin
   {
      void Call(IInternalAccount account);

      void Call(IInternalAccountType accountType);

      void Call(Payroll payroll);
   }
}
