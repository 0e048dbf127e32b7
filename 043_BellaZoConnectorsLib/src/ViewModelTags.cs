/*
 * Wraps each tag string in a tag view model and passes the current count of existing items as its
 * position.
 */
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.Connectors.Lib
{
  public sealed class ViewModelTags : ViewModelBaseList<string, ViewModelTag>
  {
    public ViewModelTags(IEnumerable<string> tags)
    {
      foreach(var tag in tags)
      {
        Add(new ViewModelTag(Existing.Count, tag));
      }
    }
  }
}
