/*
 * Creates catchment elements from a LandXML watershed and fills their hydrologic and geometry
 * fields. ImportWatershed stores the units and the node importer, then runs the base
 * ImportElements, which relies on the overrides here to create elements and set their data.
 * InitializeFields binds every field to the catchment element type in either the geometry or the
 * hydrologic alternative. EstablishUnits sets the area's working unit and the unit that
 * coordinates are read in. SetData writes the area and a closed boundary polygon. SetMXData then
 * writes the time of concentration, the rational method and its C coefficient, and the outflow
 * node found through the node importer.
 */
using System.Data;
using System.Collections.Generic;

using Syrofen.Support.LandXML;
using Syrofen.Support.Support;   //GeometryPoint
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.LandXml.Import;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;

namespace Syrofen.StormSewerProduct.Support.File.Import.LandXML
{
    /// <summary>
    /// Specific LandXML Ovewrides for the LandXML Catchment Import/Export.
    /// </summary>
    public class StormSewerProductLandXMLCatchmentImporter : StormSewerLandXmlDomainElementImporter
    {
        #region field and properties

 
        /// <summary>
        /// Bound to the catchment element type in InitializeFields. Geometry lives in the geometry
        /// alternative and all the other fields in the hydrologic alternative.
        /// </summary>
        IEditField m_GeometryField,
            m_UseScaledAreaField,
                   m_UserDefinedAreaField,
                   
                   
                   m_OutflowNodeField,
                   m_TimeOfConcentrationField,
                   m_RunoffMethodTypeField,
                   m_RationalCField;
        private UnitsLandXmlElement m_Units;
        /// <summary>
        /// Unit of the incoming boundary coordinates, taken in EstablishUnits from the file's
        /// linear unit.
        /// </summary>
        private Unit m_CatchmentPointUnit;
        private StormSewerLandXmlNodeImporter m_nodeImporter;

        /// <summary>
        /// Coordinates are stored in feet after conversion from m_CatchmentPointUnit.
        /// </summary>
        Unit m_CatchmentPointBaseUnit = Unit.Feet;

        #endregion

        

        public StormSewerProductLandXMLCatchmentImporter(IDomainDataSet dataSet,
                                                         List<IUserNotification> notificationList)
            : base( dataSet, notificationList)
        {
        }

        #region public Methods

        public void ImportWatershed(WatershedLandXmlElement el, UnitsLandXmlElement units, StormSewerLandXmlNodeImporter nodeImporter )
        {
            // Both values are stored before the base import runs, because the Units property and
            // SetMXData read them during it.
            m_nodeImporter = nodeImporter;
            m_Units = units;
            base.ImportElements(el, null);
        }


        #endregion

        #region protected Methods

      

        /// <summary>
        /// Areas are written in the file's area unit through the field's working unit, while
        /// coordinates are converted by hand in SetData.
        /// </summary>
        protected override void EstablishUnits()
        {
            ((IUnitizedField)m_UserDefinedAreaField).WorkingUnitIndex = this.Units.AreaUnit;
            m_CatchmentPointUnit = UnitConversionManager.Current.UnitAt(this.Units.LinearUnit);
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            // The alternative IDs are looked up after the base initialization and passed to every
            // field lookup below.
            int mianAlternativeID = GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            int hydroAlternativeID = GetAlternativeID(AlternativeType.HydrologicAlternative);

            m_GeometryField = (IEditField)DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.CatchmentElementManager, mianAlternativeID);

            m_UseScaledAreaField = (IEditField)DomainDataSet.FieldManager.AlternativeField("Hydrologic_UseScaledArea", (int)AlternativeType.HydrologicAlternative,
                (int)DomainElementType.CatchmentElementManager, hydroAlternativeID);
            m_UserDefinedAreaField = (IEditField)DomainDataSet.FieldManager.AlternativeField("Hydrologic_Area", (int)AlternativeType.HydrologicAlternative, 
                (int)DomainElementType.CatchmentElementManager, hydroAlternativeID);
            m_OutflowNodeField = (IEditField)DomainDataSet.FieldManager.AlternativeField("Hydrologic_OutflowNode", (int)AlternativeType.HydrologicAlternative,
                (int)DomainElementType.CatchmentElementManager, hydroAlternativeID);
            m_TimeOfConcentrationField = (IEditField)DomainDataSet.FieldManager.AlternativeField("Hydrologic_TimeOfConcentration", (int)AlternativeType.HydrologicAlternative,
                (int)DomainElementType.CatchmentElementManager, hydroAlternativeID);
            m_RationalCField = (IEditField)DomainDataSet.FieldManager.AlternativeField("RationalMethodType_RationalCCoefficient", (int)AlternativeType.HydrologicAlternative,
                (int)DomainElementType.CatchmentElementManager, hydroAlternativeID);

