/*
 * Exports property-connection elements into LandXML structure nodes of the connection type. The
 * inherited node load writes the coordinates and library data, then the ground elevation is
 * written as the rim and the invert elevation as the sump. Export queues one warning notification
 * per element of this type, each carrying that element's ID, and then hands over to the base
 * export.
 */
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region PropertyConnectionExporter

	public class LandXMLPropertyConnectionExporter : LandXmlNodeExporter
		{
		public LandXMLPropertyConnectionExporter( IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
			bool hasResults, PropertyConnectionDataLoader nodeLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.PropertyConnectionElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine )
			{
			}

		/// <summary>
		/// The base load comes first because it writes X, Y and the library items; this override
		/// only adds the structure type and the elevations on top of them.
		/// </summary>
		protected override void LoadData()
			{
			base.LoadData();

			LandXmlDomElement.SetValue( "StructType", StructLandXmlElement.StructType.Connection );

			SetPropertyConnectionData();
			}

		private PropertyConnectionDataLoader PropertyConnectionData
			{
			// The constructor only accepts a PropertyConnectionDataLoader as the node loader, so
			// this downcast of the shared loader holds.
			get { return ( PropertyConnectionDataLoader ) NodeDataLoader; }
			}

		private void SetPropertyConnectionData()
			{
			// Unboxing to double throws if the loader returns null for the current element.
			double rimElevation = ( double ) PropertyConnectionData.GetValue( "Physical_GroundElevation", CurrentID );
			LandXmlDomElement.SetValue( "elevRim", rimElevation );

			double invertElevation = ( double ) PropertyConnectionData.GetValue( "Physical_InvertElevation", CurrentID );
			LandXmlDomElement.SetValue( "elevSump", invertElevation );
			}

		public override void Export()
			{
			// With zero elements of this type the loop adds nothing, and the base export still
			// runs.
			HmIDCollection ids = DomainDataSet.DomainElementManager( ( int ) DomainElementType ).ElementIDs();
			int numElements = ids.Count;
			for ( int i = 0; i < numElements; i++ )
				{
				StandardUserNotification note = new StandardUserNotification(
					( int ) DomainElementType, NotificationLevel.Warning,
					"PropertyConnectionNotSupportedByLandXml", "LandXmlExportInfo", ids[i], "LandXML" );
				this.UserNotifications.Add( note );
				}

			base.Export();
			}

		private string GetLinkLabel( int id )
			{
			// The cast throws InvalidCastException if the data set does not implement the search
			// interface.
			IDomainDataSetSearch search = ( IDomainDataSetSearch ) DomainDataSet;
			return search.GetLabel( id );
			}
		}
	}
#endregion
