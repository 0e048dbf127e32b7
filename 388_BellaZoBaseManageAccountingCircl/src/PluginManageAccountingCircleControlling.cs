/*
 * Adds two context actions that tag accounting circles as successfully or not successfully
 * checked. Each action needs every selected circle to be persisted and the user to hold a right
 * that Init defines. Both actions go through Process, which creates tags of one kind, deletes
 * available tags of the opposite kind on the same circles, and can append a controlling text to
 * each circle's memo. A message box then reports what happened, using the TaggingResult that
 * Process returns.
 */
namespace BellaZo.Base.ManageAccountingCircleControlling
{
  using global::MelnoFen.Kernel.Attributes;
  using global::MelnoFen.Kernel.Classes;
  using BellaZo.Base.Lib;
  using BellaZo.MelnoFen.Lib;
  using BellaZo.MelnoFen.Lib.Attributes;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;

  
  /// <summary>
  /// Caption, CanExecute and Execute refer to methods of this class by name as strings, so they
  /// must stay in step with the method names below.
  /// </summary>
  [ContextFunction(
  typeof(AccountingCircle),
  Resources = typeof(Properties.Resources),
  Caption = "GetCaptionSetTagSuccessfullyChecked",
  CanExecute = "CanSetTagSuccessfullyChecked",
  Execute = "SetTagSuccessfullyChecked",
  Rank = "base-65_tag_10_successfully_checked_accounting_circle",
  Category = ContextFunctionCategory.Other)]
  [ContextFunction(
  typeof(AccountingCircle),
  Resources = typeof(Properties.Resources),
  Caption = "GetCaptionSetTagNotSuccessfullyChecked",
  CanExecute = "CanSetTagNotSuccessfullyChecked",
  Execute = "SetTagNotSuccessfullyChecked",
  Rank = "base-65_tag_11_not_successfully_checked_accounting_circle",
  Category = ContextFunctionCategory.Other)]
  public sealed class PluginManageAccountingCircleControlling : Plugin
  {
    /// <summary>
    /// An empty selection passes the common check, because All is true for an empty sequence, so
    /// only the permission decides the result.
    /// </summary>
    public bool CanSetTagNotSuccessfullyChecked(IEnumerable<AccountingCircle> accountingCircles)
    {
      bool commonCheck = this.CheckSetTagCommonRequierments(accountingCircles);

      return commonCheck && this.PluginAuth.Access("controling/2accounting_circle_not_successfully_checked");
    }

    /// <summary>
    /// The single-item overloads wrap the circle in a one-element array and delegate to the
    /// collection overloads.
    /// </summary>
    public bool CanSetTagNotSuccessfullyChecked(AccountingCircle accountingCircle)
    {
      return this.CanSetTagNotSuccessfullyChecked(new[] { accountingCircle });
    }

    public bool CanSetTagSuccessfullyChecked(AccountingCircle accountingCircle)
    {
      return this.CanSetTagSuccessfullyChecked(new[] { accountingCircle });
    }

    public bool CanSetTagSuccessfullyChecked(IEnumerable<AccountingCircle> accountingCircles)
    {
      bool commonCheck = this.CheckSetTagCommonRequierments(accountingCircles);

      return commonCheck && this.PluginAuth.Access("controling/1accounting_circle_successfully_checked");
    }

    /// <summary>
    /// Picks the singular caption when IsSingle holds for the selection, otherwise the plural
    /// caption.
    /// </summary>
    public string GetCaptionSetTagNotSuccessfullyChecked(IEnumerable<AccountingCircle> accountingCircles)
    {
      return accountingCircles.IsSingle() ? Properties.Resources.CaptionSetTagNotSuccessfullyCheckedSingle : Properties.Resources.CaptionSetTagNotSuccessfullyCheckedMultiple;
    }

    public string GetCaptionSetTagSuccessfullyChecked(IEnumerable<AccountingCircle> accountingCircles)
    {
      return accountingCircles.IsSingle() ? Properties.Resources.CaptionSetTagSuccessfullyCheckedSingle : Properties.Resources.CaptionSetTagSuccessfullyCheckedMultiple;
    }

    /// <summary>
    /// These dependencies are used without null checks, so they must be set before Init or any
    /// action runs.
    /// </summary>
    [Requirement]
    public IPluginAuth PluginAuth { get; set; }

    [Requirement]
    public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

    [Requirement]
    public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

