/*
 * Turns a free-text filter into predicates for folders and document infos. The text is split on
 * '=' and '+', keyword parts are normalized to their canonical spelling, and the part after a
 * keyword becomes that keyword's search value. A folder-name keyword sets the folder predicate and
 * is removed; the document keywords each add a predicate. If none applies, every word of the
 * remaining parts becomes a predicate over number, accounting text and name. A document matches
 * when it passes the age limit and any one predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

using Cons = BellaZo.Documents.Lib.Properties.Resources;

namespace BellaZo.Documents.Lib
{
	public class DocumentInfoFolderFilter
	{
		private readonly char[] _delimiters = { '=', '+' };
		private readonly string _filter;
		private readonly List<Func<DocumentInfo, bool>> _documentInfoFilter = new List<Func<DocumentInfo, bool>>();
		/// <summary>
		/// By default the age check lets every document through; the constructor replaces it only
		/// when a date is given.
		/// </summary>
		private readonly Func<DocumentInfo, bool> _documentAgeLimitation = (di => true);
		private static readonly string[] _FilterTokens = { Cons.FilterItemFolderName, Cons.FilterItemDocumentName, Cons.FilterItemDocumentNumber, Cons.FilterItemAccountingText };
		private List<string> _filterParts = new List<string>();

		private Func<Folder, bool> _folderFilter = (f => true);

		public DocumentInfoFolderFilter(string filter)
			: this(filter, null) { }

		public DocumentInfoFolderFilter(string filter, DateTime? documentsNotOlderThan)
		{
			Condition.ArgumentIsNotNull(filter, nameof(filter));
			// The date may be null or any day up to today; a future date fails.
			Condition.ArgumentIs(documentsNotOlderThan,
				date => date == null || date <= DateTime.Today,
				nameof(documentsNotOlderThan), string.Empty);

			_filter = filter;
			if(documentsNotOlderThan != null)
				_documentAgeLimitation = (di => di.TimeCreation >= documentsNotOlderThan);
			
			// An empty filter skips parsing and matches every document and every folder.
			if (!string.IsNullOrEmpty(filter))
			{
				Parse(filter);
				AdjustFilters();
				AssignFilters();
			}
			else
				AssignDefaultMatchingIsTrue();
		}

		/// <summary>
		/// False for an empty filter, and also when the only parts were a folder keyword and its
		/// value, because those are removed from the list.
		/// </summary>
		public bool HasAnyFilter => _filterParts.Any();

		public bool Match(DocumentInfo documentInfo)
		{
			Condition.ArgumentIsNotNull(documentInfo, nameof(documentInfo));
			// Predicates are OR-ed: with two keyword predicates, a document needs to satisfy only
			// one. If the list is empty, for example after the filter " " splits into words
			// yielding nothing, no document matches.
			return _documentAgeLimitation(documentInfo) && _documentInfoFilter.Any(func => func(documentInfo));
		}

		public bool Match(Folder folder)
		{
			Condition.ArgumentIsNotNull(folder, nameof(folder));
			return _folderFilter(folder);
		}

		private void AdjustFilters()
		{
			for (var i = 0; i < _filterParts.Count; i++)
			{
				// Matching is case-insensitive, so a keyword typed in any case is replaced by the
				// exact resource string that later equality checks compare against.
				var token = _FilterTokens.SingleOrDefault(to => to.ToLower() == _filterParts[i].ToLower());
				if(token != null)
					_filterParts[i] = token;
			}
		}

		/// <summary>
		/// Fallback when no keyword yielded a condition: each space-separated word of the remaining
		/// filter parts is searched in number, accounting text and name.
		/// </summary>
		private void AssignDefaultMatchByTextParts()
		{
			_filterParts.SelectMany(p => p.Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList().ForEach(
				fi => _documentInfoFilter.Add(
					di => IsVisible(di.DocumentNumber, fi) ||
						  IsVisible(di.AccountingText, fi) ||
						  IsVisible(di.Name, fi)));
		}

		private void AssignDefaultMatchingIsTrue()
		{
			_documentInfoFilter.Add(di => true);
		}

		private void AssignFilters()
		{
			// Folder parts are removed before the emptiness check, so a filter holding only a
			// folder keyword and value filters folders but matches all documents.
			if (ParseWildcardFolderName())
				RemoveFolderNameFilterItems();

			if (!_filterParts.Any())
			{
				AssignDefaultMatchingIsTrue();
				return;
			}

			ParseWildcardDocumentNumber();
			ParseWildcardAccountingText();
			ParseWildcardName();

			// Reached when keywords were absent or each had no value after it; e.g. "Foo+bar baz"
			// yields the words Foo, bar and baz, three predicates.
			if (!_documentInfoFilter.Any())
				AssignDefaultMatchByTextParts();
		}

		private string GetConditionValueAsString(string wildcard)
		{
			// The value is the part directly after the first occurrence of the keyword; a keyword
			// in last position yields an empty value and adds no predicate.
			var theRest = _filterParts.SkipWhile(p => p != wildcard).Skip(1).ToList();
			if (theRest.Any())
				return theRest.ElementAt(0);
			return string.Empty;
		}

		/// <summary>
		/// Case-insensitive substring test: "INV" is found in "invoice-7".
		/// </summary>
		private static bool IsVisible(string value, string part) => value.ToLower().Contains(part.ToLower());

		private void Parse(string filter) => _filterParts = filter.Split(_delimiters,
			StringSplitOptions.RemoveEmptyEntries).ToList();

		private void ParseWildcardAccountingText()
		{
			if (_filterParts.Any(p => p == Cons.FilterItemAccountingText))
			{
				var condition = GetConditionValueAsString(Cons.FilterItemAccountingText);
				if (!string.IsNullOrEmpty(condition))
					_documentInfoFilter.Add(di => IsVisible(di.AccountingText, condition));
			}
		}

		private void ParseWildcardDocumentNumber()
		{
			if (_filterParts.Any(p => p == Cons.FilterItemDocumentNumber))
			{
				var condition = GetConditionValueAsString(Cons.FilterItemDocumentNumber);
				if (!string.IsNullOrEmpty(condition))
					_documentInfoFilter.Add(di => IsVisible(di.DocumentNumber, condition));
			}

		}

		private bool ParseWildcardFolderName()
		{
			if (_filterParts.Any(p => p == Cons.FilterItemFolderName))
			{
				var condition = GetConditionValueAsString(Cons.FilterItemFolderName);
				if (!string.IsNullOrEmpty(condition))
				{
					_folderFilter = (f => IsVisible(f.Name, condition));
					return true;
				}
			}
			return false;
		}

		private void ParseWildcardName()
		{
			if (_filterParts.Any(p => p == Cons.FilterItemDocumentName))
			{
				var condition = GetConditionValueAsString(Cons.FilterItemDocumentName);
				if (!string.IsNullOrEmpty(condition))
					_documentInfoFilter.Add(di => IsVisible(di.Name, condition));
			}
		}

		private void RemoveFolderNameFilterItems()
		{
			// Only called after the folder keyword was found with a value, so First() always has
			// an element here.
			var condition = _filterParts.SkipWhile(p => p != Cons.FilterItemFolderName).Skip(1).First();
			_filterParts.Remove(Cons.FilterItemFolderName);
			_filterParts.Remove(condition);
		}
	}
}
