/*
 * Imports culverts from CulvertMap. After the base closed-link data is set, a culvert whose name
 * appears in CulvertToInletMap gets that inlet as its upstream element and upstream id.
 */
using System.Collections;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
	public class SueInRoadsCulvertImporter : InRoadsClosedLinkImporter
	{
		protected override void SetData(InRoadsElement pElement)
		{
			base.SetData(pElement, true, true);

			InRoadsCulvert pCulvert = pElement as InRoadsCulvert;

			if (ImportProject.CulvertToInletMap.ContainsKey(pCulvert.Name))
			{
				InRoadsInlet inlet = ImportProject.CulvertToInletMap[pCulvert.Name] as InRoadsInlet;
				pCulvert.UpstreamElement = inlet;
				pCulvert.UpstreamID = inlet.Name;
			}
		}

		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.CulvertMap.GetEnumerator();
		}
	}
}