    /// <summary>
    /// The right keys defined here must match, character for character, the strings passed to
    /// Access in the Can methods.
    /// </summary>
    public override void Init()
    {
      this.PluginAuth.Define("controling", Properties.Resources.AccessCaptionControlling, string.Empty);
      this.PluginAuth.Define("controling/1accounting_circle_successfully_checked", Properties.Resources.AccessCaptionSetTagSuccessfullyChecked, Properties.Resources.AccessDescriptionSetTagSuccessfullyChecked);
      this.PluginAuth.Define("controling/2accounting_circle_not_successfully_checked", Properties.Resources.AccessCaptionSetTagNotSucessfullyChecked, Properties.Resources.AccessDescriptionSetTagNotSuccessfullyChecked);
    }

    public void SetTagNotSuccessfullyChecked(AccountingCircle accountingCircle)
    {
      this.SetTagNotSuccessfullyChecked(new[] { accountingCircle });
    }

    public void SetTagNotSuccessfullyChecked(IEnumerable<AccountingCircle> accountingCircles)
    {
      AccountingCircle[] accountingCirclesAsArray = accountingCircles.ToArray();

      var formEnterControllingText = new FormEnterControllingText();

      // The text limit leaves room for the longest existing memo; with a maximum of 200 and a
      // longest memo of 150, the user may type 46 characters. Max throws on an empty selection, so
      // at least one circle is needed here.
      formEnterControllingText.SetTtextMaxLength(Constants.MAX_LENGTH_BOOKING_MEMO - accountingCirclesAsArray.Max(c => c.Memo.Length) - 4);
      
      var controllingText = string.Empty;

      // Cancelling the dialog or entering blank text leaves controllingText empty, but the tagging
      // below still runs; only the memo update is skipped.
      if (formEnterControllingText.ShowDialog() == DialogResult.OK && !formEnterControllingText.ControllingText.IsNullOrWhiteSpace())
      {
        controllingText = Environment.NewLine + Properties.Resources.TextControllingHeadline + Environment.NewLine + formEnterControllingText.ControllingText;
      }

      // Sets the NotSuccessfully kind and removes the Successfully kind, the reverse of
      // SetTagSuccessfullyChecked.
      var result = this.Process(accountingCirclesAsArray, "Tag.AccountingCircle.Checked.NotSuccessfully", "Tag.AccountingCircle.Checked.Successfully", controllingText);

      // The caption depends on the number of created tags, not on the number of selected circles.
      MessageBox.Show(this.GetMessageTextTaggedAsNotSuccessfullyChecked(result), result.CreatedTags.IsSingle() ? Properties.Resources.MessageCaptionTaggedCommonSingle : Properties.Resources.MessageCaptionTaggedCommonMultiple);
    }

    public void SetTagSuccessfullyChecked(AccountingCircle accountingCircle)
    {
      this.SetTagSuccessfullyChecked(new[] { accountingCircle });
    }

    public void SetTagSuccessfullyChecked(IEnumerable<AccountingCircle> accountingCircles)
    {
      // No controlling text is passed, so the default empty string keeps Process from changing any
      // memo.
      var result = this.Process(accountingCircles.ToArray(), "Tag.AccountingCircle.Checked.Successfully", "Tag.AccountingCircle.Checked.NotSuccessfully");

      MessageBox.Show(this.GetMessageTextTaggedAsSuccessfullyChecked(result), result.CreatedTags.IsSingle() ? Properties.Resources.MessageCaptionTaggedCommonSingle : Properties.Resources.MessageCaptionTaggedCommonMultiple);
    }

    private bool CheckSetTagCommonRequierments(IEnumerable<AccountingCircle> accountingCircles)
    {
      return accountingCircles.All(c => c.IsPersisted);
    }

    private string GetMessageTextTaggedAsNotSuccessfullyChecked(TaggingResult result)
    {
      // Four is only an initial capacity; the builder grows as needed.
      var stringBuilder = new StringBuilder(4);

      stringBuilder.AppendLine(result.CreatedTags.IsSingle() ? Properties.Resources.MessageTextTaggedAsNotSuccessfullyCheckedSingle : string.Format(Properties.Resources.MessageTextTaggedAsNotSuccessfullyCheckedMultiple, result.CreatedTags.Length));

      if (result.RemovedTags.Any())
      {
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(Properties.Resources.TextHint);

        // Grouping by TargetId counts circles, not tags: three removed tags on two circles give a
        // count of 2.
        var counts = result.RemovedTags.GroupBy(t => t.TargetId).ToArray();

        stringBuilder.Append(counts.IsSingle() ? Properties.Resources.MessageTextRemovedTagSuccessfullyCheckedSingle : string.Format(Properties.Resources.MessageTextRemovedTagSuccessfullyCheckedMultiple, counts.Length));
      }

      return stringBuilder.ToString();
    }

