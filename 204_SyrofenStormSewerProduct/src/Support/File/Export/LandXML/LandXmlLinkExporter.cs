/*
 * Writes each link into its pipe network's LandXML pipe element and ties it to the structures at
 * both ends. The data come from two loaders: the link loader supplies topology, geometry,
 * material, roughness, lengths and inverts, and the node loader converts point coordinates and
 * supplies node inverts. For each link, LoadData writes bend geometry when there are more than two
 * points and registers the pipe as leaving its start node and entering its stop node. It then
 * checks that both end nodes share the link's network and writes material, Manning's n, length,
 * inverts, a derived slope and library items. The node label field must be initialized before
 * LoadData runs.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region PipeExporter

	public class LandXmlLinkExporter : LandXmlDomainElementExporter
		{
		#region Fields

		StructLandXmlElement m_StructElement;
		/// <summary>
		/// Label field for every node type, looked up by node ID to name the pipe's end structures.
		/// </summary>
		IField m_NodeLabelField;

		NodeDataLoader m_NodeLoader;
		LandXmlLinkDataLoader m_LinkDataLoader;

		#endregion

		#region ContructorsAndInitializers

		public LandXmlLinkExporter( DomainElementType domType, IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
			bool hasResults, NodeDataLoader nodeLoader, LandXmlLinkDataLoader linkDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( domType, dataSet, listUserNotification, hasResults, manager, calcEngine )
			{
			m_NodeLoader	= nodeLoader;
			m_LinkDataLoader	= linkDataLoader;
			}

		#endregion

		#region Public Methods

		public override void Export()
			{
			base.Export();
			}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Fetched after the base setup, because LoadData reads it for both end nodes.
		/// </summary>
		protected override void InitializeFieldsAndReaders()
			{
			base.InitializeFieldsAndReaders();

			m_NodeLabelField = DomainDataSet.FieldManager.ModelingElementField(
				"Label", ModelingElementType.DomainElement, (int) DomainElementType.BaseNodeElementManager );
			}

		protected override void SetXmlDomainElement()
			{
			// Links write into the pipe element of the current network, whereas nodes write into
			// its structure element.
			LandXmlDomElement = CurrentPipeNetworkElement.PipeLandXmlElement;
			}

		protected override void LoadData()
			{
			string label	= GetLabel();
			int startNode	= (int) m_LinkDataLoader.GetValue( "HMITopologyStartNodeID", CurrentID );
			int stopNode	= (int) m_LinkDataLoader.GetValue( "HMITopologyStopNodeID", CurrentID );
			GeometryPoint[] geometryPoints = (GeometryPoint[]) m_LinkDataLoader.GetValue( "HMIGeometry", CurrentID );
			int geometryPointCount = geometryPoints.Length;
			// With more than two points the link has intermediate vertices, so a center point is
			// written.
			if ( geometryPointCount > 2 )
				{
				LandXmlDomElement.SetValue( "hasCenter", true);
				int centerPtIndex;
				// An even count of 4 gives index 2, the third point; an odd count of 5 gives index
				// 2, the exact middle.
				if ( geometryPointCount % 2 == 0 )
					{
                    centerPtIndex = geometryPointCount / 2;
					}
				else
					{
                    centerPtIndex = ( geometryPointCount - 1 ) / 2;
					}
				GeometryPoint centerPt = geometryPoints[centerPtIndex];
				// The stored coordinates are converted into the working linear unit by the node
				// loader.
				LandXmlDomElement.SetValue( "X", m_NodeLoader.ConvertPointValToWorkingUnit( centerPt.X ) );
				LandXmlDomElement.SetValue("Y", m_NodeLoader.ConvertPointValToWorkingUnit( centerPt.Y ) );

                // Three points produce only a center. Four or more also produce a bend warning and
                // the full point list.
                if (geometryPointCount > 3)
					{
					StandardUserNotification note = new StandardUserNotification(
						(int)DomainElementType, NotificationLevel.Warning,
						MessageKeys.LANDXMLPipeBendExport.ToString(),
						"LandXmlExportInfo", CurrentID, ( (int) MessageKeys.LANDXMLPipeBendExport ).ToString() );
					UserNotifications.Add( note );

					String geomPts = "";
					for ( int i = 0; i < geometryPointCount; i++ )
						{
						// Each point is written Y first, then X, using the invariant culture so
						// the decimal separator is a dot in every locale. Points are separated by
						// single spaces, so (X 10, Y 20) and (X 30, Y 40) give 20 10 40 30 when no
						// unit change applies.
						string pt = m_NodeLoader.ConvertPointValToWorkingUnit( geometryPoints[i].Y ).ToString( System.Globalization.CultureInfo.InvariantCulture );
						pt += " ";
						pt += m_NodeLoader.ConvertPointValToWorkingUnit( geometryPoints[i].X ).ToString( System.Globalization.CultureInfo.InvariantCulture );
						if ( i > 0 )
							{
							geomPts += " ";
							}
						geomPts += pt;
						}
					LandXmlDomElement.SetValue("pntlist2d", geomPts);
					}
				}

			// The pipe is registered twice on the same structure element: once as leaving the
			// start node (out) and once as entering the stop node (in).
			m_StructElement = CurrentPipeNetworkElement.StructLandXmlElement;
			string inNode = ( string ) m_NodeLabelField.GetValue( startNode );
			m_StructElement.AddPipe( label, inNode, "out" );

			// Add the stop node to the label list and the structure.
			string outNode = ( string ) m_NodeLabelField.GetValue( stopNode );
			m_StructElement.AddPipe( label, outNode, "in" );
			// Set the link's inNode() and outNode()
			LandXmlDomElement.SetValue("refStart", inNode);
			LandXmlDomElement.SetValue("refEnd", outNode);

			// Each end node's own element type is needed to look up its network label.
			DomainElementType startNodeDomElType = (DomainElementType)DomainDataSet.DomainElementTypeID( startNode );
			DomainElementType stopNodeDomElType = (DomainElementType)DomainDataSet.DomainElementTypeID( stopNode );

			string linkNetworkLabel = NetworkManager.GetNetworkLabel( CurrentID, DomainElementType );
			string startNetworkLabel = NetworkManager.GetNetworkLabel( startNode, startNodeDomElType );
			string stopNetworkLabel = NetworkManager.GetNetworkLabel( stopNode, stopNodeDomElType );

			// If either end lies in a different network than the link, the warning names the
			// mismatched start node, the stop node, or both joined by " and ".
			if ( linkNetworkLabel != startNetworkLabel || linkNetworkLabel != stopNetworkLabel )
				{
				string loc = string.Empty;
				if ( linkNetworkLabel != startNetworkLabel )
					loc = inNode;
				if ( linkNetworkLabel != stopNetworkLabel )
					{
					if ( loc != string.Empty )
						loc += " and " + outNode;
					else
						loc = outNode;
					}
				StandardUserNotification note = new StandardUserNotification(
					(int)DomainElementType, NotificationLevel.Warning,
					MessageKeys.LANDXMLPipeNetworkNotConsistent.ToString(), "LandXmlExportInfo", CurrentID, ( (int) MessageKeys.LANDXMLPipeNetworkNotConsistent ).ToString(),
					DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { loc } );
				UserNotifications.Add( note );
				}

			// Internal Link Parameters
			string material = (string) m_LinkDataLoader.GetValue( "Physical_Material", CurrentID );
			LandXmlDomElement.SetValue("material", material);
			double mannings = (double) m_LinkDataLoader.GetValue( "Physical_ManningsN", CurrentID );
            LandXmlDomElement.SetValue("mannings", mannings);
			double length = 0.0;
			// The user-defined length is used when its flag is set; otherwise the geometry-scaled
			// length is used.
			bool isUserDefinedLength = (bool) m_LinkDataLoader.GetValue( "Physical_IsUserDefinedLength", CurrentID );
			if ( isUserDefinedLength )
				{
				length = (double) m_LinkDataLoader.GetValue( "Physical_UserDefinedLength", CurrentID );
				}
			else
				{
				length = (double) m_LinkDataLoader.GetValue( "HMIGeometryScaledLength", CurrentID );
				}
            LandXmlDomElement.SetValue("length", length );

			bool useUpstreamInv = ( bool ) m_LinkDataLoader.GetValue( "Physical_SetInvertToUpstream", CurrentID );
			bool useDownstreamInv = ( bool ) m_LinkDataLoader.GetValue( "Physical_SetInvertToDownstream", CurrentID );
			double upstreamInv = ( double ) m_LinkDataLoader.GetValue( "Physical_UpstreamInvert", CurrentID );
			double downstreamInv = ( double ) m_LinkDataLoader.GetValue( "Physical_DownstreamInvert", CurrentID );
			// A link invert is replaced by the node invert only when its set-to flag is on and the
			// node is one of the accepted structure types; otherwise the link's own invert is
			// kept.
			if ( useUpstreamInv && IsValidBoundingNode( startNode ) )
				upstreamInv = ( double ) m_NodeLoader.GetValue( "Physical_InvertElevation", startNode );
			LandXmlDomElement.SetValue("startInvert", upstreamInv);
			if ( useDownstreamInv && IsValidBoundingNode( stopNode ) )
				downstreamInv = ( double ) m_NodeLoader.GetValue( "Physical_InvertElevation", stopNode );
			LandXmlDomElement.SetValue("stopInvert", downstreamInv);

			// No slope in our DB, derived it.
			double slope = ( upstreamInv - downstreamInv ) / length;
			LandXmlDomElement.SetValue("slope", slope);
			//add mx data
			LandXmlDomElement.SetValue("mxlibraryitem", m_LinkDataLoader.GetValue("LibraryItem", CurrentID));
			LandXmlDomElement.SetValue("mxlibraryitemtype", m_LinkDataLoader.GetValue("LibraryItemDescription", CurrentID));
			}

		/// <summary>
		/// Only manholes, junctions, outfalls and transitions count as bounding nodes whose invert
		/// may replace the link's; derived exporters can widen this by overriding.
		/// </summary>
		protected virtual bool IsValidBoundingNode( int nodeID )
			{
			{
				DomainElementType domType = ( DomainElementType ) DomainDataSet.DomainElementTypeID( nodeID );
				if ( domType == DomainElementType.ManholeElementManager
                    || domType == DomainElementType.Junction
                    || domType == DomainElementType.OutfallElementManager
                    || domType == DomainElementType.Transition )
				{
					return true;
				}
			}
			return false;
			}

		#endregion

		#region Properties

		/// <summary>
		/// Exposes both loaders to derived exporters.
		/// </summary>
		protected LandXmlLinkDataLoader LinkDataLoader
			{
			get { return m_LinkDataLoader; }
			}

		protected NodeDataLoader NodeLoader
			{
			get { return m_NodeLoader; }
			}

		#endregion
		}

	#endregion
	}
