/*
 * Exports tap nodes as LandXML connection structures. One elevation from the tap loader is written
 * as both sump and rim, and the label of the link the tap references is written. When the tap has
 * no reference link, a warning notification is queued instead and no reference is written.
 */
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region TapExporter

	public class LandXMLTapExporter : LandXmlNodeExporter
		{
		public LandXMLTapExporter( IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
			bool hasResults, TapNodeDataLoader nodeLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.TapNodeElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine )
			{
			}

		protected override void LoadData()
			{
			base.LoadData();

			LandXmlDomElement.SetValue( "StructType", StructLandXmlElement.StructType.Connection );

			SetTapData();
			}

		private TapNodeDataLoader TapNodeData
			{
			get { return ( TapNodeDataLoader ) NodeDataLoader; }
			}

		private void SetTapData()
			{
			// Sump and rim take the same value, so the exported structure has zero depth.
			double tapElevation = TapNodeData.GetTapElevation( CurrentID );
			LandXmlDomElement.SetValue( "elevSump", tapElevation );
			LandXmlDomElement.SetValue( "elevRim", tapElevation );

			// A null ID means the tap has no reference link; otherwise the ID is turned into that
			// link's label through the data set search.
			int? linkID = ( int? ) NodeDataLoader.GetValue( "HMITopologyReferenceNodeLinkID", CurrentID );
			if ( linkID != null )
				{
				LandXmlDomElement.SetValue( "tapreferencelink", GetLinkLabel( ( int ) linkID ) );
				}
			else
				{
				CalculationUserNotification note = new CalculationUserNotification(
					(int)DomainElementType.TapNodeElementManager, NotificationLevel.Warning,
					"LandXML.Export.NoReferenceLinkForTap", "LandXmlExportInfo" );
				UserNotifications.Add( note );
				}
			}

		/// <summary>
		/// Casts the data set to the search interface, and the cast throws if that interface is not
		/// implemented.
		/// </summary>
		private string GetLinkLabel( int id )
			{
			IDomainDataSetSearch search = ( IDomainDataSetSearch ) DomainDataSet;
			return search.GetLabel( id );
			}
		}
	#endregion
	}
