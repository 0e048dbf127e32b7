using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Castle.DynamicProxy;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// A window of the program (FormStandard) that offers every view setting that 421–426 keep,
    /// as the report windows offer them (the build holds none of those windows yet): a proxy of
    /// FormStandard whose settings are plain values.
    /// </summary>
    internal static class SettingsSteps
    {
        private static readonly ProxyGenerator _generator = new ProxyGenerator();

        /// <summary>
        /// Opens a new window, reads it once it has loaded, changes it and closes it.
        /// </summary>
        public static string Open(Func<FormStandard, string> read, Action<FormStandard> change = null) => Ui.Run(() =>
        {
            var interfaces = new[] { typeof(ISettingAccountDegrees), typeof(ISettingBeginEnd), typeof(ISettingCancelation), typeof(ISettingColumnsBase),
                typeof(ISettingCompressed), typeof(ISettingMandatoryClient) };
            using (var form = (FormStandard)_generator.CreateClassProxy(typeof(FormStandard), interfaces, new Values()))
            {
                form.Name = "FormSettingsProbe";
                form.Show();
                var result = read(form);
                change?.Invoke(form);
                form.Close();
                return result;
            }
        });

        /// <summary>
        /// Keeps the values of the settings' properties; everything else is the window's own.
        /// </summary>
        private sealed class Values : IInterceptor
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public void Intercept(IInvocation invocation)
            {
                var method = invocation.Method;
                if (!method.DeclaringType.IsInterface || method.DeclaringType == typeof(System.ComponentModel.INotifyPropertyChanged))
                {
                    invocation.Proceed();
                }
                else if (method.Name.StartsWith("set_"))
                {
                    _values[method.Name.Substring(4)] = invocation.Arguments[0];
                }
                else
                {
                    invocation.ReturnValue = _values.TryGetValue(method.Name.Substring(4), out var value) ? value
                        : method.ReturnType.IsValueType && Nullable.GetUnderlyingType(method.ReturnType) == null ? Activator.CreateInstance(method.ReturnType) : null;
                }
            }
        }
    }
}
