/*
 * Collects jobs for progress display and routes them to the form. With a form open, a new job goes
 * straight to it; otherwise the job is stored and Show is called. Prepare adds every stored job to
 * a given form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.MelnoFen.ShowProgress
{
  public sealed class PluginShowProgress: PluginFunctionForm<FormProgress>, IPluginProgress
  {
    #region Private Attribute

    private readonly List<IJob> _jobs = new List<IJob>();

    #endregion
    #region Öffentliche Methoden

    public PluginShowProgress()
    {
      Caption = "Fortschrittsanzeige";
      MenuCaptionBase = "System";
      MenuPathBase = "/x_system";
      MenuPath = "/x_system/7_progress";
    }

    public void Add( IJob job )
    {
      if ( job == null ) throw new ArgumentNullException( nameof( job ) );

      if ( _jobs.Contains( job ) ) throw new ArgumentException( "Job wurde bereits hinzugefügt.", nameof( job ) );

      // SingleOrDefault throws if more than one form exists.
      FormProgress form = GetForms().SingleOrDefault();

      if ( form != null )
      {
        form.Add( job );
        _jobs.Add( job );
      }
      else
      {
        _jobs.Add( job );
        Show();
      }
    }

    #endregion
    #region Geschützte Methoden

    protected override void Prepare( FormProgress form )
    {
      // Negating IsDone sorts finished jobs first, each group ordered by Start.
      foreach ( IJob job in _jobs.OrderBy( j => !j.IsDone ).ThenBy( j => j.Start ) )
      {
        form.Add( job );
      }
    }

    #endregion
  }
}
