/*
 * Collects export options and writes the chosen option's exporter stream to a file. Each option
 * pairs a save-dialog file filter with an exporter. Add plus IEnumerable allow
 * collection-initializer syntax. Export either uses the first option for a known file, or lets the
 * user pick a file and filter in a save dialog, where the filter selects the option. After the
 * file is written, the option's success action may open or print it through the shell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib
{
  public sealed class FileExporter : IEnumerable<FileExporter.ExportOption>
  {
    private readonly List<ExportOption> _exportOptions = new List<ExportOption>();

    public void Add(ExportOption exportOption)
    {
      _exportOptions.Add(exportOption);
    }

    public void Export(FileInfo fileInfo)
    {
      // Uses only the first option. First throws when no option has been added.
      _Export(fileInfo, _exportOptions.First());
    }

    public void Export(string title, string filename)
    {
      var sfd = new SaveFileDialog
      {
        Title = title,
        AddExtension = true,
        FileName = filename,
        Filter = _exportOptions.Select(eo => eo.FileFilter).Concat("|")
      };
        
      if (sfd.ShowDialog() == DialogResult.OK)
      {
        // SaveFileDialog.FilterIndex is one-based, so picking the filter at position 2 selects
        // _exportOptions[1].
        _Export(new FileInfo(sfd.FileName), _exportOptions[sfd.FilterIndex - 1]);
      }
    }

    public IEnumerator<ExportOption> GetEnumerator()
    {
      return _exportOptions.GetEnumerator();
    }

    private void _Export(FileInfo fileInfo, ExportOption exportOption)
    {
      Stream streamExport = null;
      // With progress shown, the option's Progress field is pointed at the dialog's
      // ReportProgress, and Execute runs inside StartWithProgressDialog. A cancelled run discards
      // the stream, so no file is written.
      if (exportOption.ShowProgress)
      {
        var asyncProcessProgressSupporter = new AsyncProcessProgressSupporter("Datei schreiben")
        {
          ProgressMax = 100
        };

        exportOption.Progress = asyncProcessProgressSupporter.ReportProgress;
        asyncProcessProgressSupporter.StartWithProgressDialog(() => { streamExport = exportOption.Execute(); });
        if (asyncProcessProgressSupporter.Canceled)
        {
          streamExport = null;
        }
      }
      else
      {
        streamExport = exportOption.Execute();
      }

      // A null stream, whether from cancellation or from an exporter, writes nothing and skips the
      // success action.
      if (streamExport != null)
      {
        // FileInfo.Create creates the file or overwrites an existing one.
        using (var fileStream = fileInfo.Create())
        {
          // Rewinds first because CopyTo reads from the current position, and an exporter may
          // leave the position at the end.
          streamExport.Seek(0, SeekOrigin.Begin);
          streamExport.CopyTo(fileStream);
        }

        switch (exportOption.SuccessAction)
        {
          case SuccessAction.Open:
            Process.Start(fileInfo.FullName);
            break;
          case SuccessAction.Print:
            // Printing uses the shell "print" verb registered for the file type, which requires
            // UseShellExecute.
            Process.Start(
              new ProcessStartInfo(fileInfo.FullName)
              {
                UseShellExecute = true,
                Verb = @"print",
                RedirectStandardOutput = false,
                CreateNoWindow = true
              });
            break;
        }
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public enum SuccessAction
    {
      Nothing,
      Open,
      Print
    }

    /// <summary>
    /// Binds one file filter to one exporter. Execute asks the exporter for a new stream on each
    /// call.
    /// </summary>
    public class ExportOption
    {
      private readonly ExporterBase _exporter;
      /// <summary>
      /// Assigned by FileExporter only when ShowProgress is true.
      /// </summary>
      public Action<int, int, string> Progress;

      public ExportOption(string fileFilter, bool showProgress, ExporterBase exporter,
                          SuccessAction successAction)
      {
        FileFilter = fileFilter;
        ShowProgress = showProgress;
        _exporter = exporter;
        SuccessAction = successAction;
      }

      public string FileFilter { get; }

      public bool ShowProgress { get; }

      public SuccessAction SuccessAction { get; }

      public Stream Execute()
      {
        return _exporter.GetStream();
      }
    }
  }
}
