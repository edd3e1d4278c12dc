/*
 * Reads the geometry and result values needed to plot the cross section of one cross-section node
 * element and turns them into station and elevation point arrays. Each geometry getter looks up a
 * unitized field by name with the same alternative type id and element type, then reads the
 * selected element's value. Units are reported as the field's working unit index in text form.
 * GetStationAndElevationValuesAndUnits chooses between building four points from trapezoidal
 * properties and reading the irregular channel table. Result getters use the scenario that was
 * active at construction, and the project is resolved once from the parent form model and cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Garvivik.Validation;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.StormSewer.Application
{
    public class CrossSectionPlotter
    {
        /// <summary>
        /// Passed as the alternative type id to every numeric geometry field lookup in this class.
        /// </summary>
        private const int PhysicalAlternativeTypeID = 4;

        IDomainProject m_project = null;
        /// <summary>
        /// Captured once in the constructor, so result reads keep using this scenario even if the
        /// active scenario changes later.
        /// </summary>
        Syrofen.Domain.IScenario m_currentScenario;

        public CrossSectionPlotter(int CrossSectionNodeID, StormSewerParentFormUIModelBase parentFormModel)
        {
            SelectedElementID = CrossSectionNodeID;
            ParentFormModel = parentFormModel;
            // The Project getter reads ParentFormModel, so the two assignments above must come
            // first.
            m_currentScenario = Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
        }

        //for a trapizoidal section cotained in a cross section node, get the bottom width and its station units
        public void GetBottomWidthAndStationUnits(out double bottomWidthValue, out string stationUnit)
        {
            string fieldname = "TrapizoidalCxType_CxBottomWidth";
            IUnitizedField bottomWidthField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(fieldname, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            // The unboxing cast throws if the stored value is not a double; the same holds for
            // every field read below.
            bottomWidthValue = (double)bottomWidthField.GetValue(SelectedElementID);
            stationUnit = bottomWidthField.WorkingUnitIndex.ToString();
        }

        //for a trapizoidal section cotained in a cross section node, get the right slopeleft side slope values
        public void GetSlopeValues(out double leftSlopeValue, out double rightSlopeValue)
        {
            //left side slope
            string leftSideSlopeFieldname = "TrapizoidalCxType_CxLeftSideSlope";
            IUnitizedField leftSideSlopeField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(leftSideSlopeFieldname, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            leftSlopeValue = (double)leftSideSlopeField.GetValue(SelectedElementID);

            //right side slope
            string rightSideSlopeFieldname = "TrapizoidalCxType_CxRightSideSlope";
            IUnitizedField rightSideSlopeField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(rightSideSlopeFieldname, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            rightSlopeValue = (double)rightSideSlopeField.GetValue(SelectedElementID);
        }

        public void GetHeightAndElevationValuesAndUnits(out double heightValue, out double groundElevationValue, out string elevationUnit, out string heightUnit)
        {
            string heightFieldName = "TrapizoidalCxType_CxChannelDepth";
            IUnitizedField heightField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(heightFieldName, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            heightValue = (double)heightField.GetValue(SelectedElementID);

            string elevationFieldName = "Physical_GroundElevation";
            IUnitizedField elevationField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(elevationFieldName, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            groundElevationValue = (double)elevationField.GetValue(SelectedElementID);

            heightUnit = heightField.WorkingUnitIndex.ToString();
            elevationUnit = elevationField.WorkingUnitIndex.ToString();
        }

        //get the height value of a trapizoidal section of a cross section node
        public void GetHeightValueAndUnits(out double heightValue, out string heightUnit)
        {
            string heightFieldName = "TrapizoidalCxType_CxChannelDepth";
            IUnitizedField heightField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(heightFieldName, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            heightValue = (double)heightField.GetValue(SelectedElementID);
            heightUnit = heightField.WorkingUnitIndex.ToString();
        }

        //get the invert value of a cross section node
        public double GetElevationInvertValue()
        {
            string elevationFieldName = "Physical_InvertElevation";
            IUnitizedField elevationField = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField(elevationFieldName, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager);
            return (double)elevationField.GetValue(SelectedElementID);
        }

        //get the current water depth of a trapizoidal section of a cross section node
        public double GetWaterDepth()
        {
            string fieldname = "BasicDepthResults_Depth";
            // The field is looked up for whichever numerical engine the scenario reports as active
            // for this result group. A field that is not time variant becomes null through the as
            // cast.
            IResultTimeVariantField waterDepthField = Project.DomainDataSet.FieldManager.ResultField(fieldname, m_currentScenario.GetActiveNumericalEngineTypeName("BasicDepthResults"), "BasicDepthResults") as IResultTimeVariantField;

            if (!waterDepthField.HasResults(m_currentScenario.Id))
            {
                // A value of -1 means the scenario has no depth results, so callers need to treat
                // it as no data rather than as a depth.
                return -1;
            }
            return (double)waterDepthField.GetValue(SelectedElementID);
        }

        public double GetMaxRENDATIAValue()
        {
            string fieldName = "BasicHydraulicGradeResults_HydraulicGrade";
            IResultTimeVariantField maxRENDATIAField = Project.DomainDataSet.FieldManager.ResultField(fieldName, m_currentScenario.GetActiveNumericalEngineTypeName("BasicHydraulicGradeResults"), "BasicHydraulicGradeResults") as IResultTimeVariantField;

            if (!maxRENDATIAField.HasResults(m_currentScenario.Id))
            {
                return -1;
            }

            // Reads every stored value over time for the element and returns the largest. LINQ Max
            // throws InvalidOperationException if the array is empty.
            double[] RENDATIAValues = (double[])maxRENDATIAField.GetValuesOverTime(SelectedElementID, m_currentScenario.Id);
            return RENDATIAValues.Max();
        }
        public double GetMaxWaterDepth()
        {
            string fieldName = "DepthStatisticResults_MaximumDepth";
            IResultField maxDepthField = Project.DomainDataSet.FieldManager.ResultField(fieldName,m_currentScenario.GetActiveNumericalEngineTypeName("DepthStatisticResults"), "DepthStatisticResults") as IResultField;            
            // Unlike the two getters above, this one has no HasResults check, so the value is read
            // whatever the scenario's result state.
            return (double)maxDepthField.GetValue(SelectedElementID);
        }


        //get Station and Elevation values an units 
        public void GetStationAndElevationValuesAndUnits(out double[] stationValues, out double[] elevationValues, double heightValue, out string stationUnit, out string elevationUnit)
        {
            string cxTypeFieldname = "CxDataType";
            // The stored value of the CxDataType field decides the branch below.
            CxDataTypeEnum crossSectionTypeEnum = (CxDataTypeEnum)DomainDataSet.FieldManager.DomainElementField(cxTypeFieldname, PhysicalAlternativeTypeID, (int)DomainElementType.CrossSectionNodeElementManager).GetValue(SelectedElementID);

            //if it is a trapizoidal
            if (crossSectionTypeEnum == CxDataTypeEnum.TrapizoidalCxType)
            {
                // Trapezoidal sections have no stored point table, so their points are computed
                // from the trapezoid's dimensions.
                ConvertTrapPropertiesToStationAndElevation(out stationValues, out elevationValues, out stationUnit, out elevationUnit);
            }
            else
            {
                // Every type other than trapezoidal goes this way and is read from the irregular
                // channel table.
                SetIrregularStationAndElevationValues(out stationValues, out elevationValues, out stationUnit, out elevationUnit);
            }
        }

        public void ConvertTrapPropertiesToStationAndElevation(out double[] stationValues, out double[] elevationValues, out string stationUnit, out string elevationUnit)
        {
            double bottomWidthValue;
            double leftSlopeValue;
            double rightSlopeValue;

            GetBottomWidthAndStationUnits(out bottomWidthValue, out stationUnit);
            GetSlopeValues(out leftSlopeValue, out rightSlopeValue);

            //now that we have the trapizoid properties lets build the station and elevation values

            string heightUnit;
            double height;
            double groundElevationValue;
            GetHeightAndElevationValuesAndUnits(out height, out groundElevationValue, out heightUnit, out elevationUnit);


            //first create an array for the station values and elevation values
            stationValues = new double[4];
            elevationValues = new double[4];


            //set up the station and elevation values
            stationValues[0] = 0;
            // Points run from left bank top to left toe, right toe and right bank top, with
            // elevations measured from the channel bottom at 0. For height 2, left slope 2, bottom
            // width 3 and right slope 4, the stations are 0, 1, 4 and 4.5 and the elevations are
            // 2, 0, 0 and 2.
            elevationValues[0] = height;

            // The left bank's horizontal run is height divided by slope. A zero slope gives an
            // infinite station under double arithmetic, or NaN when the height is also zero.
            stationValues[1] = height / leftSlopeValue;
            elevationValues[1] = 0;

            stationValues[2] = (stationValues[1] + bottomWidthValue);
            elevationValues[2] = 0;

            // The right bank top lies the right run beyond the right toe, so the last station
            // equals the total top width.
            stationValues[3] = stationValues[2] + height / rightSlopeValue;
            elevationValues[3] = height;
        }

        /// <summary>
        /// Get the irregular stationand elevation values and units if the cross section is of type irregular (pull from the data grid)
        /// </summary>
        public void SetIrregularStationAndElevationValues(out double[] stationValues, out double[] elevationValues, out string stationUnit, out string elevationUnit)
        {

            //get the field for the irregular cross section
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager);
            // This lookup goes through the element manager with the alternative name Physical
            // rather than the numeric id used elsewhere in this class.
            IField field = elementManager.DomainElementField("IrregularChannelCollection", "Physical");

            //get the field list from the collection field
            ICollectionFieldListManager fieldListManager = (ICollectionFieldListManager)field.GetValue(SelectedElementID);

            //the station values are stored in the field list
            IUnitizedField stationField = (IUnitizedField)fieldListManager.Field("IrregularChannelCollection_Station");

            // Stations and elevations live in separate fields of the same collection, and each is
            // read as a dictionary before ValidationUtility converts it to an array.
            IDictionary stationValuesHashTable = stationField.GetValues();

            stationValues = ValidationUtility.GetValuesFromHashtable(stationValuesHashTable);
            stationUnit = stationField.WorkingUnitIndex.ToString();

            //the elevations occur in the field list also
            IUnitizedField elevationField = (IUnitizedField)fieldListManager.Field("IrregularChannelCollection_Elevation");

            IDictionary elevationValuesHashtable = elevationField.GetValues();

            elevationValues = ValidationUtility.GetValuesFromHashtable(elevationValuesHashtable);
            elevationUnit = elevationField.WorkingUnitIndex.ToString();
        }

        #region Properties

        public StormSewerParentFormUIModelBase ParentFormModel { get; set; }
        #endregion

        public int SelectedElementID { get; set; }
        public bool AllDataIsValid { get; set; }


        private IDomainProject Project
        {
            get
            {
                if (m_project == null)
                {
                    // Resolved from the parent form model on first access and kept, so a later
                    // change of the parent's project is not seen here.
                    m_project = ParentFormModel.CurrentGraphicalProject;
                }
                return m_project;
            }
        }
        private IDomainDataSet DomainDataSet
        {
            get { return Project.DomainDataSet; }
        }

        private GraphicalApplicationModel ApplicationModel
        {
            get
            {
                // A direct cast, so it throws InvalidCastException if the parent's application
                // model is not a GraphicalApplicationModel.
                return (GraphicalApplicationModel)ParentFormModel.ApplicationModel;
            }
        }
    }
}
