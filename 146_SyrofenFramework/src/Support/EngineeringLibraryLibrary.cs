using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Static helpers that tell how a support element stands to the engineering library entry it
	/// was taken from.
	/// </summary>
	public sealed class EngineeringLibraryLibrary
	{
		private const string NotAvailable = "N/A";

		private EngineeringLibraryLibrary()
		{
		}

		/// <summary>
		/// One line of the synchronization details of an element, by the row order of
		/// SynchronizationDetailListViewEditorModel: 0 the library entry's id, 1 its label, 2 the
		/// element's date modified, 3 the library source, 4 the library entry's date modified,
		/// 5 the status, 6 the engineering reference guid. Rows that need the library give "N/A"
		/// when the element is not linked or the library or its entry cannot be reached.
		/// </summary>
		public static string GetSummaryFor(int aintSummaryPosition, ISupportElement element, HmiProductBeta product)
		{
			bool linked = element.EngineeringLibraryGuid != Guid.Empty && element.EngineeringReferenceGuid != Guid.Empty;
			IEngineeringLibrary library = null;
			IEngineeringReference reference = null;
			if (linked && EngineeringLibraryService.Exists(element.EngineeringLibraryGuid, product))
			{
				library = EngineeringLibraryService.EngineeringLibrary(element.EngineeringLibraryGuid, product);
				if (library.IsSourceAvailable() && library.Exists(element.EngineeringReferenceGuid))
				{
					reference = library.GetEngineeringObject(element.EngineeringReferenceGuid);
				}
			}

			switch (aintSummaryPosition)
			{
				case 0:
					return reference == null ? NotAvailable : reference.Id.ToString(CultureInfo.CurrentCulture);
				case 1:
					return reference == null ? NotAvailable : reference.Label;
				case 2:
					return linked ? element.DateModified.ToString(CultureInfo.CurrentCulture) : NotAvailable;
				case 3:
					return library == null ? NotAvailable : library.Source;
				case 4:
					return reference == null ? NotAvailable : reference.DateModified.ToString(CultureInfo.CurrentCulture);
				case 5:
					if (!linked)
						return TextManager.Current["engineeringLibraryStatusNotLinked"];
					if (library == null || !library.IsSourceAvailable())
						return TextManager.Current["engineeringLibraryStatusLibraryUnavailable"];
					if (reference == null)
						return TextManager.Current["engineeringLibraryStatusEntryNotFound"];
					// An element copied from the library keeps the entry's date modified, so a
					// later date on either side means the two have parted.
					return element.DateModified == reference.DateModified
						? TextManager.Current["engineeringLibraryStatusSynchronized"]
						: TextManager.Current["engineeringLibraryStatusModified"];
				case 6:
					return linked ? element.EngineeringReferenceGuid.ToString() : NotAvailable;
				default:
					return NotAvailable;
			}
		}

		/// <summary>
		/// The images of the support element lists: an element no element uses, and the
		/// synchronization status of one that is (as GetSummaryFor's status row tells it).
		/// </summary>
		public enum ImageIndex
		{
			UnusedElement,
			NotLinked,
			LibraryUnavailable,
			EntryNotFound,
			Synchronized,
			Modified
		}

		public static int GetStatusImageIndex(ISupportElement element, HmiProductBeta product)
		{
			if (element.EngineeringLibraryGuid == Guid.Empty || element.EngineeringReferenceGuid == Guid.Empty)
				return (int)ImageIndex.NotLinked;
			if (!EngineeringLibraryService.Exists(element.EngineeringLibraryGuid, product))
				return (int)ImageIndex.LibraryUnavailable;
			IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(element.EngineeringLibraryGuid, product);
			if (!library.IsSourceAvailable())
				return (int)ImageIndex.LibraryUnavailable;
			if (!library.Exists(element.EngineeringReferenceGuid))
				return (int)ImageIndex.EntryNotFound;
			return element.DateModified == library.GetEngineeringObject(element.EngineeringReferenceGuid).DateModified
				? (int)ImageIndex.Synchronized
				: (int)ImageIndex.Modified;
		}
	}
}
