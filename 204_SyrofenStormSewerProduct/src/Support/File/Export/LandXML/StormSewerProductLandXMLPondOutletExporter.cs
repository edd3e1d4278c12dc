/*
 * Reports each pond outlet structure as not supported by LandXML and then still exports them
 * through the node exporter base. Export first adds one Error notification per ID and then calls
 * the base export. Each pond outlet therefore gets both a notification and, when the base writes
 * it, an Inlet structure whose rim and sump are both its ground elevation.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	/// <summary>
	/// This class will write out a network element for Pond outlet structures,
    /// reporting each of them as not supported by LandXML.  
	/// </summary>
    public class StormSewerProductLandXMLPondOutletExporter : LandXmlNodeExporter
    {
		#region Construction	
		
        public StormSewerProductLandXMLPondOutletExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
            NodeDataLoader nodeLoader,
            PipeNetworkManager manager, string calcEngine)
			: base(DomainElementType.PondOutletStructureElementManager, dataSet, listUserNotification,
			hasResults, nodeLoader, manager, calcEngine)
        {
            
        }	
		
		#endregion

        public override void Export()
        {
            HmIDCollection ids = DomainDataSet.DomainElementManager(
                (int)this.DomainElementType).ElementIDs();

            int numOfIDs = ids.Count;

            for (int itemIndex = 0; itemIndex < numOfIDs; itemIndex++)
            {
                StandardUserNotification NotImportedNotification = new StandardUserNotification(
                    (int)DomainElementType,
                    NotificationLevel.Error,
                    "PondOutletStructuresNotSupportedByLandXml",
                    "LandXmlExportInfo",
                    ids[itemIndex],
                    "LandXML");

                UserNotifications.Add(NotImportedNotification);
            }

            // Unlike the gutter and pond exporters, this one still runs the base export after the
            // notifications.
            base.Export();
        }

        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();
        }

        protected override void LoadData()
        {
            base.LoadData();

            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Inlet);

            double
                groundElevation = (double)NodeDataLoader.GetValue(
                               "Physical_GroundElevation", CurrentID);

            // No invert is read, so the sump and rim are equal; for example, a ground elevation of
            // 95.0 writes 95.0 to both.
            LandXmlDomElement.SetValue("elevSump", groundElevation);
            LandXmlDomElement.SetValue("elevRim", groundElevation);
        }

        protected StormSewerProductPondOutletDataLoader PondOutletDataLoader
        {
            get
            {
                // Yields null when the node loader is of another type.
                return this.NodeDataLoader as StormSewerProductPondOutletDataLoader;
            }
        }
    }

}
