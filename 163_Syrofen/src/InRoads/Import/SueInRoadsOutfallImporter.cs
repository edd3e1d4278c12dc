/*
 * Imports outfalls from the project's OutfallMap, skipping any whose source link is a channel.
 */
using System.Collections;
using Syrofen.Drawing;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.User;

namespace Syrofen.InRoads.Import
{
	/// <summary>
	/// An outfall importer from the InRoads file
	/// </summary>
	public class SueInRoadsOutfallImporter : InRoadsOutletImporter
	{
		protected override void SetData(InRoadsElement pElement)
		{
			base.SetData(pElement, true, false);

		}

		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.OutfallMap.GetEnumerator();
		}

		/// <summary>
		/// The element must be an InRoadsOutlet with a SourceLink, or the cast yields null and the
		/// call throws; channel-fed outfalls return false and are not imported.
		/// </summary>
		protected override bool IsValid(InRoadsElement element)
		{
			bool linkIsValid;
			InRoadsOutlet outfall = element as InRoadsOutlet;
			linkIsValid = !outfall.SourceLink.IsChannel();
			return linkIsValid;
		}
	}
}
