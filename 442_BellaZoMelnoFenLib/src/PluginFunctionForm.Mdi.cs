using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class PluginFunctionForm<TForm>
    {
        /// <summary>
        /// The program's main window, whose children the function's windows are.
        /// </summary>
        [Requirement]
        public IPluginMdi PluginMdi { get; set; }
    }
}
