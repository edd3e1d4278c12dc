/*
 * Writes one outfall into its LandXML structure element as an Outlet after the node base data is
 * loaded. The invert becomes the sump and the ground elevation becomes the rim. When results exist
 * and the engine is one of five named engines, the hydraulic grade is read through the outfall
 * loader and written as results.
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
    public class StormSewerProductLandXMLOutfallExporter : LandXmlNodeExporter
    {
		#region Construction	
		
        public StormSewerProductLandXMLOutfallExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
			NodeDataLoader nodeLoader,
            PipeNetworkManager manager,
			string calcEngine)
			: base(DomainElementType.OutfallElementManager,
			dataSet, listUserNotification,
			hasResults, nodeLoader, manager, calcEngine)
        { }

        #endregion

        #region Methods

        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();
        }

        protected override void LoadData()
        {
            // Base node values are set first, and the outfall values are added to the same
            // element.
            base.LoadData();

            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Outlet);

            double
                groundElevation = (double)NodeDataLoader.GetValue(
                               "Physical_GroundElevation", CurrentID),
                invert = (double)NodeDataLoader.GetValue(
                               "Physical_InvertElevation", CurrentID);

            LandXmlDomElement.SetValue("elevSump", invert);
            LandXmlDomElement.SetValue("elevRim", groundElevation);

            if (HasResults)
            {
                LoadHydraulicGradeResultFields();
            }
        }

        protected StormSewerProductOutfallDataLoader OutfallDataLoader
        {
            get
            {
                // Yields null when the node loader is not an outfall loader, which would make the
                // result read below throw when results are loaded.
                return this.NodeDataLoader as StormSewerProductOutfallDataLoader;
            }
        }

        private void LoadHydraulicGradeResultFields()
        {
            string engineType = this.NumericalEngineTypeName;
            // PondPackNumericalEngine is accepted here in addition to the four engines the
            // pressure pipe exporter accepts. Any other engine leaves the element without a
            // hasResults mark.
            if (engineType == "CivilStormDynamicEngine"
                || engineType == "PondPackNumericalEngine"
                || engineType == "GVFPressureEngine"
                || engineType == "GVFEngine"
                || engineType == "SwmmEngine")
            {
                // The grade is read through the outfall loader, while the elevations above use the
                // node loader.
                double rendatia = (double)OutfallDataLoader.GetValue(
                    "BasicHydraulicGradeResults_HydraulicGrade", CurrentID);

                LandXmlDomElement.SetValue(
                    "hasResults", true);

                // A NaN grade still marks the element as having results but writes no RENDATIA values;
                // when a value exists, both the in and out RENDATIA receive the same number.
                if (!double.IsNaN(rendatia))
                {
                    LandXmlDomElement.SetValue(
                        "rendatiaIn", rendatia);
                    LandXmlDomElement.SetValue(
                        "rendatiaOut", rendatia);
                }
            }
        }

        #endregion
    }
}
