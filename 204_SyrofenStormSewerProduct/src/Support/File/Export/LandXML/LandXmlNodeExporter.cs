/*
 * Abstract base for node exporters, which write each node into its pipe network's LandXML
 * structure element. LoadData converts the node's geometry point to the working linear unit for X
 * and Y and copies the library item values. Derived exporters call it first and then add the
 * structure type and elevations.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;

using Syrofen.Calculations.StormSewer;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region NodeExporter

	public abstract class LandXmlNodeExporter : LandXmlDomainElementExporter
		{
		#region Fields

		/// <summary>
		/// Shared node loader; derived exporters that need a more specific loader type cast this
		/// one.
		/// </summary>
		private NodeDataLoader m_NodeDataLoader;

		#endregion

		#region ContructorsAndInitializers

		public LandXmlNodeExporter( DomainElementType domType, IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
				bool hasResults, NodeDataLoader nodeLoader, PipeNetworkManager manager, string calcEngine )
			: base( domType, dataSet, listUserNotification, hasResults, manager, calcEngine )
			{
			m_NodeDataLoader = nodeLoader;
			}

		#endregion

		#region Protected Methods

		protected override void LoadData()
			{
			GeometryPoint geomPt = GetGeometryPointForNode();
			LandXmlDomElement.SetValue( "X", NodeDataLoader.ConvertPointValToWorkingUnit( geomPt.X ));
			LandXmlDomElement.SetValue( "Y", NodeDataLoader.ConvertPointValToWorkingUnit( geomPt.Y ) );
			LandXmlDomElement.SetValue("mxlibraryitem", NodeDataLoader.GetValue("LibraryItem", CurrentID));
			LandXmlDomElement.SetValue("mxlibraryitemtype", NodeDataLoader.GetValue("LibraryItemDescription", CurrentID));
			}

		/// <summary>
		/// Virtual so a derived exporter can supply the point from elsewhere; by default the
		/// HMIGeometry value is unboxed as a single point.
		/// </summary>
		protected virtual GeometryPoint GetGeometryPointForNode()
			{
			return ( GeometryPoint ) m_NodeDataLoader.GetValue( "HMIGeometry", CurrentID );
			}

		protected override void SetXmlDomainElement()
			{
			LandXmlDomElement = CurrentPipeNetworkElement.StructLandXmlElement;
			}

		protected NodeDataLoader NodeDataLoader
			{
			get { return m_NodeDataLoader; }
			}

		#endregion
		}

	#endregion
	}
