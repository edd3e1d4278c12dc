/*
 * Imports inlets from the project's inlet map as catch basins. Free-entrance inlets become
 * full-capture basins at 100 percent efficiency. Other inlets get vault geometry, ground elevation
 * and an inlet location, and they register culvert links and on-grade bypass gutters in shared
 * project maps that the culvert and gutter importers read. UDX fields are imported after either
 * path.
 */
using System;
using System.Collections;

using Syrofen.Framework;
using Syrofen.StormSewer.Support.InRoads.Data;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
	public class InRoadsInletImporter : InRoadsNodeImporter
	{
		private bool m_HasUniformCurbsWithDepressions;

		public bool HasUniformCurbsWithDepression
		{
			get { return m_HasUniformCurbsWithDepressions; }
		}

        // InRoadsImporter builds this one with the import
        // project and its inlet processor.
        public InRoadsInletImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData, Syrofen.Domain.DomainElementType.CatchBasinElementManager)
        {
        }

		protected override void SetData(InRoadsElement pElement)
		{
            base.SetData(pElement);

            InRoadsInlet pInlet = pElement as InRoadsInlet;
            if (pInlet.IsFreeEnt)
            {
                ImportFreeEntranceCatchBasin(pInlet);
            }
            else
            {
                ImportBasicCatchBasin(pInlet);
            }
            ImportUDXFields(pElement);
		}

		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.InletMap.GetEnumerator();
        }

        protected virtual void ImportBasicCatchBasin(InRoadsInlet pInlet)
        {
            // Only the first inlet naming a given culvert is kept; a later inlet with the same
            // CulvertID is skipped, so no duplicate key is added.
            if (pInlet.CulvertID != null && !ImportProject.CulvertToInletMap.ContainsKey(pInlet.CulvertID))
            {
                ImportProject.CulvertToInletMap.Add(pInlet.CulvertID, pInlet);
            }

            int structureType = (int)Syrofen.Domain.StormSewer.GravityStructureType.Circular;
            // A circle vault uses VaultLength as its diameter. Any other vault shape is imported
            // as a box with VaultLength and VaultWidth.
            if (pInlet.VaultShape.Equals(InRoadsInlet.VAULT_SHAPE_CIRCLE))
            {
                SetValue("CircularStructureType_Diameter", CurrentId, pInlet.VaultLength);
            }
            else
            {
                structureType = (int)Syrofen.Domain.StormSewer.GravityStructureType.Box;
                SetValue("BoxStructureType_Length", CurrentId, pInlet.VaultLength);
                SetValue("BoxStructureType_Width", CurrentId, pInlet.VaultWidth);
            }

            SetValue("GravityStructureType", CurrentId, structureType);

            SetValue("Physical_GroundElevation", CurrentId, pInlet.Elevation);

            // The value starts at on-grade, so a location matching neither constant is also
            // imported as on grade.
            int inletLocationValue = (int)Syrofen.Domain.StormSewer.InletLocation.OnGrade;
            if (pInlet.InletLocation.Equals(InRoadsInlet.INLET_LOCATION_ON_GRADE))
            {
                inletLocationValue = (int)Syrofen.Domain.StormSewer.InletLocation.OnGrade;
                if (pInlet.HasSecondID)
                {
                    //inlet is upstream element
                    InRoadsGutter pGutter = new InRoadsGutter();
                    // For example, inlet A1 with second ID b2 yields gutter "A1-b2" whose
                    // DownstreamID is "B2". The name keeps the second ID's case, while the
                    // downstream label is upper-cased.
                    pGutter.Name = pInlet.Name + "-" + pInlet.SecondID;
                    pGutter.UpstreamElement = pInlet;
                    pGutter.UpstreamID = pInlet.Name;
                    pGutter.DownstreamID = pInlet.SecondID.ToUpper();
                    ImportProject.GutterMap.Add(pGutter.Name, pGutter);
                }
            }
            else if(pInlet.InletLocation.Equals(InRoadsInlet.INLET_LOCATION_IN_SAG))
            {
                inletLocationValue = (int)Syrofen.Domain.StormSewer.InletLocation.InSag;
            }

            SetValue("InletLocation", CurrentId, inletLocationValue);
        }

        /// <summary>
        /// Free-entrance inlets skip vault, elevation, location, culvert and gutter handling
        /// entirely.
        /// </summary>
        protected virtual void ImportFreeEntranceCatchBasin(InRoadsInlet pInlet)
        {
            SetValue("InletType", CurrentId, InletTypeEnum.FullCaptureType);
            SetValue("PercentCaptureType_PercentCaptureEfficiency", CurrentId, 100.0);
        }
    }
}
