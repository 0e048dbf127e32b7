using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// Steps of the service tests on the running program.
    /// </summary>
    internal static class ServiceSteps
    {
        /// <summary>
        /// Clicks the entry of the main menu and returns the window it opens.
        /// </summary>
        public static T Open<T>(params string[] captions) where T : Form
        {
            Ui.ClickMenu(captions);
            return Ui.WaitForForm<T>();
        }

        /// <summary>
        /// Closes the child windows of the main window, as the user closes each.
        /// </summary>
        public static void CloseWindows()
        {
            Ui.Run(() =>
            {
                foreach (var form in ProgramWithDatabase.Main.MdiChildren.ToList())
                {
                    form.Close();
                }
            });
        }

        /// <summary>
        /// A key pressed while the control has the focus.
        /// </summary>
        public static void Press(Control control, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new KeyEventArgs(keys) });
        }

        /// <summary>
        /// Compiles a class against the program's library and returns the named type.
        /// </summary>
        public static Type Compile(string source, string typeName)
        {
            var parameters = new System.CodeDom.Compiler.CompilerParameters(new[]
            {
                "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll",
                System.IO.Path.Combine(ProgramFolder.Path, "BellaZo.MelnoFen.Lib.dll"),
            })
            { GenerateInMemory = true };
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            if (result.Errors.HasErrors)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, result.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));
            }
            return result.CompiledAssembly.GetType(typeName, true);
        }
    }
}
