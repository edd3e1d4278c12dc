/*
 * Writes each storm sewer link as a LandXML pipe and ties it to the structures at both of its
 * ends. A link is exported only when the base check passes and both end nodes are active; a link
 * with an inactive end node is skipped with an error notification. Loading a link writes an
 * optional center point, a length, the two end structure references and the library item
 * attributes. It also reports bends and end nodes that sit in a different network than the link.
 * InitializeFieldsAndReaders caches the node label field and must run before LoadData.
 */
using System.Collections.Generic;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	/// <summary>
	/// This defines the standard LandXML Exporter for All LandXML Links.  
	/// </summary>
    public class StormSewerProductLandXMLLinkExporter : LandXmlDomainElementExporter
	{
		/// <summary>
		/// Structure element of the current network element; it is refreshed on each LoadData call
		/// before pipes are added to it.
		/// </summary>
		private StructLandXmlElement m_StructElement;
		/// <summary>
		/// Looks up node labels by node ID and stays null until InitializeFieldsAndReaders runs.
		/// </summary>
		private IField m_NodeLabelField;

        private StormSewerProductNodeLoaders m_NodeDataLoaders;
        private StormSewerProductLandXMLLinkDataLoader m_LinkDataLoader;
		
        public StormSewerProductLandXMLLinkExporter(
			DomainElementType domType,
            IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
            bool hasResults, StormSewerProductNodeLoaders nodeLoaders,
            StormSewerProductLandXMLLinkDataLoader linkDataLoader,
            PipeNetworkManager manager,
			string calcEngine) 
            : base(domType, dataSet, listUserNotification, hasResults, manager, calcEngine)
		{
            m_NodeDataLoaders = nodeLoaders;
            m_LinkDataLoader = linkDataLoader;
		}
		
		protected override bool IsElementActive(int elementID)
		{
			int startNodeID = (int)LinkDataLoader.GetValue("HMITopologyStartNodeID", CurrentID);
			int stopNodeID = (int)LinkDataLoader.GetValue("HMITopologyStopNodeID", CurrentID);
			
			// The base check runs first, so an element the base marks inactive is skipped without
			// a notification.
			bool isActive = base.IsElementActive(elementID);
			if (!isActive)
			{
				return false;
			}
			
			// An inactive node at either end drops the link and raises an error notification under
			// the active scenario.
			if (!NodeLoaders.IsActive(startNodeID) || !NodeLoaders.IsActive(stopNodeID))
			{
				StandardUserNotification notImportedNotification = new StandardUserNotification(
					(int)DomainElementType,
					NotificationLevel.Error,
                    MessageKeys.LANDXMLInvalidNodeReference.ToString(),
                    "LandXmlExportInfo",
                    CurrentID,
					"", DomainDataSet.ScenarioManager.ActiveScenarioID);
				UserNotifications.Add(notImportedNotification);
				return false;
			}
			return true;
		}
		
		protected override void InitializeFieldsAndReaders()
		{
			base.InitializeFieldsAndReaders();
			m_NodeLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 20);
		}

        protected override void SetXmlDomainElement()
        {
            // Every link is written into the pipe element of the current network element.
            LandXmlDomElement = CurrentPipeNetworkElement.PipeLandXmlElement;
        }

        protected override void LoadData()
        {
            string linkLabel = GetLabel();
            int start = (int)LinkDataLoader.GetValue("HMITopologyStartNodeID", CurrentID);
            int end = (int)LinkDataLoader.GetValue("HMITopologyStopNodeID", CurrentID);

            GeometryPoint[] points = (GeometryPoint[])LinkDataLoader.GetValue(
                "HMIGeometry", CurrentID);

            int numCoords = points.Length;

            // A two-point link gets no center, while a longer polyline takes a middle point as its
            // center.
            if (numCoords > 2)
            {
                LandXmlDomElement.SetValue("hasCenter", true);
                int centerIndex;
                
                // For example, 3 points give index 1, 4 points give index 2 and 5 points give
                // index 2, so an even count takes the later of the two middle points.
                if (numCoords % 2 == 0)
                {
                    centerIndex = numCoords / 2;
                }
                else
                {
                    centerIndex = (numCoords - 1) / 2;
                }

                GeometryPoint center = points[centerIndex];
                // Center coordinates are converted with the manhole loader's conversion, so the
                // node loaders must include a manhole loader.
                LandXmlDomElement.SetValue(
                    "X", NodeLoaders.Get(
                    DomainElementType.ManholeElementManager).ConvertPointValToWorkingUnit(center.X));
                LandXmlDomElement.SetValue(
                    "Y", NodeLoaders.Get(
                    DomainElementType.ManholeElementManager).ConvertPointValToWorkingUnit(center.Y));

                // A polyline with four or more points still gets one center point, and the extra
                // bends are reported in an error notification.
                if (numCoords > 3)
                {
                    StandardUserNotification bendWarning = new StandardUserNotification(
                        (int)this.DomainElementType,
                        NotificationLevel.Error,
                        "LandXMLBendWarning",
                        "LandXML",
                        CurrentID, "LandXML");
                    UserNotifications.Add(bendWarning);
                }
            }


            double currentLength = 0.0;

            // The flag chooses between the user-defined length and the scaled geometry length.
            // GetCurrentLength reads the chosen value back later.
            bool IsUserDefinedLength = (bool)LinkDataLoader.GetValue(
                "Physical_IsUserDefinedLength", CurrentID);

            if (IsUserDefinedLength)
            {
                currentLength = (double)LinkDataLoader.GetValue(
                    "Physical_UserDefinedLength", CurrentID);
            }
            else
            {
                currentLength = (double)LinkDataLoader.GetValue(
                    "HMIGeometryScaledLength", CurrentID);
            }

            LandXmlDomElement.SetValue("length", currentLength);

            m_StructElement = CurrentPipeNetworkElement.StructLandXmlElement;

            // The start node's label goes into dsLabel and the end node's into usLabel. The start
            // node gets this link as an out pipe and the end node as an in pipe, and refStart and
            // refEnd follow the same start and end.
            string
                dsLabel = (string)m_NodeLabelField.GetValue(start),
                usLabel = (string)m_NodeLabelField.GetValue(end);
            
            m_StructElement.AddPipe(linkLabel, dsLabel, "out");
            m_StructElement.AddPipe(linkLabel, usLabel, "in");

            LandXmlDomElement.SetValue(
                "refStart", dsLabel);

            LandXmlDomElement.SetValue(
                "refEnd", usLabel);

            // Each end node's element type is looked up so that its network label can be fetched
            // from the network manager.
            DomainElementType
                conELement = (DomainElementType)DomainDataSet.DomainElementTypeID(start),
                conELement1 = (DomainElementType)DomainDataSet.DomainElementTypeID(end);

            string
                LinkNetworkLabel = NetworkManager.GetNetworkLabel(CurrentID, DomainElementType),
                conELementLabel = NetworkManager.GetNetworkLabel(start, conELement),
                conELement1Label = NetworkManager.GetNetworkLabel(end, conELement1);

            // Suppose a link lies in network N1, its start node in N1 and its end node in N2: only
            // the end node's label is reported. If both ends differ, the message names both labels
            // joined with and.
            if (LinkNetworkLabel != conELementLabel || LinkNetworkLabel != conELement1Label)
            {
                string badEndPoints = string.Empty;
                if (LinkNetworkLabel != conELementLabel)
                {
                    badEndPoints = dsLabel;
                }
                if (LinkNetworkLabel != conELement1Label)
                {
                    if (badEndPoints != string.Empty)
                    {
                        badEndPoints += " and " + usLabel;
                    }
                    else
                    {
                        badEndPoints = usLabel;
                    }
                }
                StandardUserNotification bendWarning = new StandardUserNotification(
                       (int)this.DomainElementType,
                       NotificationLevel.Error,
                       MessageKeys.LANDXMLPipeBendExport.ToString(),
                       "LandXmlExportInfo",
                       CurrentID, 
                       ((int)MessageKeys.LANDXMLPipeBendExport).ToString(),
                       DomainDataSet.ScenarioManager.ActiveScenarioID,
                       new object[] { badEndPoints });

                UserNotifications.Add(bendWarning);
            }

            // Pipe Material
            LandXmlDomElement.SetValue(
                "mxlibraryitem",
                LinkDataLoader.GetValue("LibraryItem", CurrentID));

            // The library item description is written as the library item type.
            LandXmlDomElement.SetValue(
                "mxlibraryitemtype",
                LinkDataLoader.GetValue("LibraryItemDescription", CurrentID));
        }

        /// <summary>
        /// Accepts six node types as link ends and rejects all others; derived exporters can
        /// override this list.
        /// </summary>
        protected virtual bool IsValidBoundingNode(int nodeID)
        {
            switch (DomainDataSet.DomainElementTypeID(nodeID))
            {
                case (int)DomainElementType.Culvert:
                case (int)DomainElementType.Junction:
                case (int)DomainElementType.OutfallElementManager:
                case (int)DomainElementType.CatchBasinElementManager:
                case (int)DomainElementType.JunctionChamberElementManager:
                case (int)DomainElementType.ManholeElementManager:
                    return true;
                default:
                    return false;
            }
        }

        protected double GetCurrentLength()
        {
            // Reads back the length written by LoadData, so the cast holds only after LoadData has
            // set it for the current element.
            return (double)LandXmlDomElement.GetValue("length");
        }

        protected StormSewerProductNodeLoaders NodeLoaders
        {
            get { return m_NodeDataLoaders; }
        }

        protected StormSewerProductLandXMLLinkDataLoader LinkDataLoader
        {
            get { return m_LinkDataLoader; }
        }
    }
}
