using System;

namespace BellaZo.MelnoFen.MdiApp
{
  /// <summary>
  /// The program's start: the main window loads the kernel and with it every plugin.
  /// </summary>
  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      FormMain.RunApplication();
    }
  }
}
