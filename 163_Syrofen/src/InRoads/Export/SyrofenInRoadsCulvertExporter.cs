/*
 * Writes culvert links to the InRoads Culverts table through the closed-link exporter.
 * CreateElement registers each new InRoadsCulvert in the project's CulvertMap by label. SetData
 * forces one barrel with a maximum of five, warns when the model holds more than one barrel, and
 * then writes UDX data.
 */
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.InRoads.Export
{
	/// <summary>
	/// Exports Culvert data to InRoads
	/// </summary>
	public class SyrofenInRoadsCulvertExporter : SyrofenInRoadsClosedLinkExporter
	{
	    public SyrofenInRoadsCulvertExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary, bool syncMode)
	        : base(proj, processor, dataSet, nodeProcessorDictionary, syncMode)
	    {
	    }

        protected override StormSewer.Support.InRoads.Data.InRoadsElement CreateElement(string label)
        {
            StormSewer.Support.InRoads.Data.InRoadsCulvert newCulvert = new StormSewer.Support.InRoads.Data.InRoadsCulvert();
            newCulvert.Name = label;
            // update the culvert map for inRoads
            ProjectData.CulvertMap.Add(newCulvert.Name, newCulvert);
            return newCulvert;
        }

        protected override void SetData()
        {
            base.SetData();
            StormSewer.Support.InRoads.Data.InRoadsCulvert culvert = this.CurrentInRoadsElement as StormSewer.Support.InRoads.Data.InRoadsCulvert;
            // A culvert with more than one barrel gets a warning but is still exported with
            // NumBarrels = 1; for example, 2 barrels give a warning and 1 exported barrel.
            if ((int)Processor.GetValue("Physical_NumberOfBarrels",CurrentId) > 1)
            {
                this.ProjectData.AddNotification((int)Syrofen.Domain.DomainElementType.BaseLinkElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Warning, "InRoadsNoMultiBarrelExport", "InRoads");
            }
            culvert.NumBarrels = 1;
            culvert.MaxBarrels = 5;
            this.SetUDXData(culvert.DomainElementType());
        }

        /// <summary>
        /// returns "Culverts"
        /// </summary>
        /// <returns></returns>
        protected override string GetElementTable()
        {
            return "Culverts";
        }
	}
}
