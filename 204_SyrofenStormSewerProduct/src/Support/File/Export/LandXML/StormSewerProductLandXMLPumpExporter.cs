using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Export classes are responsible for creating LandXML structures and 
    /// populating data to XML, export nodes are designed to be an adaptor from 
    /// domain data set to LandXML structures
    /// </summary>
    public class StormSewerProductLandXMLPumpExporter : LandXmlNodeExporter
    {
        #region Private Members
        private StormSewerProductPumpDataLoader _pumpDataLoader;
        #endregion Private Members

        public StormSewerProductLandXMLPumpExporter(IDomainDataSet dataSet, List<IUserNotification> listUserNotification, bool hasResults, 
            NodeDataLoader nodeLoader, StormSewerProductPumpDataLoader dataLoader, PipeNetworkManager manager, string calcEngine)
            : base(DomainElementType.PumpElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine)
        {
            _pumpDataLoader = dataLoader;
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
            // X
            GeometryPoint point = (GeometryPoint)PumpDataLoader._PointField.GetValue(CurrentID);
            // X and Y are read as a geometry point from the pump loader's point field, not from
            // the dictionary, and each is converted from the stored base unit to the working
            // linear unit.
            LandXmlDomElement.SetValue("X", NodeDataLoader.ConvertPointValToWorkingUnit(point.X));

            // Y
            LandXmlDomElement.SetValue("Y", NodeDataLoader.ConvertPointValToWorkingUnit(point.Y));

            // Sump and rim come straight from the pump's invert and ground elevations, which the
            // pump loader has already unitized to the elevation unit.
            double elevSump = (double)PumpDataLoader.GetValue("Physical_InvertElevation", CurrentID);
            LandXmlDomElement.SetValue("elevSump", elevSump);

            double elevRim = (double)PumpDataLoader.GetValue("Physical_GroundElevation", CurrentID);
            LandXmlDomElement.SetValue("elevRim", elevRim);

            // Pumps are written as open-ended structures, so no box or circular dimensions are
            // expected for them.
            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Outlet);

            if (this.HasResults)
            {
                string engineTypeName = this.NumericalEngineTypeName;
                // Only these engines produce pump upstream and downstream heads. For any other
                // engine, hasResults is left unset even when results exist.
                switch (engineTypeName)
                {
                    case "GVFPressureEngine":
                    case "SwmmEngine":
                    case "CivilStormDynamicEngine":
                        double rendatiaIn = (double)_pumpDataLoader.GetValue("PumpResults_UpstreamHead", CurrentID);
                        double rendatiaOut = (double)_pumpDataLoader.GetValue("PumpResults_DownstreamHead", CurrentID);

                        // hasResults is set before the NaN checks, so a pump with both heads NaN
                        // is flagged as having results but carries no rendatiaIn or rendatiaOut.
                        LandXmlDomElement.SetValue("hasResults", true);
                        if (!double.IsNaN(rendatiaIn)) { LandXmlDomElement.SetValue("rendatiaIn", rendatiaIn); }
                        if (!double.IsNaN(rendatiaOut)) { LandXmlDomElement.SetValue("rendatiaOut", rendatiaOut); }

                        break;
                }

            }
        }
        #endregion Protected Methods

        #region Properties
       

        /// <summary>
        /// This is the same node loader as the one passed to the base, cast to the pump type. It is
        /// null if a different loader type was supplied.
        /// </summary>
        protected StormSewerProductPumpDataLoader PumpDataLoader
        {
            get { return NodeDataLoader as StormSewerProductPumpDataLoader; }
        }
        #endregion Properties
    }
}
