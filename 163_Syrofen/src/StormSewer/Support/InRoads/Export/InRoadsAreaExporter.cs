using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
    /// <summary>
    /// Exports areas like SyrofenInRoadsCatchmentExporter but sends no runoff method, no method
    /// inputs and no peak flow.
    /// </summary>
    public class InRoadsAreaExporter : InRoadsDomainElementExporter
    {
        public InRoadsAreaExporter
            (
                InRoadsExporterProject proj,
                InRoadsElementProcessor processor,
                IDomainDataSet dataSet,
                bool syncMode
            )
            :
                base(proj, processor, dataSet, syncMode)
        {}

        protected override InRoadsElement
            CreateElement(string label)
        {
            InRoadsArea area = new InRoadsArea();
            area.Name = label;
            ProjectData.AreaMap.Add(area.Name, area);
            return area;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.CatchmentElementManager;
        }

        protected override void SetData()
        {
            base.SetData();

            InRoadsArea elem = CurrentInRoadsElement as InRoadsArea;
            GeometryPoint[][] ahmiGeom = Processor.GetValue("HMIGeometry", CurrentId) as GeometryPoint[][];
            // Only the first point array of the geometry becomes the outline.
            elem.Points = ahmiGeom[0];

			// Transfer the area and the outflow node of the converted geometry to the export.
			bool useScaled = (bool)Processor.GetValue("Hydrologic_UseScaledArea", CurrentId);
			if (useScaled)
			{
				elem.Area = (double)Processor.GetValue("HMIGeometryScaledArea", CurrentId);
			}
			else
			{
                elem.Area = (double)Processor.GetValue("Hydrologic_Area", CurrentId);
			}

			// A null outlet leaves AttachedToID and AttachedTo as created.
			object outflowNodeObject = Processor.GetValue("Hydrologic_OutflowNode", CurrentId);
			if (outflowNodeObject != null)
			{
                int outflowNodeId = (int)outflowNodeObject;
				elem.AttachedToID = outflowNodeId;
				elem.AttachedTo = Processor.GetLabel(outflowNodeId);
			}

			// Sent for every area regardless of its runoff method.
			elem.TimeOfConcentration = (double)Processor.GetValue("Hydrologic_TimeOfConcentration", CurrentId);

            SetUDXData((int)DomainElementType.CatchmentElementManager);
        }

        protected override string GetElementTable()
        {
            return "Areas";
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            // There is nothing to export here other than the UDX data, which
            // is handled by the base.
        }
    } // InRoadsAreaExporter
} // Syrofen.StormSewer.Support.InRoads.Export
