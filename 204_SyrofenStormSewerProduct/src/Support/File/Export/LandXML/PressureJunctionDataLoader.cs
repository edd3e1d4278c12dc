/*
 * Registers the field dictionaries the LandXML export reads for pressure junctions. Junction and
 * ground elevations come from the physical alternative in the export's elevation unit. A hydraulic
 * grade result is added only when results exist and the engine is GVFPressureEngine. The library
 * item name and description come from the user-defined extensions alternative.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.LandXML.Data;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Domain;
using System.Collections;
using Syrofen.Support.LandXML.Import;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class PressureJunctionDataLoader : NodeDataLoader
    {
        #region Constructors
        public PressureJunctionDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, Boolean hasResults, String calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {
        }
        #endregion

        #region Protected Methods
        protected override void InitializeFieldsAndReaders()
        {
            // Both physical fields below are read with this one alternative ID, so they describe
            // the same physical alternative.
            int physicalAltIndex = GetAlternativeID(AlternativeType.PhysicalAlternative);
            
            //Physical Pressure Junction Elevation
            var pressJuncElevation = DomainDataSet.FieldManager.AlternativeField("Physical_PressureJunctionElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressureJunctionElementManager, physicalAltIndex);
            ((IUnitizedField)pressJuncElevation).WorkingUnitIndex = Units.ElevationUnit;
            IDictionary pressJuncElevationDictionary = pressJuncElevation.GetValues();
            AddDictionary("Physical_PressureJunctionElevation", pressJuncElevationDictionary);
            
            //Physical Ground Elevation
            var pressJuncGroundElevation = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressureJunctionElementManager, physicalAltIndex);
            ((IUnitizedField)pressJuncGroundElevation).WorkingUnitIndex = Units.ElevationUnit;
            IDictionary pressJuncGroundDictionary = pressJuncGroundElevation.GetValues();
            AddDictionary("Physical_GroundElevation", pressJuncGroundDictionary);


            // Without results the hydraulic grade dictionary is never added, but the library
            // fields below still are.
            if (this.HasResults)
            {
                AddHydraulicGradeFields();
            }

            // Unlike the physical fields, these go through AddDictionaryCheckingIfExists, with
            // String.Empty passed as the last argument.
            AddDictionaryCheckingIfExists<String>(DomainElementType.PressureJunctionElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItem", String.Empty);
            AddDictionaryCheckingIfExists<String>(DomainElementType.PressureJunctionElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItemDescription", String.Empty);
        }

        #endregion

        #region Private Methods
        private void AddHydraulicGradeFields()
        {
            String calcEngine = this.NumericalEngineTypeName;

            #region GVF Pressure Engine
            // The comparison is exact and case-sensitive, so any other engine, GVFEngine for
            // example, adds no hydraulic grade here even when results exist.
            if (calcEngine == "GVFPressureEngine")
            {
                // The grade is read from GVFPressureEngine's BasicHydraulicGradeResults, with its
                // working unit set to the elevation unit like the other elevations.
                IUnitizedField rendatia = (IUnitizedField)DomainDataSet.FieldManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "GVFPressureEngine", "BasicHydraulicGradeResults");
                rendatia.WorkingUnitIndex = Units.ElevationUnit;
                AddDictionary("BasicHydraulicGradeResults_HydraulicGrade", rendatia.GetValues());
            }
            #endregion

        }
        #endregion

    }
}
