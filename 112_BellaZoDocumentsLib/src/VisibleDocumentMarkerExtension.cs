/*
 * Extends VisibleDocumentMarker with a localized name, used for example in the explorer's view
 * combo box, and with a test of whether a document's info passes that marker's filter.
 */
using System;
using BellaZo.Documents.Lib.Properties;

namespace BellaZo.Documents.Lib
{
	public static class VisibleDocumentMarkerExtension
	{
		public static string ToDisplayName(this VisibleDocumentMarker marker)
		{
			switch (marker)
			{
				case VisibleDocumentMarker.All:
					return Resources.DisplayNameVisibleDocumentMarkerAll;
				case VisibleDocumentMarker.NotBooked:
					return Resources.DisplayNameVisibleDocumentMarkerNotBooked;
				case VisibleDocumentMarker.MissingExpectedMetadata:
					return Resources.DisplayNameVisibleDocumentMarkerMissingExpectedMetadata;
				case VisibleDocumentMarker.Archived:
					return Resources.DisplayNameVisibleDocumentMarkerArchived;
				default:
					// An unknown marker gets an empty name instead of an exception.
					return string.Empty;
			}
		}

		/// <summary>
		/// All and Archived show every document, NotBooked those without a link, and
		/// MissingExpectedMetadata those not booked that lack what booking assistance needs.
		/// </summary>
		public static bool IsVisible(this VisibleDocumentMarker marker, DocumentInfo documentInfo)
		{
			switch (marker)
			{
				case VisibleDocumentMarker.All:
				case VisibleDocumentMarker.Archived:
					return true;
				case VisibleDocumentMarker.NotBooked:
					return documentInfo.IsNotBooked;
				case VisibleDocumentMarker.MissingExpectedMetadata:
					return !documentInfo.HasSufficientMetaData;
				default:
					// An unknown marker hides every document.
					return false;
			}
		}
	}
}