            m_RunoffMethodTypeField = (IEditField)DomainDataSet.FieldManager.AlternativeField("RunoffMethodType", (int)AlternativeType.HydrologicAlternative,
                    (int)DomainElementType.CatchmentElementManager, hydroAlternativeID);
        }


        protected override void SetData()
        {
            // Turning off the scaled area makes the area written next the one the catchment uses.
            m_UseScaledAreaField.SetValue(CurrentID, false);

            // The cast requires the stored value to be a boxed double.
            double area = (double)WatershedLandXmlElement.GetValue("area");

            m_UserDefinedAreaField.SetValue(CurrentID, area);

            DataRow[] coords = WatershedLandXmlElement.GetAdjacentCoordinants();

            // Holds one ring with one extra slot, so four boundary coordinates give five points,
            // the last equal to the first.
            GeometryPoint[][] geometry = new GeometryPoint[1][];

            geometry[0] = new GeometryPoint[coords.Length + 1];// close it

            for (int i = 0; i < coords.Length; i++)
            {
                DataRow row = coords[i];
                 double x = (double)row["X"];
                 double y = (double)row["Y"];

                // For example, with a linear unit of meters, x = 100 becomes about 328.08 feet.
                x = m_CatchmentPointBaseUnit.ConvertFrom(x, m_CatchmentPointUnit);
                y = m_CatchmentPointBaseUnit.ConvertFrom(y, m_CatchmentPointUnit);

                GeometryPoint gp = new GeometryPoint(x, y);
                geometry[0][i] = gp;
            }
             //close it up
            geometry[0][coords.Length] = geometry[0][0];

            m_GeometryField.SetValue(CurrentID, geometry);

            SetMXData();
        }

        protected void SetMXData()
        {
      
            // NaN means the watershed gives no value, and the field then keeps what it holds.
            double tc = (double)WatershedLandXmlElement.GetValue("timeofconcentration");

            if (!double.IsNaN(tc))
            {
                m_TimeOfConcentrationField.SetValue(CurrentID, tc);
            }


            // The runoff method is always set to the rational method, whether or not a C
            // coefficient is given.
            m_RunoffMethodTypeField.SetValue(CurrentID, (int)RunoffMethodTypeEnum.RationalMethodType);


            double rationalc = (double)WatershedLandXmlElement.GetValue("rationalc");

            if (!double.IsNaN(rationalc))
            {
                m_RationalCField.SetValue(CurrentID, rationalc);
            }


            string outFlowNode = (string)WatershedLandXmlElement.GetValue("outflownode");
            string outflownetwork = (string)WatershedLandXmlElement.GetValue("outflownetwork");

            // With no outflow node name nothing is looked up; a missing network name is passed as
            // an empty string.
            if (!string.IsNullOrEmpty(outFlowNode))
            {
                if (string.IsNullOrEmpty(outflownetwork))
                    outflownetwork = string.Empty;

                int id = m_nodeImporter.GetElementID(outflownetwork, outFlowNode);
                // An ID of zero or less is not written, which leaves the outflow node field
                // unchanged.
                if (id > 0)
                {
                    m_OutflowNodeField.SetValue(CurrentID, id);
                }
            }

        }

        /// <summary>
        /// Each watershed entry becomes a new catchment element.
        /// </summary>
        protected override bool CreateElement()
        {
            return CreateDomainElement(DomainElementType.CatchmentElementManager);
        }

        /// <summary>
        /// Null until ImportWatershed sets it.
        /// </summary>
        protected override UnitsLandXmlElement Units
        {
            get { return m_Units; }
        }

        protected override DomainElementType BaseDomainElementType
        {
            get { return DomainElementType.CatchmentElementManager; }
        }

        #endregion


        #region protected properties


        /// <summary>
        /// Casts the current element, which must be a WatershedLandXmlElement.
        /// </summary>
        protected WatershedLandXmlElement WatershedLandXmlElement
        {
            get { return (WatershedLandXmlElement)this.LandXmlElement; }
        }
        #endregion


    }
}
