namespace BellaZo.MelnoFen.Lib { public interface IPluginTagProviderTagObjects : global::MelnoFen.Kernel.Interfaces.IPlugin { } }
