using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinMediaColor = System.Windows.Media.Color;

namespace BellaZo.MelnoFen.MdiApp
{
  /// <summary>
  /// Container for all child forms. Only one <see cref="System.Windows.Forms.Form"/>
  /// can be used per process.
  /// </summary>
  public partial class FormMain : Form, IMainForm
  {
    // Created through its own WPF assembly, so that FormMain loads where WPF is missing (Mono);
    // there the splash is null.
    private static readonly dynamic _SplashScreen = CreateSplashScreen();

    private static Icon _applicationIcon;

    private double _fade;

    private readonly Dictionary<string, string> _infos = new Dictionary<string, string>();

    private double _splashFade;

    private MenuStrip _menuStrip;

    private Timer _splashTimer;

    /// <summary>
    /// Initializes a new instance of the <see cref="FormMain"/> class
    /// and sets the <see cref="Singleton"/>.
    /// </summary>
    public FormMain(Image splashImage)
    {
      // Second construction throws, because Singleton is the only reference RunApplication and
      // ApplicationIcon use.
      if (Singleton != null)
      {
        throw new InvalidOperationException("Es kann nur ein Hauptformular gestartet werden.");
      }

      Singleton = this;

      KeyDown += FormMain_KeyDown;

      InitializeComponent();

      // Icon set before construction is applied here; later changes go through the ApplicationIcon
      // setter.
      if (_applicationIcon != null)
      {
        Icon = _applicationIcon;
      }

      if (splashImage != null)
      {
        _SplashScreen.SetImage(splashImage);
      }
    }

    public FormMain() : this((Image)null)
    {
    }

    private static object CreateSplashScreen()
    {
      try
      {
        return Activator.CreateInstance(Type.GetType("BellaZo.MelnoFen.MdiApp.SplashScreen, BellaZo.MelnoFen.MdiApp.Splash", true));
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("Kein Splashscreen: " + ex.Message);
        return null;
      }
    }

    ~FormMain()
    {
      Singleton = null;
    }

    #region -- properties --

    public static Icon ApplicationIcon
    {
      get { return _applicationIcon; }
      set
      {
        _applicationIcon = value;

        if (Singleton != null)
        {
          Singleton.Icon = _applicationIcon;
        }
      }
    }

    public static FormMain Singleton { get; private set; }

    /// <summary>
    /// Returns or sets the color of the splash screen progress bar.
    /// </summary>
    public static WinMediaColor SplashProgressBarColor
    {
      get { return _SplashScreen.ProgressBarColor; }
      set { _SplashScreen.ProgressBarColor = value; }
    }

    /// <summary>
    /// Returns or sets the color for the text of the splash screen progress bar.
    /// </summary>
    public static WinMediaColor SplashProgressTextColor
    {
      get { return _SplashScreen.ProgressTextColor; }
      set { _SplashScreen.ProgressTextColor = value; }
    }


    public string TitleInfos => _infos.Aggregate(string.Empty, (cu, s) => cu + " " + s.Value);

    #endregion -- properties --

    /// <summary>
    /// Runs the application loading the <see cref="FormMain"/> class.
    /// </summary>
    public static void RunApplication()
    {
      RunApplication(null);
    }

    /// <summary>
    /// Runs the application loading the <see cref="FormMain"/> class.
    /// </summary>
    public static void RunApplication(Image splashImage)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

      // Constructor stores itself in Singleton, which Application.Run uses below.
      new FormMain(splashImage);

      var microKernel = new MicroKernel();

      // Plugins start in the background before the message loop, so the splash can show progress
      // while they load.
      microKernel.RunStartingInBackground();

      Application.Run(Singleton);
    }

    public void SetBoundsToVisibleScreen()
    {
      FormMain screen = this;

      Rectangle rect = Screen.FromControl(screen).WorkingArea;
      // Window is offset 100 pixels from the working area's corner and takes 85 percent of its
      // size; on a 1920x1040 area that is 1632x884 at (100,100).
      rect.Location = new Point(rect.Left + 100, rect.Top + 100);

      rect.Height = (int)(rect.Height * 0.85);
      rect.Width = (int)(rect.Width * 0.85);

      Bounds = rect;
    }

