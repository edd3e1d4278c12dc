using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;

namespace Syrofen.InRoads.Export
{
	public class SyrofenInRoadsCatchmentExporter : InRoadsDomainElementExporter
	{
		//##ModelId=3EB07E1D01A0
		public SyrofenInRoadsCatchmentExporter
			( 
				InRoadsExporterProject	proj, 
				InRoadsElementProcessor processor, 
				IDomainDataSet 					dataSet, 
				bool 										syncMode 
			)
			:
			base( proj, processor, dataSet, syncMode ) 
		{}
		
		/// <summary>
		/// Create an InRoads subbasin given a Id.
		/// </summary>
		/// <param name="label">Label.</param>
		/// <returns>InRoads element.</returns>
		//##ModelId=3EB07E1E0021
		protected override InRoadsElement CreateElement( string label )
		{
			InRoadsArea Subbasin = new InRoadsArea(); 
			Subbasin.Name = label;						
			ProjectData.AreaMap.Add( Subbasin.Name, Subbasin );
			return Subbasin;
		}

		/// <summary>
		/// Gets the dominant hydraulic element type corresponding to this exporter.
		/// </summary>
		/// <returns>Catchment hydraulic element type.</returns>
		//##ModelId=3EB07E1C039C
		protected override DomainElementType GetDomainElementType()
		{
			return DomainElementType.CatchmentElementManager;
		}
		/// <summary>
		/// Sets a Inroads element's data by pulling it
		/// from the Runoff.
		/// </summary>
		//##ModelId=3EB07E1C0280
		protected override void SetData()
		{
			base.SetData();

			InRoadsArea elem = CurrentInRoadsElement as InRoadsArea;

			// Only the first point array of the geometry becomes the outline; any further arrays
			// are not sent.
			GeometryPoint[][] ahmiGeom = Processor.GetValue( "HMIGeometry", CurrentId ) as GeometryPoint[][];
			elem.Points = ahmiGeom[ 0 ];

			SetAreaAndOutflowNode( elem );
			SetRunoff( elem );
			// Peak flow is read only when results exist; otherwise the element's PeakFlow is left
			// as created.
			if ( HasResults )
			{
				// This key must match the name registered in InitializeResultsFields, which ties
				// it to the maximum flow statistic in the project's discharge unit.
				IField peakFlowField = ResultsFields[ "PeakFlow" ];
				elem.PeakFlow = ( double )peakFlowField.GetValue( CurrentId );
			}

			SetUDXData( elem.DomainElementType() );
		}
		
		/// <summary>
		///	Gets the name of the catchment table.
		/// </summary>
		/// <value>Name of the catchment table.</value>
		//##ModelId=3EB07E1C0139
		protected override string GetElementTable() { return "Areas"; }
		
		/// <summary>
		///	Initialize the result field for the catchment results.
		/// </summary>
		//##ModelId=42FDF1D6073B
		protected override void InitializeResultsFields()
		{
			IDomainElementManager areaMan = ProjectData.DomainDataSet.DomainElementManager( (int)DomainElementType.CatchmentElementManager );

			// The "PeakFlow" name given here is the key SetData reads back, so both must change
			// together.
			AddResultField( 
				areaMan,
				"PeakFlow",
				"FlowStatisticsResults_MaxFlow",
				"FlowStatisticsResults", 
				ProjectData.Units.DischargeUnit 
			);
		}

		/// <summary>
		/// Store Catchment information.
		/// Only used for UDX data.
		/// </summary>
		/// <param name="db">DAO database being exported to.</param>	
		//##ModelId=3EB07E1C027E
		protected override void ExportDesignData( DaoDatabase db )
		{
			// There is nothing to export here other than the UDX data, which
			// is handled by the base.
		}
		private void SetGeometryData(InRoadsArea area)
		{
			GeometryPoint[][] ahmiGeom = Processor.GetValue( "HMIGeometry", CurrentId ) as GeometryPoint[][];
			area.Points = ahmiGeom[ 0 ];
		}


		private void SetAreaAndOutflowNode(InRoadsArea area)
		{
			// The element's own flag chooses between the scaled geometry size and the entered
			// hydrologic area.
			bool useScaled = ( bool )Processor.GetValue( "Hydrologic_UseScaledArea", CurrentId );
			if ( useScaled )
			{
				area.Area = ( double )Processor.GetValue( "HMIGeometryScaledArea", CurrentId );
			}
			else
			{
				area.Area = ( double )Processor.GetValue( "Hydrologic_Area", CurrentId );
			}

			// If there is no outflow node, then don't set it.
			object outflowNodeObject = Processor.GetValue( "Hydrologic_OutflowNode", CurrentId );
			if ( outflowNodeObject != null )
			{
				// The outlet id and its label are set together, so the exported area carries both.
				int outflowNodeId = ( int )outflowNodeObject;
				area.AttachedToID = outflowNodeId;
				area.AttachedTo = Processor.GetLabel( outflowNodeId );
			}
		}

		private void SetRunoff(
			InRoadsArea area
		)
		{
			Syrofen.StormSewer.RunoffMethodTypeEnum methodType = 
				( Syrofen.StormSewer.RunoffMethodTypeEnum )Processor.GetValue( 
				"RunoffMethodType", 
				CurrentId 
			);

			// Only the SCS unit hydrograph and rational methods are mapped; any other method
			// leaves Method, the time of concentration and the method's inputs unset.
			switch ( methodType )
			{
				case Syrofen.StormSewer.RunoffMethodTypeEnum.UnitHydrographTypeType:
					area.Method = "SCS Unit HydGrph";
					SetUnitHydrographData( area );
					break;

				case Syrofen.StormSewer.RunoffMethodTypeEnum.RationalMethodType:
					area.Method = "Mod. Rational";	
					SetModifiedRationalData( area );
					break;
			} // switch

		} // SetRunoff

		private void SetUnitHydrographData(InRoadsArea area)
		{
			area.CurveNumber = ( double )Processor.GetValue( "ScsCnType_CN", CurrentId );
			area.TimeOfConcentration = ( double )Processor.GetValue( "Hydrologic_TimeOfConcentration", CurrentId );
			// Rainfall is always sent as zero for this method, whatever the model holds.
			area.Rainfall = 0.0;
		} // SetUnitHydrographData

		private void SetModifiedRationalData(InRoadsArea area)
		{
			area.RunoffCoef = ( double )Processor.GetValue( "RationalMethodType_RationalCCoefficient", CurrentId );
			area.TimeOfConcentration = ( double )Processor.GetValue( "Hydrologic_TimeOfConcentration", CurrentId );
		} // SetModifiedRationalData
	}
}
