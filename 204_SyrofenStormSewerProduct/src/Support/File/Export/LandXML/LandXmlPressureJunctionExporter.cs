/*
 * Writes one pressure junction into its LandXML structure element as a rectangular structure,
 * after the node exporter base has done its own loading. Ground elevation becomes the rim and the
 * junction elevation becomes the sump; both are read from the pressure junction loader by the
 * current element ID. Results are added only when the export has results and the engine name is
 * GVFPressureEngine; with any other engine, no result attributes are written for the junction.
 */
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class LandXmlPressureJunctionExporter : LandXmlNodeExporter
    {
        /// <summary>
        /// Supplies the physical and result values for the current pressure junction; it is set
        /// once in the constructor and read on every LoadData call.
        /// </summary>
        private PressureJunctionDataLoader _pressureJunctionDataLoader;
		
        #region Construction	
		
        public LandXmlPressureJunctionExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
            NodeDataLoader nodeLoader,
            PressureJunctionDataLoader pressureJunctionDataLoader,
            PipeNetworkManager manager, string calcEngine)
			: base(DomainElementType.PressureJunctionElementManager,
			dataSet, listUserNotification,
            hasResults, nodeLoader, manager, calcEngine)
		{
            _pressureJunctionDataLoader = pressureJunctionDataLoader;
		}	
		
		#endregion

        #region Methods

        protected override void LoadData()
        {
            // Runs first so the base node values are in place before the structure type and
            // elevations below are added to the same element.
            base.LoadData();
            
            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Rectangular);

            double groundElevation = (double)_pressureJunctionDataLoader.GetValue(
                               "Physical_GroundElevation", CurrentID);
            LandXmlDomElement.SetValue("elevRim", groundElevation);

            double invert = (double)_pressureJunctionDataLoader.GetValue(
                                "Physical_PressureJunctionElevation", CurrentID);
            LandXmlDomElement.SetValue("elevSump", invert);

            if (HasResults)
            {
                LoadHydraulicGradeFields();
            }
        }

        #endregion Methods

        #region Helper Methods

        private void LoadHydraulicGradeFields()
        {
            string engineType = NumericalEngineTypeName;
            // Results are read only for GVFPressureEngine, and the one grade value feeds both the
            // in and out RENDATIA attributes.
            if (engineType == "GVFPressureEngine")
            {
                double rendatia = (double)this._pressureJunctionDataLoader.GetValue(
                    "BasicHydraulicGradeResults_HydraulicGrade", CurrentID);
                
                LandXmlDomElement.SetValue(
                    "hasResults", true);
                
                // A NaN grade leaves the RENDATIA attributes out, but hasResults is still set to true.
                if (!double.IsNaN(rendatia))
                {
                    LandXmlDomElement.SetValue(
                        "rendatiaIn", rendatia);
                    
                    LandXmlDomElement.SetValue(
                        "rendatiaOut", rendatia);
                }
            }   
        }

        #endregion Helper Methods
    }

}
