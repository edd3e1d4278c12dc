/*
 * Exports manholes as gravity structures. The constructor fixes the element type to the manhole
 * type and passes on the node and structure data loaders, and all export behavior is inherited.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region ManholeExporter

	public class LandXmlManholeExporter : LandXmlGravityStructureExporter
		{
		#region ContructorsAndInitializers

		public LandXmlManholeExporter( IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification, bool hasResults, NodeDataLoader nodeDataLoader, GravityStructureDataLoader structureDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.ManholeElementManager, dataSet, listUserNotification, hasResults, nodeDataLoader, structureDataLoader, manager, calcEngine )
			{
			}

		#endregion
		}

	#endregion
	}
