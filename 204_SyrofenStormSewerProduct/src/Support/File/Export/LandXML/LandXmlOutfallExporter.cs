/*
 * Exports outfalls as LandXML outlet structures. After the inherited coordinates and library data
 * are written, the invert becomes the sump. The rim comes from the ground elevation when the
 * outfall's rim-to-ground flag is set, and otherwise from the outfall loader's rim elevation.
 */
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region OutfallExporter

	public class LandXmlOutfallExporter : LandXmlNodeExporter
		{
		#region Fields

		/// <summary>
		/// Supplies the outfall's own rim elevation, which is used only when the rim is not tied to
		/// ground.
		/// </summary>
		private OutfallDataLoader m_OutfallDataLoader;

		#endregion

		#region ContructorsAndInitializers

		public LandXmlOutfallExporter( IDomainDataSet dataSet,
			List< IUserNotification > listUserNotification, bool hasResults, NodeDataLoader dataLoader, OutfallDataLoader outfallDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.OutfallElementManager, dataSet, listUserNotification, hasResults, dataLoader, manager, calcEngine )
			{
			m_OutfallDataLoader = outfallDataLoader;
			}

		#endregion

		#region Protected Methods

		protected override void InitializeFieldsAndReaders()
			{
			base.InitializeFieldsAndReaders();
			}

		protected override void LoadData()
			{
			base.LoadData();

			LandXmlDomElement.SetValue( "StructType", StructLandXmlElement.StructType.Outlet );

			double invertElevation = ( double ) NodeDataLoader.GetValue( "Physical_InvertElevation", CurrentID );
			LandXmlDomElement.SetValue( "elevSump", invertElevation );

			// The flag is read straight from the field manager for the outfall type, one element
			// at a time, instead of from a loader dictionary.
			IField setToGround = DomainDataSet.FieldManager.DomainElementField( "Physical_SetRimToGroundElevation", (int) AlternativeType.PhysicalAlternative, (int) DomainElementType.OutfallElementManager );
			bool rimSetToGround = ( bool ) setToGround.GetValue( CurrentID );
			// Example: with the flag true and a ground elevation of 102.3, the rim is 102.3
			// whatever the stored rim value is.
			double rimElevation = 0.0;
			if ( rimSetToGround )
				{
				rimElevation = ( double ) NodeDataLoader.GetValue( "Physical_GroundElevation", CurrentID );
				}
			else
				{
				rimElevation = ( double ) m_OutfallDataLoader.GetValue( "Physical_RimElevation", CurrentID );
				}
			LandXmlDomElement.SetValue( "elevRim", rimElevation );
			}

		#endregion
		}

	#endregion
	}
