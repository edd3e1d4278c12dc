/*
 * Exports transitions as LandXML connection structures. Ground elevation is always read. The
 * set-top-to-ground flag, the top elevation and the invert are read only when the data set type
 * has transition elements. The rim is the ground elevation if the flag is set and the top
 * elevation otherwise, and the invert, when read, becomes the sump.
 */
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	#region TransitionExporter

	public class LandXmlTransitionExporter : LandXmlNodeExporter
		{
		#region Fields

		private TransitionDataLoader m_transDataLoader;

		#endregion

		#region ContructorsAndInitializers

		public LandXmlTransitionExporter( IDomainDataSet dataSet,
			List< IUserNotification > listUserNotification, bool hasResults, NodeDataLoader nodeDataLoader, TransitionDataLoader transDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.Transition, dataSet, listUserNotification, hasResults, nodeDataLoader, manager, calcEngine )
			{
			m_transDataLoader = transDataLoader;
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
			bool setTopToGround = false;
			double topElevation = 0.0;
			// Without the transition type, the flag stays false and the top stays 0.0, so the rim
			// is written as 0.0 and no sump is written.
			if ( DomainDataSet.DomainDataSetType().DomainElementTypeExists( ( int ) DomainElementType.Transition ) )
				{
				setTopToGround = ( bool ) m_transDataLoader.GetValue( "Physical_SetTopToGroundElevation", CurrentID );
				topElevation = ( double ) m_transDataLoader.GetValue( "Physical_TopElevation", CurrentID );
				}
			double groundElevation = ( double ) m_transDataLoader.GetValue( "Physical_GroundElevation", CurrentID );
			if ( DomainDataSet.DomainDataSetType().DomainElementTypeExists( ( int ) DomainElementType.Transition ) )
				{
				double invertElevation = ( double ) NodeDataLoader.GetValue( "Physical_InvertElevation", CurrentID );
				LandXmlDomElement.SetValue( "elevSump", invertElevation );
			}

			double rimElevation = 0.0;
			// Example: with the flag false, a top of 98.0 and a ground of 99.5 give a rim of 98.0;
			// with the flag true the rim is 99.5.
			if ( setTopToGround )
				rimElevation = groundElevation;
			else
				rimElevation = topElevation;

			LandXmlDomElement.SetValue( "elevRim", rimElevation );
			// The structure type is written last, after the elevations, unlike in the other node
			// exporters.
			LandXmlDomElement.SetValue( "StructType", StructLandXmlElement.StructType.Connection );
			}

		#endregion
		}

	#endregion
	}