    private string GetMessageTextTaggedAsSuccessfullyChecked(TaggingResult result)
    {
      var stringBuilder = new StringBuilder(4);

      stringBuilder.AppendLine(result.CreatedTags.IsSingle() ? Properties.Resources.MessageTextTaggedAsSuccessfullyCheckedSingle : string.Format(Properties.Resources.MessageTextTaggedAsSuccessfullyCheckedMultiple, result.CreatedTags.Length));

      if (result.RemovedTags.Any())
      {
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(Properties.Resources.TextHint);

        var counts = result.RemovedTags.GroupBy(t => t.TargetId).ToArray();

        stringBuilder.Append(counts.IsSingle() ? Properties.Resources.MessageTextRemovedTagNotSuccessfullyCheckedSingle : string.Format(Properties.Resources.MessageTextRemovedTagNotSuccessfullyCheckedMultiple, counts.Length));
      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Keeps only those available tags of the given kind whose TargetId equals the Id of a selected
    /// circle. Each tag is compared against the whole array.
    /// </summary>
    private IEnumerable<Tag<AccountingCircle>> GetTagsToRemove(AccountingCircle[] accountingCircles, string tagKind)
    {
      return this.PluginTaggingAccountingCircle.GetAvailable(tagKind, false).Where(t => accountingCircles.Any(c => c.Id == t.TargetId));
    }

    /// <summary>
    /// Tags are created before the opposite kind is deleted, and memos are written last.
    /// RemovedTags keeps the constructor's empty array when nothing is deleted.
    /// </summary>
    private TaggingResult Process(AccountingCircle[] accountingCircles, string tagToSet, string tagToRemove, string controllingText = "")
    {
      TaggingResult result = new TaggingResult
      {
        CreatedTags = this.SetTags(tagToSet, accountingCircles).ToArray()
      };

      var tagsToRemove = this.GetTagsToRemove(accountingCircles, tagToRemove).ToArray();

      if (tagsToRemove.Any())
      {
        this.PluginTaggingAccountingCircle.Delete(tagsToRemove);

        result.RemovedTags = tagsToRemove;
      }

      if (!controllingText.IsNullOrWhiteSpace())
      {
        foreach (AccountingCircle accountingCircle in accountingCircles)
        {
          // The other booking fields are passed back as they stand. Only the memo changes: the
          // controlling text is appended and the result is cut to the maximum memo length by
          // LeftMax.
          this.PluginTransactionDataFacade.CreateData(accountingCircle, accountingCircle.AccountingDate, accountingCircle.DocumentDate, accountingCircle.DocumentNumber, accountingCircle.Text, (accountingCircle.Memo + controllingText).LeftMax(Constants.MAX_LENGTH_BOOKING_MEMO));
        }
      }

      return result;
    }

    /// <summary>
    /// Each package from Packages goes to its own Set call, and the returned tags are collected in
    /// order. Each tag's value is the circle's Id as a string.
    /// </summary>
    private IEnumerable<Tag<AccountingCircle>> SetTags(string kind, IEnumerable<AccountingCircle> accountingCircles)
    {
      const int packageSize = 100;

      List<Tag<AccountingCircle>> result = new List<Tag<AccountingCircle>>();

      foreach (IEnumerable<AccountingCircle> package in accountingCircles.Packages(packageSize))
      {
        result.AddRange(this.PluginTaggingAccountingCircle.Set(package.Select(ac => new TagParams<AccountingCircle>
        {
          Target = ac,
          Kind = kind,
          Value = ac.Id.ToString()
        }).ToArray()));
      }

      return result;
    }
  }

  /// <summary>
  /// Both arrays start empty, so callers can call IsSingle, Any or Length without checking for
  /// null.
  /// </summary>
  internal class TaggingResult
  {
    public Tag<AccountingCircle>[] CreatedTags;

    public Tag<AccountingCircle>[] RemovedTags;

    public TaggingResult()
    {
      this.CreatedTags = new Tag<AccountingCircle>[0];
      this.RemovedTags = new Tag<AccountingCircle>[0];
    }
  }
}
