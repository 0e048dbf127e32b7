using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.Mapping.Management;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// Steps on the Mapping parts of the started program: a function called as its menu entry or
    /// context entry calls it, the dialogs it opens answered, the report management window.
    /// </summary>
    internal static class MappingSteps
    {
        /// <summary>
        /// The first control of the type on the page that the window's editors show.
        /// </summary>
        public static T FindOnPage<T>(Form form) where T : Control =>
            All(All(Ui.Find<ControlExtensionContextContainer>(form, "_controlExtensionContainer")).OfType<TabControl>().First().SelectedTab).OfType<T>().First();

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static T Plugin<T>() where T : class => MicroKernel.Singleton.GetPlugins<IPlugin>().OfType<T>().Single();

        /// <summary>
        /// Calls the function (a menu entry calls it without, a context entry with the object).
        /// </summary>
        public static void Call<T>(params object[] context) where T : class
        {
            var function = (IPluginFunction)Plugin<T>();
            Ui.Post(() => function.Call(new ArrayList(context)));
        }

        /// <summary>
        /// Fills the create dialog and confirms it; the created object then shows in the report
        /// management window, which is closed again.
        /// </summary>
        public static void Create<TForm>(Action<TForm> fill) where TForm : Form
        {
            ImportSteps.AnswerDialog(fill);
            var management = Ui.WaitForForm<FormManagement>();
            Ui.Run(management.Close);
        }
    }
}
