/*
 * Gives each tag view model the shared known-tags collection while it is assisted, and on Stop
 * swaps in a new empty collection so the tag no longer refers to the shared list. Edits trigger no
 * completion.
 */
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BellaZo.Connectors.Lib
{
  public sealed class AssistantTags : Assistant<ViewModelTag>
  {
    private readonly ObservableCollection<string> _knowTags;
    private readonly List<ViewModelTag> _vms = new List<ViewModelTag>();

    public AssistantTags(ObservableCollection<string> knownTags)
    {
      Condition.ArgumentIsNotNull(knownTags, nameof(knownTags));
      _knowTags = knownTags;
    }

    protected override void Complete(ViewModelTag viewModel, string changedPropertyName)
    {
    }

    protected override void Start(ViewModelTag viewModel)
    {
      viewModel.KnownTags = _knowTags;
    }

    protected override void Stop(ViewModelTag viewModel)
    {
      viewModel.KnownTags = new ObservableCollection<string>();
    }
  }
}