    /// <summary>
    /// Sets the info to be shown in this form's title bar
    /// </summary>
    /// <param name="info">the info element</param>
    public void SetInfo(KeyValuePair<string, string> info)
    {
      // Unknown keys are added and known keys overwritten, so each key holds one entry in the
      // title.
      if (!_infos.ContainsKey(info.Key))
      {
        _infos.Add(info.Key, string.Empty);
      }

      _infos[info.Key] = info.Value;

      UpdateText();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      // Confirmation is skipped during system shutdown; there only the base handling runs.
      if (!Environment.HasShutdownStarted)
      {
        string question = string.Format(Resources.QuestionCloseApplication,
            Application.ProductName);

        e.Cancel = DialogResult.Yes != MessageBox.Show(this,
            question, Resources.DialogTextCloseApplication,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      }

      base.OnClosing(e);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      UpdateText();

      // Splash is shown only while the kernel reports less than 100 percent; if loading already
      // finished, the form appears at full opacity.
      if (_SplashScreen != null &&
          MicroKernel.Progress < 100)
      {
        ShowSplash();

        // Subscribed after ShowSplash so the fade-out always starts from a splash that is already
        // visible.
        MicroKernel.LoadPluginsCompleted += this.MicroKernel_LoadPluginsCompleted;

        // Loading may have finished between the progress check and the subscription.
        if (MicroKernel.Progress >= 100)
        {
          MicroKernel_LoadPluginsCompleted(this, EventArgs.Empty);
        }
      }
    }

    private void FadeOutSplash()
    {
      _fade = 0.1;
      // Fade steps are a tenth of the current splash opacity, so the splash reaches zero after
      // about ten ticks (0.5 gives steps of -0.05), while this form gains 0.1 per tick and reaches
      // 1 in the same ten ticks.
      _splashFade = -_SplashScreen.Opacity / 10.0;
    }

    private void FormMain_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Alt && e.Shift && e.KeyCode == Keys.Space)
      {
        // Alt+Shift+Space pulls the window back onto the primary screen; KeyPreview lets the form
        // see this key while a child has focus.
        SetBoundsToPrimaryScreen();
      }
    }

    private void FormMain_SizeChanged(object sender, EventArgs e)
    {
      // Opacity 0 means the splash is still in front, so minimizing or restoring the hidden main
      // form is mirrored onto the splash window.
      if (Opacity == 0)
      {
        MirrorWindowStateToSplash();
      }
    }

    // Apart from the handler, which runs everywhere, since this line needs WPF's types.
    private void MirrorWindowStateToSplash()
    {
        _SplashScreen.WindowState = WindowState == FormWindowState.Minimized ?
            System.Windows.WindowState.Minimized : System.Windows.WindowState.Normal;
    }

    private bool GetMainFormIsVisibleOnScreen()
    {
      return false;
    }

    private void MicroKernel_LoadPluginsCompleted(object sender, EventArgs e)
    {
      // Unsubscribed first so a repeated completion event cannot restart the fade-out.
      MicroKernel.LoadPluginsCompleted -= this.MicroKernel_LoadPluginsCompleted;

      FadeOutSplash();
    }

    private void SetBoundsToPrimaryScreen()
    {
      Rectangle rect = Screen.PrimaryScreen.WorkingArea;
      rect.Location = new Point(rect.Left + 100, rect.Top + 100);

      rect.Height = (int)(rect.Height * 0.85);
      rect.Width = (int)(rect.Width * 0.85);

      Bounds = rect;
    }

    private void ShowSplash()
    {
      Opacity = 0;
      _SplashScreen.Opacity = 0.5;
      // Positive step fades the splash in from 0.5 until plugin loading completes and
      // FadeOutSplash turns the step negative.
      _splashFade = 0.05;

      SizeChanged += FormMain_SizeChanged;

      _SplashScreen.Show();

      _splashTimer.Enabled = true;
      _splashTimer.Start();
    }

    private void SplashTimer_Tick(object sender, EventArgs e)
    {
      UpdateSplash();
    }

    private void UpdateSplash()
    {
      // Splash and main form move in opposite directions on each tick, so one fades out while the
      // other fades in.
      _SplashScreen.Opacity += _splashFade;
      Opacity += _fade;

      if (_SplashScreen.Opacity > 0)
      {
        _SplashScreen.SetProgress(MicroKernel.Progress, MicroKernel.Status);
      }
      else
      {
        // Once the splash is gone, opacity is forced to exactly 1 to absorb rounding from the
        // repeated 0.1 steps.
        SizeChanged -= FormMain_SizeChanged;
        Opacity = 1;
        _SplashScreen.Close();
        _splashTimer.Stop();
      }
    }

    private void UpdateText()
    {
      // Example: with infos "A" and "B" the suffix is "  A B", each value preceded by a space.
      Text = Application.ProductName + " " +
          Application.ProductVersion + " " +
          _infos.Aggregate(string.Empty, (cu, s) => cu + " " + s.Value);
    }
  }
}
