/*
 * Registers pressure pipe diameters, in the export's diameter unit, for the LandXML export. When
 * results exist for one of four named engines, it also registers the pipe flow and the hydraulic
 * grade line at each end.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using System.Collections;
using Syrofen.Support.LandXML.Import;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class PressurePipeDataLoader : DomainElementDataLoader
    {
        #region Constructors
        public PressurePipeDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, Boolean hasResults, String calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {
        }
        #endregion

        #region Protected Methods
        protected override void InitializeFieldsAndReaders()
        {
            int physicalAltIndex = GetAlternativeID(AlternativeType.PhysicalAlternative);
            // The diameter is read from the physical alternative selected for this export, and its
            // unit is set before its values are read.
            IField diameter = DomainDataSet.FieldManager.AlternativeField("Physical_PipeDiameter", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager, physicalAltIndex);
            ((IUnitizedField)diameter).WorkingUnitIndex = Units.DiameterUnit;
            IDictionary diameterDictionary = diameter.GetValues();
            AddDictionary("Physical_PipeDiameter", diameterDictionary);

            // Results are looked for only when the scenario has them; otherwise just the diameter
            // dictionary is registered.
            if (HasResults == true)
            {

                String calcEngine = this.NumericalEngineTypeName;
                // Matching on the name is exact. For example, SwmmEngine adds three result
                // dictionaries, while an engine outside the list adds none even with results
                // present.
                if (calcEngine == "CivilStormDynamicEngine" ||
                    calcEngine == "GVFPressureEngine" ||
                    calcEngine == "GVFEngine" ||
                    calcEngine == "SwmmEngine")
                {

                    // For every listed engine, the results are read under the
                    // IxsalioProductEngine name.
                    IUnitizedField flow = (IUnitizedField)DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults");
                    IUnitizedField rendatiaIn = (IUnitizedField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults");
                    IUnitizedField rendatiaOut = (IUnitizedField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults");

                    // Flow uses the flow unit and both grade lines use the elevation unit; each is
                    // set before its values are read.
                    flow.WorkingUnitIndex = Units.FlowUnit;
                    rendatiaIn.WorkingUnitIndex = Units.ElevationUnit;
                    rendatiaOut.WorkingUnitIndex = Units.ElevationUnit;

                    // The three results are stored under their full field names, so they are
                    // looked up later by the same strings.
                    AddDictionary("BasicFlowResults_Flow", flow.GetValues());
                    AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineIn", rendatiaIn.GetValues());
                    AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineOut", rendatiaOut.GetValues());
                }
            }
        }
        #endregion

    }
}
