/*
 * Writes one wet well's LandXML structure. The base node data is written first, and then the
 * structure type is set to Outlet. Sump and rim elevations are set according to the well's
 * operating range mode. When there are results and the engine is GVFPressureEngine, a hydraulic
 * grade is added too. Every value is read through NodeDataLoader as a
 * StormSewerProductWetWellDataLoader, so the keys used here must have been registered by that
 * loader's InitializeFieldsAndReaders.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class StormSewerProductLandXMLWetWellExporter : LandXmlNodeExporter
    {
        /// <summary>
        /// Binds this exporter to the wet well element type. The node loader supplied should be a
        /// StormSewerProductWetWellDataLoader, or WetWellDataLoader will be null.
        /// </summary>
        public StormSewerProductLandXMLWetWellExporter(IDomainDataSet dataSet, List<IUserNotification> listUserNotification, bool hasResults,
            NodeDataLoader nodeLoader, PipeNetworkManager manager, string calcEngine)
            : base(DomainElementType.WetWellElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine)
        {
        }

        #region Protected Methods

        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();
        }

        /// <summary>
        /// Load all field data for current element of domain data set to LandXML object
        /// </summary>
        protected override void LoadData()
        {
            // The base data is written first, and the wet-well-specific values are set after it.
            base.LoadData();

            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Outlet);

            // Decides which tank fields give the sump and rim elevations.
            OperatingRangeTypeEnum operatingRange = (OperatingRangeTypeEnum)WetWellDataLoader.GetValue("OperatingRangeType", CurrentID);
            // If the operating range matches neither case, sump and rim are both written as 0.
            double elevSump = 0;
            double elevRim = 0;
            switch (operatingRange)
            {
                // Here the levels are measured up from the tank base. For example, a base of 100
                // with a minimum level of 2 and a maximum of 10 gives a sump of 102 and a rim of
                // 110.
                case OperatingRangeTypeEnum.OperatingRange_LevelType:
                    double baseElevation = (double)WetWellDataLoader.GetValue("Physical_TankBaseElevation", CurrentID);
                    double minLevel = (double)WetWellDataLoader.GetValue("Physical_TankMinimumLevel", CurrentID);
                    double maxLevel = (double)WetWellDataLoader.GetValue("Physical_TankMaximumLevel", CurrentID);
                    elevSump = baseElevation + minLevel;
                    elevRim = baseElevation + maxLevel;
                    break;
                // Here the minimum and maximum are already absolute elevations and are used as
                // they are.
                case OperatingRangeTypeEnum.OperatingRange_ElevationType:
                    elevSump = (double)WetWellDataLoader.GetValue("Physical_TankMinimumElevation", CurrentID);
                    elevRim = (double)WetWellDataLoader.GetValue("Physical_TankMaximumElevation", CurrentID);
                    break;
            }

            LandXmlDomElement.SetValue("elevSump", elevSump);
            LandXmlDomElement.SetValue("elevRim", elevRim);

            if (this.HasResults)
            {
                // Results are only added when the exporter was built with hasResults set.
                LoadHydraulicGradeFields();
            }
        }

        /// <summary>
        /// Returns null when NodeDataLoader is some other loader type. In that case the GetValue
        /// calls in LoadData would throw.
        /// </summary>
        protected StormSewerProductWetWellDataLoader WetWellDataLoader
        {
            get { return NodeDataLoader as StormSewerProductWetWellDataLoader; }
        }

        #endregion Protected Methods
        #region Private Methods

        private void LoadHydraulicGradeFields()
        {
            string engineTypeName = this.NumericalEngineTypeName;
            // Only GVFPressureEngine adds a grade here. For every other engine, no result values
            // are written for the wet well.
            if (engineTypeName == "GVFPressureEngine")
            {
                //  NOTE: Upstream and downstream pipe results to Wet Wells are only applicable in pressurized pipe networks.
                double hydraulicGrade = (double)WetWellDataLoader.GetValue("BasicHydraulicGradeResults_HydraulicGrade", CurrentID);
                // hasResults is written before the NaN check. So a well whose grade is NaN is
                // marked as having results but gets no rendatiaIn or rendatiaOut.
                LandXmlDomElement.SetValue("hasResults", true);
                if (!double.IsNaN(hydraulicGrade))
                {
                    // A wet well has a single hydraulic grade, so that same value is written as
                    // both the inflow and the outflow grade.
                    LandXmlDomElement.SetValue("rendatiaIn", hydraulicGrade);
                    LandXmlDomElement.SetValue("rendatiaOut", hydraulicGrade);
                }
            }
        }
        #endregion Private Methods
    }
}
