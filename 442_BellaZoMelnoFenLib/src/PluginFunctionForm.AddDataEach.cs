using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class PluginFunctionForm<TForm>
    {
        /// <summary>
        /// A method of the window marked with <see cref="AddDataAttribute"/> that takes a single
        /// object gets each object of its type that a model stores or reads anew, while the
        /// window is open.
        /// </summary>
        private void ObserveAddDataEach(TForm form, MethodInfo method, Type type)
        {
            var observe = typeof(PluginFunctionForm<TForm>).GetMethod(nameof(ObserveAddDataEachOf), BindingFlags.NonPublic | BindingFlags.Instance);
            observe.MakeGenericMethod(type).Invoke(this, new object[] { form, method });
        }

        private void ObserveAddDataEachOf<T>(TForm form, MethodInfo method)
        {
            EventHandler<TypedEnumerableEventArgs<T>> handler = (sender, e) =>
            {
                if (form.IsDisposed || !form.IsHandleCreated)
                {
                    return;
                }
                var created = e.Enumerable.ToList();
                AddLater(form, () =>
                {
                    foreach (var obj in created.Where(o => !form.IsDisposed))
                    {
                        method.Invoke(form, new object[] { obj });
                    }
                });
            };
            PluginModelFacade.ObserveCreated(handler);
            form.FormClosed += (sender, e) => PluginModelFacade.RemoveObserver(handler);
        }
    }
}
