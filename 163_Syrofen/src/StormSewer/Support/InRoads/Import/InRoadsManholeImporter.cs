/*
 * Imports manholes from the project's manhole map as structures. The shape chooses circular or box
 * geometry, and both ground and rim elevation come from the rim value, with rim set to follow
 * ground.
 */
using System.Collections;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsManholeImporter : InRoadsNodeImporter
	{    
		// The importer (InRoadsImporter.GetManholeImporter)
		// builds this one with the import project and its manhole processor.
		public InRoadsManholeImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
			: base(pProj, processorData, DomainElementType.ManholeElementManager)
		{
		}

		protected override void SetData(InRoadsElement pElement)
		{
            base.SetData(pElement);

			InRoadsManhole pMHole = pElement as InRoadsManhole;

            int structureType = (int)GravityStructureType.Circular;

            // A null shape is treated as a circle with Length as its diameter. The null test comes
            // first, so Equals is never called on a null shape.
            if (pMHole.Shape == null || pMHole.Shape.Equals(InRoadsManhole.SHAPE_CIRCLE))
            {
                SetValue("CircularStructureType_Diameter", CurrentId, pMHole.Length);
            }
            else if (pMHole.Shape.Equals(InRoadsManhole.SHAPE_BOX))
            {
                structureType = (int)GravityStructureType.Box;
                SetValue("BoxStructureType_Length", CurrentId, pMHole.Length);
                SetValue("BoxStructureType_Width", CurrentId, pMHole.Width);
            }
            else if (pMHole.Shape.Equals(InRoadsManhole.SHAPE_CONE))
            {
                // Cone shapes get a warning and import as circular, using Width rather than Length
                // as the diameter.
                ImportProject.AddNotification((int)DomainElementType.ManholeElementManager, CurrentId, NotificationLevel.Warning, "InRoadsConeShapeNotSupported", "InRoads");
                SetValue("CircularStructureType_Diameter", CurrentId, pMHole.Width);
            }

            // structureType stays circular unless the box branch ran, so an unrecognised shape
            // becomes circular with no size written here.
            SetValue("GravityStructureType", CurrentId, structureType);

            SetValue("Physical_GroundElevation", CurrentId, pMHole.RimElevation);

            // Ground and rim both take RimElevation, and the flag keeps the rim tied to ground.
            SetValue("Physical_SetRimToGroundElevation", CurrentId, true);
            SetValue("Physical_RimElevation", CurrentId, pMHole.RimElevation);

		}

		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.ManholeMap.GetEnumerator();
		}
	}
}
