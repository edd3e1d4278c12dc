using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	public class LandXmlCatchmentExporter : LandXmlDomainElementExporter
	{
		#region constructor
		public LandXmlCatchmentExporter( IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
			bool hasResults, NodeDataLoader nodeDataLoader, CatchmentDataLoader catchmentDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.CatchmentElementManager, dataSet, listUserNotification, hasResults, manager, calcEngine )
		{
			m_NodeDataLoader = nodeDataLoader;
			m_CatchmentDataLoader = catchmentDataLoader;
		}

		#endregion

		#region Field variable
		NodeDataLoader m_NodeDataLoader;
		CatchmentDataLoader m_CatchmentDataLoader;
		#endregion Field variable

		private IField _SubareasField;

		#region LandXmlElementExporter override methods
		protected override void InitializeFieldsAndReaders()
		{
			base.InitializeFieldsAndReaders();
		}

		protected override void SetXmlDomainElement()
		{
			LandXmlDomElement = (DomainElementLandXmlElement)NetworkManager.LandXmlDataSet.GetElement( "Watershed" );
		}

		protected override void LoadData()
		{
			// The scaled geometric area replaces the entered area when the catchment is set to use
			// it.
			double area = 0.0;
			bool useScaledArea = (bool)m_CatchmentDataLoader.GetValue( "Hydrologic_UseScaledArea", CurrentID );
			if ( useScaledArea )
				area = (double)m_CatchmentDataLoader.GetValue( "HMIGeometryScaledArea", CurrentID );
			else
				area = (double)m_CatchmentDataLoader.GetValue( "Hydrologic_Area", CurrentID );

			// area
			LandXmlDomElement.SetValue( "area", area );

			// Points and subareas are keyed by the stored name, whose apostrophes are doubled.
			string labelInXml = LandXmlDomElement.InputLabel( GetLabel() );

			// geometry
			Array aryArray = (Array)m_CatchmentDataLoader.GetValue( "HMIGeometry", CurrentID );

			// first element
			GeometryPoint[] geoPts = (GeometryPoint[])aryArray.GetValue( 0 );
			// Stops one short of the end, skipping the last point, which repeats the first in a
			// closed outline; a ring of 5 points writes 4 coordinates.
			for ( int ii = 0; ii < geoPts.Length - 1; ii++ )
			{
				GeometryPoint gemPT = (GeometryPoint)geoPts.GetValue( ii );

				// convert point to working unit
				double xVal = m_CatchmentDataLoader.ConvertPointValToWorkingUnit( gemPT.X );
				double yVal = m_CatchmentDataLoader.ConvertPointValToWorkingUnit( gemPT.Y );

				WatershedLandXmlElement.AddCoordinate( labelInXml, xVal, yVal, 0.0 );
			}

			LoadMXData( labelInXml );
		}

		#endregion
		private void LoadMXData( string catchmentLabel )
		{
			// time of concentration
			LandXmlDomElement.SetValue( "timeofconcentration", (double)m_CatchmentDataLoader.GetValue( "StandardCatchmentResults_CompositeTc", CurrentID ) );

			// out flow node
			int? nID = (int?)m_CatchmentDataLoader.GetValue( "Hydrologic_OutflowNode", CurrentID );

			// The outflow node is written only when set and still present in the data set.
			if ( nID.HasValue && DomainDataSet.Exists( nID.Value ) )
			{
				LandXmlDomElement.SetValue( "outflownode", GetDomainElementLabel( nID.Value ) );
			}

			// is using single C or subareas to calc C
			AreaDefinitionTypeEnum areaDefintionType 
				= (AreaDefinitionTypeEnum)m_CatchmentDataLoader.GetValue( "AreaDefinitionType", CurrentID );
			if ( areaDefintionType == AreaDefinitionTypeEnum.Advanced )
			{
				// as multiple areas
				LoadAsMultipleAreas( catchmentLabel );
			}
			else
			{
				// export as single C
				LoadAsSingleArea();
			}
		}

		private void LoadAsSingleArea()
		{
			// Stays NaN for runoff methods not listed below, and NaN is then written as rationalc.
			double C = double.NaN;
			RunoffMethodTypeEnum method
				= (RunoffMethodTypeEnum)m_CatchmentDataLoader.GetValue( "RunoffMethodType", CurrentID );

			switch ( method )
			{
				case RunoffMethodTypeEnum.RationalMethodType:
				case RunoffMethodTypeEnum.ModifiedRationalMethodType:
					C = (double)m_CatchmentDataLoader.GetValue( "RationalMethodType_RationalCCoefficient", CurrentID );
					break;
				case RunoffMethodTypeEnum.UnitHydrographTypeType:
					// the volumetric runoff coefficient is exported as the rational C,
					// LandXML specification has no other place for it
					C = (double)m_CatchmentDataLoader.GetValue( "Hydrologic_Cv", CurrentID );
					break;
			}

			LandXmlDomElement.SetValue( "rationalc", C );
		}

		/// <summary>
		///  land xml specfication only defines Subarea under WaterShed
		///  actual calcs currently can't use subarea data, only a single c is used for
		///  area calcs
		///  in order to be round trip successful, first only export as Subarea and do not save C
		///  so when using the data as user needs, user will need manually ajust C
		/// </summary>
		private void LoadAsMultipleAreas( string label )
		{
			ICollectionFieldListManager listMgr
				= (ICollectionFieldListManager)SubareasField.GetValue( CurrentID );
			// An empty subarea list writes neither subareas nor a single C.
			int count = listMgr.Count;
			if ( count > 0 )
			{
				IUnitizedField fieldArea = (IUnitizedField) listMgr.Field( "SubareaCollection_Area" );
				// Subarea areas follow the catchment loader's area unit so they match the exported
				// catchment area.
				fieldArea.WorkingUnitIndex = m_CatchmentDataLoader.AreadUnit;

				IField fieldCIndex = listMgr.Field( "SubareaCollection_RunoffCoefficient" );

				for ( int ii = 0; ii < count; ii++ )
				{
					double C = (double)fieldCIndex.GetValue( ii );
					double area = (double)fieldArea.GetValue( ii );
					WatershedLandXmlElement.AddSubarea( label, area, C );
				}
			}
		}

		private string GetDomainElementLabel( int domID )
		{
			IDomainDataSetSearch search = (IDomainDataSetSearch)DomainDataSet;
			return search.GetLabelForDomainElementID( domID );
		}

		private WatershedLandXmlElement WatershedLandXmlElement
		{
			get{ return (WatershedLandXmlElement)LandXmlDomElement; }
		}

		/// <summary>
		/// Created on first use and then reused for every catchment.
		/// </summary>
		private IField SubareasField
		{
			get
			{
				if ( null == _SubareasField )
				{
					_SubareasField = DomainDataSet.FieldManager.DomainElementField( "SubareaCollection", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager );
				}
				return _SubareasField;
			}
		}

	}
}
