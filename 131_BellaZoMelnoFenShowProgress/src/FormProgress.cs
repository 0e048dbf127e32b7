/*
 * Shows one bordered entry per added job in the auto-scrolling panel, each wrapping a progress
 * control for that job.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.MelnoFen.ShowProgress
{
  public partial class FormProgress: FormStandard
  {
    public FormProgress()
    {
      InitializeComponent();
    }

    public void Add( IJob job )
    {
      if ( job == null ) throw new ArgumentNullException( nameof( job ) );

      ControlJobProgress control = new ControlJobProgress( job )
      {
        Dock = DockStyle.Fill,
      };

      // Height adds the 4-pixel padding at top and bottom, so a 40-pixel control gets a 48-pixel
      // panel.
      Panel container = new Panel()
      {
        Height = control.Height + 2 * 4,
        BorderStyle = BorderStyle.FixedSingle,
        Padding = new Padding( 4 ),
        Dock = DockStyle.Top,
      };
      container.Controls.Add( control );

      _panel.Controls.Add( container );
    }
  }
}
