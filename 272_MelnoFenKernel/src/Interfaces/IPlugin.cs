/*
 * Contract the kernel drives: it assigns Kernel, then calls Init, Start and Stop.
 */
namespace MelnoFen.Kernel.Interfaces
{
    using MelnoFen.Kernel.Classes;

    public interface IPlugin
    {
        MicroKernel Kernel { set; }

        void Init();

        void Start();

        void Stop();
    }
}
