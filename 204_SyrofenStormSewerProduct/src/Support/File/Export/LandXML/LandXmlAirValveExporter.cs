/*
 * Exports an air valve as a LandXML connection structure. The base node export runs first; then
 * the structure type is set to Connection, and the rim and sump elevations are taken from the air
 * valve loader's ground elevation and air valve elevation fields for the current element.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	public class LandXmlAirValveExporter : LandXmlNodeExporter
	{
		#region constructor
		public LandXmlAirValveExporter( IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
				bool hasResults, NodeDataLoader nodeLoader, AirValveDataLoader airValveDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.AirValveElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine )
		{
			_airValveDataLoader = airValveDataLoader;
		}
		#endregion
		#region Field variable
		private AirValveDataLoader _airValveDataLoader;
		#endregion Field variable

		#region LandXmlNodeExporter override methods

		protected override void LoadData()
		{
			base.LoadData();

			LandXmlDomElement.SetValue( "StructType", StructLandXmlElement.StructType.Connection);

			// Both values are unboxed as double, so the loader must hold a double for CurrentID in
			// each field; a missing or differently typed value throws at the cast.
			double rimElev = (double)_airValveDataLoader.GetValue("Physical_GroundElevation", this.CurrentID);
			LandXmlDomElement.SetValue( "elevRim", rimElev );
			double sumpElev = (double)_airValveDataLoader.GetValue("Physical_AirValveElevation", this.CurrentID);
			LandXmlDomElement.SetValue( "elevSump", sumpElev );
		}

		#endregion
	}
}
