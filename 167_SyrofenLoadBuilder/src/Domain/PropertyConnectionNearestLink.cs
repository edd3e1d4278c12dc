/*
 * Configures a load-build method that pairs property connection nodes with nearby links, driven by
 * four names: a layer and an ID field for links, and the same two for property connections.
 * Initialize reads these names from this method's row in the "PropertyConnectionNearestLink"
 * table, and Save writes them back as a new row. ValidateInput opens both layers, checks their ID
 * fields against the domain element type IDs, then checks spatial references.
 * NewInitializedLoadBuildEngine uses the same names to build and prepare the engine.
 */
namespace Syrofen.LoadBuilder.Domain
{
	using System.Data;

	using Syrofen.Framework.Manager;
	using Syrofen.LoadBuilder.Calculations;
	using Syrofen.LoadBuilder.Library;
	using Syrofen.LoadBuilder.Support;
	using Syrofen.Support.User;
	using Syrofen.Support.Units;

	public class PropertyConnectionNearestLink : LoadBuildMeterMethodBase
	{
		public PropertyConnectionNearestLink( int id, IElementListManager manager) : base( id, manager)
		{
		}

		public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine( InputDataContext context)
		{
			// The engine is built over the domain data set, and the link and node layers are then
			// set up from the enum dataset through the configured layer names.
			NearestLinkWithNearestElementEngine engine = new NearestLinkWithNearestElementEngine( context.ActiveDomainDataSet);

			IDataLayer linkDataLayer = context.ActiveEnumDataset.DataLayer( LinksLayerField);
			engine.InitializeLinkLayer( linkDataLayer, LinksIDField, context.PropertyConnectionLinkDomainElementTypeIDs);
			engine.SetLinksNodeTypeIDs( context.PropertyConnectionLinksNodeDomainElementTypeIDs);

			IDataLayer pcDataLayer = context.ActiveEnumDataset.DataLayer( PropertyConnectionsLayerField);
			engine.InitializeNodeLayer( pcDataLayer, PropertyConnectionsIDField, context.PropertyConnectionNodeDomainElementTypeIDs);

			// Validation is attached only after both layers are set up, using the same element
			// type IDs given to the layers.
			PropertyConnectionNearestElementLibrary.SetPropertyConnectionValidation( engine, context.ActiveDomainDataSet, context.PropertyConnectionNodeDomainElementTypeIDs);
			PropertyConnectionNearestElementLibrary.SetLinksValidation( engine, context.ActiveDomainDataSet, context.PropertyConnectionLinkDomainElementTypeIDs);

			return engine;
		}

		public override void Initialize( DataSet ds, DataRow dr)
		{
			base.Initialize( ds, dr);

			DataTable table = ds.Tables[ "PropertyConnectionNearestLink"];
			// Rows.Find looks up the row by the table's primary key, LoadID; if no row matches it
			// returns null and the next line throws. Each "as string" gives null for a DBNull
			// value.
			DataRow row = table.Rows.Find( dr[ "LoadID"]);
			LinksLayerField = row[ "LinksLayerField"] as string;
			LinksIDField = row[ "LinksIDField"] as string;
			PropertyConnectionsLayerField = row[ "PropertyConnectionsLayerField"] as string;
			PropertyConnectionsIDField = row[ "PropertyConnectionsIDField"] as string;
		}

		public override void Save( DataSet ds)
		{
			base.Save( ds);

			DataTable table = ds.Tables[ "PropertyConnectionNearestLink"];
			// Save adds a fresh row on every call, so the table must not already hold a row with
			// this ID.
			DataRow row = table.NewRow();
			row[ "LoadID"] = ID;
			row[ "LinksLayerField"] = LinksLayerField;
			row[ "LinksIDField"] = LinksIDField;
			row[ "PropertyConnectionsLayerField"] = PropertyConnectionsLayerField;
			row[ "PropertyConnectionsIDField"] = PropertyConnectionsIDField;
			table.Rows.Add( row);

			// Customer field mappings are saved after this method's own row has been added.
			SaveCustomerFieldMappings( ds);
		}

		public override bool ValidateInput( IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
		{
			// Both layers are disposed when the block ends, including on the early returns.
			using ( IDataLayer propertyConnectionLayer = context.ActiveEnumDataset.DataLayer( PropertyConnectionsLayerField))
			using ( IDataLayer linkLayer = context.ActiveEnumDataset.DataLayer( LinksLayerField))
			{
				// The link check runs first; if it fails, the property connection layer is never
				// checked.
				if ( !ValidationLibrary.VerifyFeatureClassIDs( context.ActiveDomainDataSet, linkLayer, LinksIDField, context.PropertyConnectionLinkDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}

				if ( !ValidationLibrary.VerifyFeatureClassIDs( context.ActiveDomainDataSet, propertyConnectionLayer, PropertyConnectionsIDField, context.PropertyConnectionNodeDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}

				return ValidationLibrary.VerifySpatialReferences( new IDataLayer[] { linkLayer, propertyConnectionLayer }, true);
			}
		}

		#region Properties

		public override LoadBuilderMethods LoadBuilderMethod
		{
			get
			{
				return LoadBuilderMethods.PropertyConnectionNearestLink;
			}
		}

		public override UnitConversionManager.UnitIndex FlowResultUnit
		{
			get
			{
				// Flow results for this method are reported in gallons per minute.
				return UnitConversionManager.UnitIndex.GallonsPerMinute;
			}
		}

		public string LinksLayerField
		{
			get
			{
				return m_strLinksLayerField;
			}
			set
			{
				m_strLinksLayerField = value;
			}
		}
		private string m_strLinksLayerField;

		public string LinksIDField
		{
			get
			{
				return m_strLinksIDField;
			}
			set
			{
				m_strLinksIDField = value;
			}
		}
		private string m_strLinksIDField;

		public string PropertyConnectionsLayerField
		{
			get
			{
				return m_strPropertyConnectionsLayerField;
			}
			set
			{
				m_strPropertyConnectionsLayerField = value;
			}
		}
		private string m_strPropertyConnectionsLayerField;

		public string PropertyConnectionsIDField
		{
			get
			{
				return m_strPropertyConnectionsIDField;
			}
			set
			{
				m_strPropertyConnectionsIDField = value;
			}
		}
		private string m_strPropertyConnectionsIDField;
		#endregion
	}
}
