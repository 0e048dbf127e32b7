/*
 * Edit model for one tag string. Tag holds the edited value and Original the stored one: Fill
 * copies Original into Tag, Clear blanks it, and Create returns the edited tag. The tag counts as
 * modified when it differs from Original and as valid when it is not blank. No property ever
 * reports an error, and IsMatch is a case-sensitive substring test.
 */
using BellaZo.MelnoFen.Lib;
using System.Collections.ObjectModel;

namespace BellaZo.Connectors.Lib
{
  public sealed class ViewModelTag : ViewModelBase<string>
  {
    private string _tag;
    /// <summary>
    /// Holds a single placeholder entry until AssistantTags assigns the shared list; the setter
    /// raises no change notification.
    /// </summary>
    private ObservableCollection<string> _knownTags = new ObservableCollection<string>{"No initial Tags"};

    public ViewModelTag(int position, string tag)
      : base(position, tag)
    {
      _tag = tag;
    }

    public ViewModelTag()
    {
    }

    public ObservableCollection<string> KnownTags
    {
      get
      {
        return _knownTags;
      }
      set
      {
        _knownTags = value;                
      }
    }

    public string Tag
    {
      get
      {
        return _tag;
      }
      set
      {
        if(_tag != value)
        {
          _tag = value;
          OnPropertyChanged(nameof(Tag));
        }
      }
    }

    public override string this[string propertyName]
    {
      get
      {
        return null;
      }
    }

    protected override void Clear()
    {
      Tag = string.Empty;
    }

    public override string Create()
    {
      return Tag;
    }

    protected override void Fill()
    {
      Tag = Original;
    }

    protected override bool GetIsModified()
    {
      return Tag != Original;
    }

    protected override bool GetIsValid()
    {
      return !string.IsNullOrWhiteSpace(Tag);
    }

    public override bool IsMatch(string filter)
    {
      return Tag.Contains(filter);
    }
  }
}
