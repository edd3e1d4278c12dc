/*
 * Imports culverts from the project's culvert map as closed links. It then ties each culvert to
 * the inlet that named it and writes its roughness and barrel count.
 */
using System.Collections;
using Syrofen.StormSewer.Support.InRoads.Data;



namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsCulvertImporter : InRoadsClosedLinkImporter
	{
     
        // InRoadsImporter builds this one with the import
        // project and its conduit processor.
        public InRoadsCulvertImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData)
        {
        }

		protected override void SetData(InRoadsElement pElement)
		{
            base.SetData(pElement);

            InRoadsCulvert pCulv = pElement as InRoadsCulvert;

            // CulvertToInletMap is filled by the inlet importer's basic catch-basin path, so this
            // upstream link is made only if inlets were imported first. A culvert that no inlet
            // names keeps its own upstream values.
            if (ImportProject.CulvertToInletMap.ContainsKey(pCulv.Name))
            {
                InRoadsInlet pInlet = ImportProject.CulvertToInletMap[pCulv.Name];
                pCulv.UpstreamElement = pInlet;
                pCulv.UpstreamID = pInlet.Name;
            }

            SetValue("Physical_ManningsN", CurrentId, pCulv.Roughness);
            Processor.SetValue("Physical_NumberOfBarrels", CurrentId, pCulv.NumBarrels);
		}

		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.CulvertMap.GetEnumerator();
		}
	}
}
