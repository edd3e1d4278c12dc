/*
 * Exports cross-section nodes as LandXML inlet structures. The ground elevation becomes the rim,
 * and the node's CxDataType decides the sump elevation. Node values come from NodeDataLoader,
 * viewed as StormSewerProductCrossSectionDataLoader.
 */
namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    using Syrofen.Domain;
    using Syrofen.Support.LandXML.Data;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using System.Collections.Generic;

    public class StormSewerProductLandXMLCrossSectionExporter : LandXmlNodeExporter
    {
        // Methods
        public StormSewerProductLandXMLCrossSectionExporter(IDomainDataSet dataSet, List<Syrofen.Support.User.IUserNotification> listUserNotification, bool hasResults, NodeDataLoader nodeLoader, PipeNetworkManager manager, string calcEngine) : base(DomainElementType.CrossSectionNodeElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine)
        {
        }

        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();
        }

        protected override void LoadData()
        {
            base.LoadData();
            base.LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Inlet);
            double rimElevation = (double)base.NodeDataLoader.GetValue("Physical_GroundElevation", base.CurrentID);
            base.LandXmlDomElement.SetValue("elevRim", rimElevation);
            // With CxDataType 0 the sump is the invert, read from Physical_InvertElevation or,
            // when that returns null, from the loader's _InvertField. Any other type sets the sump
            // equal to the rim, so a rim of 120.5 gives a sump of 120.5.
            int dataType = (int)this.CrossSectionDataLoader.GetValue("CxDataType", base.CurrentID);
            if (dataType == 0)
            {
                double invertValue;
                if (this.CrossSectionDataLoader.GetValue("Physical_InvertElevation", base.CurrentID) == null)
                {
                    invertValue = (double)this.CrossSectionDataLoader._InvertField.GetValue(base.CurrentID);
                }
                else
                {
                    invertValue = (double)this.CrossSectionDataLoader.GetValue("Physical_InvertElevation", base.CurrentID);
                }
                base.LandXmlDomElement.SetValue("elevSump", invertValue);
            }
            else
            {
                base.LandXmlDomElement.SetValue("elevSump", rimElevation);
            }
        }

        // Properties
        protected StormSewerProductCrossSectionDataLoader CrossSectionDataLoader
        {
            get
            {
                // The as cast yields null for any other loader type, so LoadData needs a
                // StormSewerProductCrossSectionDataLoader to be passed in.
                return (base.NodeDataLoader as StormSewerProductCrossSectionDataLoader);
            }
        }
    }
}
