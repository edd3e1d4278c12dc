/*
 * Writes one junction chamber into its LandXML structure element as a rectangular structure after
 * the node base data is loaded. The rim is the ground elevation when the chamber's top is set to
 * follow the ground, and the top elevation otherwise. The invert becomes the sump. Values come
 * from the node loader, cast to the junction chamber loader type.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    internal class StormSewerProductLandXMLJunctionChamberExporter : LandXmlNodeExporter
    {
        #region Construction	

        public StormSewerProductLandXMLJunctionChamberExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
            NodeDataLoader nodeLoader,
            PipeNetworkManager manager, string calcEngine)
            : base(DomainElementType.JunctionChamberElementManager, dataSet, listUserNotification,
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
            base.LoadData();
            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Rectangular);
#region rim and sump

            double 
                groundElevation = (double)JunctionChamberDataLoader.GetValue(
                               "Physical_GroundElevation", CurrentID),
                
                topElevation = (double)JunctionChamberDataLoader.GetValue(
                               "Physical_TopElevation", CurrentID);

            bool 
                setTopToGroundElevation = (bool)JunctionChamberDataLoader.GetValue(
                               "Physical_SetTopToGroundElevation", CurrentID);

            // For example, with ground 102.5 and top 101.0, the rim is 102.5 when the flag is set
            // and 101.0 when it is not.
            if (setTopToGroundElevation)
                LandXmlDomElement.SetValue("elevRim", groundElevation);
            else
                LandXmlDomElement.SetValue("elevRim", topElevation);

            double
                invert = (double)JunctionChamberDataLoader.GetValue(
                               "Physical_InvertElevation", CurrentID);
            LandXmlDomElement.SetValue("elevSump", invert);
#endregion
        }

        protected StormSewerProductJunctionChamberDataLoader
            JunctionChamberDataLoader
        {
            // The as cast yields null when the node loader is some other type, and the GetValue
            // calls in LoadData would then throw a NullReferenceException.
            get { return this.NodeDataLoader as StormSewerProductJunctionChamberDataLoader; }
        }
        #endregion

    }
}
