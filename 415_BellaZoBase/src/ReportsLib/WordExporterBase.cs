/*
 * Fills a copy of a Word template by replacing tagged inline content controls with text. GetStream
 * copies the template and records each tag's current text. Subclasses then set replacement values
 * in AssignReplacements via SetTagTextValue, and write other content in WriteToWord. Finally each
 * tagged control is swapped for plain runs. A tag whose value was never set is replaced by empty
 * text, and a multi-line value becomes runs separated by breaks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using BellaZo.MelnoFen.Lib;
using Tag = DocumentFormat.OpenXml.Wordprocessing.Tag;

namespace BellaZo.Base.ReportsLib
{
  public abstract class WordExporterBase : ExporterBase
  {
    protected static readonly string Newline = Environment.NewLine;
    public Action<int, int, string> Progress;
    private readonly MemoryStream _template;
    /// <summary>
    /// Maps each tag to a pair of (original text, replacement text). Only tags found in the
    /// template get entries.
    /// </summary>
    private readonly Dictionary<string, Tuple<string, string>> _replacements = new Dictionary<string, Tuple<string, string>>();

    protected WordExporterBase(MemoryStream template)
    {
      _template = template;
    }

    public override MemoryStream GetStream()
    {
      var outputStream = new MemoryStream();
      // MemoryStream.WriteTo copies the template's whole buffer regardless of its position,
      // leaving _template intact for the next call.
      _template.WriteTo(outputStream);

      // The return sits inside the using, so disposing the document, which saves the package into
      // outputStream, happens before the caller gets the stream.
      using (var document = WordprocessingDocument.Open(outputStream, true))
      {
        var mainDocumentPart = document.MainDocumentPart.Document;

        // Tags must be collected before AssignReplacements runs, because SetTagTextValue ignores
        // tags that are not in the dictionary.
        AssignTagDictionary(mainDocumentPart);
        AssignReplacements();

        WriteToWord(mainDocumentPart);

        ProcessReplacements(mainDocumentPart);

        return outputStream;
      }
    }

    protected virtual void AssignReplacements()
    {
    }

    protected string GetTagTextOriginalValue(string tag)
    {
      Condition.ArgumentIs(tag, t => !string.IsNullOrEmpty(tag), nameof(tag));

      if (!_replacements.ContainsKey(tag))
      {
        return string.Empty;
      }

      return _replacements[tag].Item1;
    }

    protected void SetTagTextValue(string tag, string value)
    {
      Condition.ArgumentIs(tag, t => !string.IsNullOrEmpty(tag), nameof(tag));

      // An unknown tag is ignored. For a known tag, the original text stays as Item1.
      if (!_replacements.ContainsKey(tag))
      {
        return;
      }

      var originalContent = _replacements[tag].Item1;
      _replacements[tag] = Tuple.Create(originalContent, value);
    }

    protected void ShowProgress(int progressMax, int progress, string message)
    {
      // The arguments are reordered: callers pass the maximum first, while the delegate receives
      // progress first, then the maximum.
      Progress?.Invoke(progress, progressMax, message);
    }

    protected virtual void WriteToWord(OpenXmlElement document)
    {
    }

    private void AssignTagDictionary(OpenXmlElement document)
    {
      // ToList snapshots the matches before iterating. Only the first Tag in each control's
      // properties is used. A tag that repeats in later controls keeps the text of the first
      // control.
      foreach (var sdtRun in document.Descendants<SdtRun>().Where(cc => cc.Descendants<Tag>().Any(d => d.Val.HasValue)).ToList())
      {
        var tag = sdtRun.SdtProperties.Descendants<Tag>().FirstOrDefault();
        if (tag != null && !_replacements.ContainsKey(tag.Val))
        {
          _replacements.Add(tag.Val, Tuple.Create(GetTagTextValue(sdtRun.SdtContentRun), string.Empty));
        }
      }
    }

    private static string GetTagTextValue(SdtContentRun contentRun)
    {
      if (contentRun == null)
      {
        return string.Empty;
      }

      var value = new StringBuilder();
      // Joins the text of every Text descendant, so text split across runs, such as "Re" and
      // "port", comes back as "Report".
      foreach (var textElement in contentRun.Descendants<Text>())
      {
        value.Append(textElement.Text);
      }

      return value.ToString();
    }

    private void ProcessReplacements(Document document)
    {
      foreach (var keyValuePair in _replacements)
      {
        // Only the first control carrying each tag is replaced, so later controls with the same
        // tag stay in the document.
        ReplaceContentControl(document, keyValuePair.Key, keyValuePair.Value.Item2);
      }
    }

    private static void ReplaceContentControl(OpenXmlElement document, string tag, string content)
    {
      var contentRun = document.Descendants<SdtRun>().FirstOrDefault(cc => cc.Descendants<Tag>().Any(d => d.Val.HasValue && d.Val.Value == tag));
      if (contentRun == null)
      {
        return;
      }

      // A null content leaves the control untouched.
      if (content == null)
      {
        return;
      }

      var parent = contentRun.Parent as OpenXmlElement;
      // Clones the control's first run to keep its formatting and its Text element, and the clone
      // then takes the control's place.
      var run = (OpenXmlElement)contentRun.SdtContentRun.Elements<Run>().First().Clone();
      // On Windows, "A\r\nB\r\nC" becomes: the cloned run with "A", a break run, a run with "B", a
      // break run, and a run with "C".
      var arrString = content.Split(new[] {Newline}, StringSplitOptions.None);
      run.GetFirstChild<Text>().Text = arrString.First();
      parent.ReplaceChild(run, contentRun);
      var remainingLines = arrString.Skip(1).ToList();
      var runProperties = (RunProperties)run.GetFirstChild<RunProperties>();
      var lastNewRun = (OpenXmlElement)run;
      foreach (var remainingLine in remainingLines)
      {
        var breakRun = new Run(new Break());
        parent.InsertAfter(breakRun, lastNewRun);

        var newRun = new Run();
        var newText = new Text(remainingLine);
        // If the first run has no RunProperties, the new run gets only the text.
        if (runProperties != null)
        {
          // Clones the properties separately for each new run, because one element can belong to
          // only one parent.
          newRun.Append((RunProperties)runProperties.Clone());
        }
        newRun.Append(newText);
        parent.InsertAfter(newRun, breakRun);
        lastNewRun = newRun;
      }
    }
  }
}
