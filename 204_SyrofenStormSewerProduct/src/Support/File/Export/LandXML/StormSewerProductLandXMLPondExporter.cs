/*
 * Handles ponds for the LandXML export in two parts. Export adds one Error notification per pond
 * ID saying that LandXML does not support ponds, and it does not call the base export. LoadData
 * writes the pond outline as coordinates of the data set's Watershed element, keyed by the pond's
 * label. It uses the pond loader's geometry and unit conversion.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	/// <summary>
	/// Reports every pond as not supported by the LandXML export.
	/// </summary>
    public class StormSewerProductLandXMLPondExporter : LandXmlDomainElementExporter
    {
        NodeDataLoader m_NodeDataLoader;
        StormSewerProductPondDataLoader m_PondDataLoader;

        #region Construction
		
        public StormSewerProductLandXMLPondExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
			NodeDataLoader nodeDataLoader,
            StormSewerProductPondDataLoader PondDataLoader,
            PipeNetworkManager manager, string calcEngine)
			: base(DomainElementType.PondElementManager, dataSet, listUserNotification,
			hasResults, manager, calcEngine)
        {
            m_NodeDataLoader = nodeDataLoader;
            m_PondDataLoader = PondDataLoader;
        }	
		
		#endregion

        #region ILandXmlExportable Members

        public override void Export()
        {
            // Only the pond element manager's IDs are used, so a model with no ponds adds nothing.
            HmIDCollection ids = DomainDataSet.DomainElementManager((int)this.DomainElementType).ElementIDs();

            int numOfIDs = ids.Count;

            for (int itemIndex = 0; itemIndex < numOfIDs; itemIndex++)
            {
                StandardUserNotification NotImportedNotification = new StandardUserNotification(
                    (int)DomainElementType,
                    NotificationLevel.Error,
                    "PondsNotSupportedByLandXml",
                    "LandXmlExportInfo",
                    ids[itemIndex],
                    "LandXML");

                UserNotifications.Add(NotImportedNotification);
            }
        }

        #endregion
        #region Methods
		
        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();
        }

        protected override void SetXmlDomainElement()
        {
            // Every pond uses the single Watershed element, so coordinates from all ponds go to
            // one element and are grouped by label.
            this.LandXmlDomElement =
                    (DomainElementLandXmlElement)this.NetworkManager.LandXmlDataSet.GetElement("Watershed");
        }

        protected override void LoadData()
        {
            // Points are keyed by the stored name, whose apostrophes are doubled.
            string currentDomainElement = this.LandXmlDomElement.InputLabel(GetLabel());

            // The geometry value is an array whose first entry is the point array, so an empty
            // outer array makes GetValue(0) throw.
            Array currentArray =
                (Array)m_PondDataLoader.GetValue(
                "HMIGeometry", CurrentID);

            GeometryPoint[] geometries = (GeometryPoint[])currentArray.GetValue(0);
            // Stops one short of the last point: 5 points add 4 coordinates, and a single point or
            // none adds nothing.
            for (int counter = 0; counter < geometries.Length - 1; counter++)
            {
                GeometryPoint point = (GeometryPoint)geometries.GetValue(counter);
                double
                    x = m_PondDataLoader.ConvertPointValToWorkingUnit(point.X),
                    y = m_PondDataLoader.ConvertPointValToWorkingUnit(point.Y);

                // Coordinates are passed with y before x and an elevation of 0.
                this.WatershedLandXmlElement.AddCoordinate(
                    currentDomainElement, y, x, 0);
            }
        }
        #endregion

        #region Properties
        private WatershedLandXmlElement WatershedLandXmlElement
        {
            // Casts the shared element, which holds only after SetXmlDomainElement has set the
            // Watershed element.
            get { return (WatershedLandXmlElement)LandXmlDomElement; }
        }
        #endregion
	}
}
