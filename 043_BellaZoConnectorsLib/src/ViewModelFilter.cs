/*
 * Filters a collection view of contacts by search text. The text is split on spaces, and a contact
 * stays visible only if it matches every non-blank word; blank text shows everything. Setting a
 * new Filter raises PropertyChanged, which refreshes the view, so CollectionView must be set
 * before Filter changes.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
  public class ViewModelFilter : TemplateModel
  {
    private ICollectionView _collectionView;
    private string _filter;

    public ICollectionView CollectionView
    {
      get
      {
        return _collectionView;
      }
      protected set
      {
        _collectionView = value;
        // Each item in the view is cast to ViewModelContact for matching.
        _collectionView.Filter = vm => IsMatch((ViewModelContact)vm);
      }
    }

    public string Filter
    {
      get
      {
        return _filter;
      }
      set
      {
        if(_filter != value)
        {
          _filter = value;
          OnPropertyChanged(nameof(Filter));
        }
      }
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);
      if(propertyName == nameof(Filter))
      {
        UpdateFilter();
      }
    }

    private bool IsMatch(ViewModelContact vm)
    {
      if(String.IsNullOrWhiteSpace(_filter))
      {
        return true;
      }
      var filterParts = _filter.Split(' ').WhereNot(string.IsNullOrWhiteSpace);
      // For "Ann Berlin" a contact must match both "Ann" and "Berlin".
      return filterParts.All(vm.IsMatch);
    }

    private void UpdateFilter()
    {
      CollectionView.Refresh();
    }
  }
}
