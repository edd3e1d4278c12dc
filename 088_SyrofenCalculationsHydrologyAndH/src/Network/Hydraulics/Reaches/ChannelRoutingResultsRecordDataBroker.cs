/*
 * Answers result queries for channel routing reaches by reading the opened solver results file for
 * a scenario. GetValue maps each known field name to a per-element getter on the reaches section
 * of that file. The EVQ table field is instead turned into a collection manager whose DataTable is
 * filled row by row from the same section. A missing reader, an element absent from the file
 * header, or an unknown field name all yield Double.NaN.
 */
using System;
using System.Data;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches
{
	/// <summary>
	/// Result Record Data Broker for Channel Routing Results.
	/// </summary>
	public class ChannelRoutingResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resultDataConnection">A Result Data Connection.</param>
		public ChannelRoutingResultsRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection, "ChannelRoutingResults" )
		{
		}

		#endregion Constructors

		public override Object GetValue( Int32 elementID, Int32 scenarioID, String fieldTypeName,
			Int32 timeStep )
		{
			// NaN is the fallback on every path that finds nothing, so callers get a boxed Double
			// and not null.
			var returnVal = ( Object )Double.NaN;
			IHHResultsFileReader resultsFileReader = base.GetOpenedResultsFileReaderFor( scenarioID );
			// Both checks guard the lookup: a scenario with no opened reader, or an element the
			// header does not list, skips the switch entirely.
			if( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement( elementID ) )
			{
				// The reaches section is read here through the channel routing interface; the
				// Modified Puls and Routing brokers cast this same section type to their own
				// interfaces.
				var channelRoutingSection = resultsFileReader.GetSectionOfType( OutputSectionType.Reaches )
					as IChannelRoutingFileSectionReader;
				switch( fieldTypeName )
				{
					case "ChannelRoutingResults_StartingWSElevation":
						returnVal = channelRoutingSection.GetStartingWSElevation( elementID );
						break;
					case "ChannelRoutingResults_StartingVolume":
						returnVal = channelRoutingSection.GetStartingVolume( elementID );
						break;
					case "ChannelRoutingResults_StartingOutflow":
						returnVal = channelRoutingSection.GetStartingOutflow( elementID );
						break;
					case "ChannelRoutingResults_StartingInfiltration":
						returnVal = channelRoutingSection.GetStartingInfiltration( elementID );
						break;
					case "ChannelRoutingResults_StartingTotalQout":
						returnVal = channelRoutingSection.GetStartingTotalQOut( elementID );
						break;
					case "ChannelRoutingResults_TimeIncrement":
						returnVal = channelRoutingSection.GetTimeIncrement( elementID );
						break;
					case "ChannelRoutingResults_PeakInflow":
						returnVal = channelRoutingSection.GetPeakinflow( elementID );
						break;
					case "ChannelRoutingResults_PeakInflowTime":
						returnVal = channelRoutingSection.GetPeakInflowTime( elementID );
						break;
					case "ChannelRoutingResults_PeakOutflow":
						returnVal = channelRoutingSection.GetPeakOutflow( elementID );
						break;
					case "ChannelRoutingResults_PeakOutflowTime":
						returnVal = channelRoutingSection.GetPeakOutflowTime( elementID );
						break;
					case "ChannelRoutingResults_PeakFlowInfiltration":
						returnVal = channelRoutingSection.GetPeakInfiltration( elementID );
						break;
					case "ChannelRoutingResults_PeakInfiltrationTime":
						returnVal = channelRoutingSection.GetPeakInfiltrationTime( elementID );
						break;
					// This returns only the number of elevation rows; the rows themselves come
					// from the EVQTable case.
					case "EVQTableCount":
						returnVal = channelRoutingSection.GetElevationCount( elementID );
						break;
					// fieldTypeName is always "EVQTable" when it reaches this call.
					case "EVQTable":
						returnVal = EVQTableCollection( elementID, fieldTypeName, channelRoutingSection );
						break;
				}
			}
			return returnVal;
		}

		/// <summary>
		/// Creates an empty collection manager for the EVQTable field type and receives its backing
		/// DataTable through the out parameter. It then adds one row for each EVQ row the file
		/// section returns, copying seven columns, and returns the manager after the table is
		/// filled.
		/// </summary>
		private ICollectionFieldListManager EVQTableCollection( Int32 elementID, String fieldTypeName,
			IChannelRoutingFileSectionReader fileSection )
		{
			DataTable resultsTable;

			// The field type comes from the LevelPoolRoutingResults record type, not
			// ChannelRoutingResults, so the table carries that record's EVQ columns.
			IResultFieldType fieldType = ( IResultFieldType )ResultDataConnection.DomainDataSet.
				DomainDataSetType().ResultRecordType( "LevelPoolRoutingResults" ).FieldType( "EVQTable" );
			ICollectionFieldListManager collectionManager = NewEmptyCollectionFieldListManager( fieldType,
				CollectionFieldListManagerBase.NullFilterID, out resultsTable );

			// Columns are resolved once by name, before the loop. If a name is missing, the
			// indexer yields null, and assigning through a null column below throws.
			var elevationCol = resultsTable.Columns[ "EVQTable_Elevation" ];
			var outflowCol = resultsTable.Columns[ "EVQTable_Outflow" ];
			var storageCol = resultsTable.Columns[ "EVQTable_Storage" ];
			var areaCol = resultsTable.Columns[ "EVQTable_Area" ];
			var infiltrationCol = resultsTable.Columns[ "EVQTable_Infiltration" ];
			var qtotalCol = resultsTable.Columns[ "EVQTable_QTotal" ];
			var st20Col = resultsTable.Columns[ "EVQTable_St20" ];

			// An empty list from the file leaves the table with no rows.
			var eVqTableRows = fileSection.GetEVQTable( elementID );

			// BeginLoadData suspends notifications, index upkeep and constraint checks while rows
			// are added. The finally block calls EndLoadData even if a row throws, which restores
			// them.
			resultsTable.BeginLoadData();
			try
			{
				for( var i = 0; i < eVqTableRows.Count; i++ )
				{
					var row = resultsTable.NewRow();
					IEVQTableRow currTableRow = eVqTableRows[ i ];

					row[ elevationCol ] = currTableRow.Elevation;
					row[ outflowCol ] = currTableRow.Outflow;
					row[ storageCol ] = currTableRow.Storage;
					row[ areaCol ] = currTableRow.Area;
					row[ infiltrationCol ] = currTableRow.Infiltration;
					row[ qtotalCol ] = currTableRow.QTotal;
					row[ st20Col ] = currTableRow.St20;

					resultsTable.Rows.Add( row );
				}
			}
			finally
			{
				resultsTable.EndLoadData();
			}

			return collectionManager;
		}
	}
}
