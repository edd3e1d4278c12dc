/*
 * Reads channel results for one element and scenario from an opened hydraulics results file and
 * returns either a single value or a collection field list manager filled from one of the file's
 * channel tables. GetValue gets the results file reader for the scenario, checks that the header
 * lists the element in the Channels section, and then picks a private builder by field name. Each
 * builder asks the base class for an empty collection field list manager, which also hands back
 * its DataTable through an out parameter. It then reads rows for the element from the channel
 * section reader, copies them into that table between BeginLoadData and EndLoadData, and returns
 * the manager. Unmatched field names, a missing reader or an element absent from the Channels
 * section all return a boxed double.NaN.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydraulics.Channels {
    using System.Collections.Generic;
    using System.Data;

    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;

    public class ChannelCatalogResultsRecordDataBroker : HHResultRecordDataBrokerBase {
        /// <summary>
        /// Passes "ChannelCatalogResults" as the record type name; every builder below looks up its
        /// field type under this same record type name, so the two must stay in step.
        /// </summary>
        public ChannelCatalogResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base( resultDataConnection, "ChannelCatalogResults" ) {
        }

        /// <summary>
        /// The result starts as double.NaN, so every path that matches nothing returns NaN rather
        /// than null. Callers get a boxed double for the lowest elevation and an
        /// ICollectionFieldListManager for each table field.
        /// </summary>
        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep ) {
            IHHResultsFileReader hhResultsFileReader = GetOpenedResultsFileReaderFor( scenarioID );
            object result = double.NaN;
            // The null check comes first so that ContainsElement is only reached when a reader
            // exists for the scenario.
            if ( hhResultsFileReader != null && hhResultsFileReader.HeaderSection.ContainsElement( OutputSectionType.Channels, elementID ) ) {
                IChannelFileSectionReader channelFileSection = hhResultsFileReader.GetSectionOfType( OutputSectionType.Channels ) as IChannelFileSectionReader;
                switch ( fieldTypeName ) {
                    // Only this case returns a scalar, read straight from the channel section;
                    // every other case builds a table.
                    case "ChannelCatalogResults_LowestElevation":
                        result = channelFileSection.ReadLowestElevationFor( elementID );
                        break;
                    case "CrossSectionResultsTable":
                        result = GetChannelCrossSectionTable( elementID, channelFileSection );
                        break;
                    case "CrossSectionSubSectionTable":
                        result = GetCrossSectionSubSectionTable( elementID, channelFileSection );
                        break;
                    case "CrossSectionTable":
                        result = GetCrossSectionTable( elementID, channelFileSection );
                        break;
                    case "GroundElevationTable":
                        result = GetGroundElevationTable( elementID, channelFileSection );
                        break;
                    case "IrregularChannelCrossSectionResultsTable":
                        result = GetIrregularChannelCrossSectionTable( elementID, channelFileSection );
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the summary rating table for a channel from its rating table rows. Only rows with
        /// SegmentNumber 0 or less, or 4 or more, become rows in the output. Rows for segments 1 to
        /// 3 are never written here, but they can still supply a velocity to the row that follows
        /// them.
        /// </summary>
        private ICollectionFieldListManager GetChannelCrossSectionTable( int elementID, IChannelFileSectionReader fileSection ) {
            DataTable channelCatalogResultsCrossSectionResultsTable;
            IResultFieldType crossSectionResultsTableFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType( "ChannelCatalogResults" ).FieldType( "CrossSectionResultsTable" );
            // The DataTable handed back through out belongs to the manager; filling that table is
            // what fills the manager returned at the end.
            ICollectionFieldListManager channelCatalogResultsCrossSectionResultsTableFLM = NewEmptyCollectionFieldListManager( crossSectionResultsTableFieldType, CollectionFieldListManagerBase.NullFilterID, out channelCatalogResultsCrossSectionResultsTable );

            IChannelRatingTable channelRatingTable = fileSection.ReadChannelRatingTableFor( elementID );

            // Column lookups go by exact name, including the spelling "WettedPermiter", and each
            // name has to match a column defined for the field type.
            DataColumn elevationColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_Elevation"];
            DataColumn depthColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_Depth"];
            DataColumn flowColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_Flow"];
            DataColumn velocityColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_Velocity"];
            DataColumn areaColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_Area"];
            DataColumn topWidthColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_TopWidth"];
            DataColumn wettedPerimeterColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_WettedPermiter"];
            DataColumn hydraulicDepthColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_Hd"];
            DataColumn froudeNumberColumn = channelCatalogResultsCrossSectionResultsTable.Columns["CrossSectionResultsTable_FroudeNumber"];

            // Load mode holds back notifications and index upkeep while the rows are added. The
            // finally block makes sure EndLoadData runs even if reading a row throws.
            channelCatalogResultsCrossSectionResultsTable.BeginLoadData();

            try {
                for ( int tablerow = 0 ; tablerow < channelRatingTable.Count ; tablerow++ ) {
                    DataRow newRow = channelCatalogResultsCrossSectionResultsTable.NewRow();

                    IChannelRatingTableRow ratingTableRow = channelRatingTable[tablerow];

                    // Example: rating rows with segments [1, 2, 0] give one output row, built from
                    // index 2; the rows at index 0 and 1 are skipped.
                    if ( ratingTableRow.SegmentNumber <= 0 || ratingTableRow.SegmentNumber >= 4 ) {
                        newRow[elevationColumn] = ratingTableRow.Elevation;
                        newRow[depthColumn] = ratingTableRow.Depth;
                        newRow[flowColumn] = ratingTableRow.Flow;
                        // AverageVelocity is the default velocity, and the block below may
                        // overwrite it.
                        newRow[velocityColumn] = ratingTableRow.AverageVelocity;

                        // A NaN Velocity on a kept row makes the code look back at the rows just
                        // before it. Example: segments [1, 2, 0] with row 2's Velocity NaN means
                        // the previous row is segment 2, so row 1's Velocity replaces
                        // AverageVelocity. If the previous row is segment 0 or 1, the
                        // AverageVelocity stays.
                        if ( tablerow > 0 && double.IsNaN(ratingTableRow.Velocity) ) {
                            IChannelRatingTableRow previousRow = channelRatingTable[tablerow - 1];
                            
                            // When the previous row is not segment 3, only segment 2 supplies a
                            // velocity.
                            if ( previousRow.SegmentNumber != 3) {
                                if (previousRow.SegmentNumber == 2) {
                                    newRow[velocityColumn] = previousRow.Velocity;
                                }

                            } else {

                                // When the previous row is segment 3, the code looks two rows
                                // back. The bounds check stops it reading before index 0 when the
                                // kept row sits at index 1.
                                if ( tablerow - 2 >= 0) {
                                    IChannelRatingTableRow subSectionRow = channelRatingTable[tablerow - 2];

                                    // Example: segments [2, 3, 0] with row 2's Velocity NaN means
                                    // row 0 is segment 2, inside the 1 to 2 range, so row 0's
                                    // Velocity is used. A row 0 of segment 0 would leave
                                    // AverageVelocity in place.
                                    if ( subSectionRow.SegmentNumber < 3 && subSectionRow.SegmentNumber > 0 ) {
                                        newRow[velocityColumn] = subSectionRow.Velocity;
                                    }
                                }
                            }
                        }

                        // Area, top width, wetted perimeter, hydraulic depth and Froude number are
                        // copied as they stand for every kept row, whichever velocity was chosen.
                        newRow[areaColumn] = ratingTableRow.FlowArea;
                        newRow[topWidthColumn] = ratingTableRow.TopWidth;
                        newRow[wettedPerimeterColumn] = ratingTableRow.WettedPerimeter;
                        newRow[hydraulicDepthColumn] = ratingTableRow.HydraulicDepth;
                        newRow[froudeNumberColumn] = ratingTableRow.FroudeNumber;

                        channelCatalogResultsCrossSectionResultsTable.Rows.Add( newRow );
                    }
                }
            } finally {
                channelCatalogResultsCrossSectionResultsTable.EndLoadData();
            }

            return channelCatalogResultsCrossSectionResultsTableFLM;
        }

        /// <summary>
        /// Writes one row per cross-section point, in the order the reader returns them.
        /// </summary>
        private ICollectionFieldListManager GetCrossSectionTable( int elementID, IChannelFileSectionReader fileSection ) {
            DataTable channelCatalogResultsCrossSectionTable;
            IResultFieldType crossSectionTableFieldType = ( IResultFieldType )ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType( "ChannelCatalogResults" ).FieldType( "CrossSectionTable" );
            ICollectionFieldListManager channelCatalogResultsCrossSectionTableFLM = NewEmptyCollectionFieldListManager( crossSectionTableFieldType, CollectionFieldListManagerBase.NullFilterID, out channelCatalogResultsCrossSectionTable );

            IChannelCrossSection crossSection = fileSection.ReadCrossSectionFor( elementID );

            DataColumn distanceColumn = channelCatalogResultsCrossSectionTable.Columns["CrossSectionTable_Distance"];
            // The variable stationColumn refers to the CrossSectionTable_Elevation column and
            // receives each point's Y. Station goes to the Distance column.
            DataColumn stationColumn = channelCatalogResultsCrossSectionTable.Columns["CrossSectionTable_Elevation"];
            channelCatalogResultsCrossSectionTable.BeginLoadData();
            try {
                for ( int tablerow = 0 ; tablerow < crossSection.Count ; tablerow++ ) {
                    DataRow newRow = channelCatalogResultsCrossSectionTable.NewRow();

                    ICrossSectionPoint crossSectionPoint = crossSection[tablerow];

                    newRow[distanceColumn] = crossSectionPoint.Station;
                    newRow[stationColumn] = crossSectionPoint.Y;
                    channelCatalogResultsCrossSectionTable.Rows.Add( newRow );
                }
            } finally {
                channelCatalogResultsCrossSectionTable.EndLoadData();
            }

            return channelCatalogResultsCrossSectionTableFLM;
        }

        /// <summary>
        /// Builds the irregular channel table with one row per rating table row, every segment
        /// included. This differs from GetChannelCrossSectionTable, which filters out segments 1 to
        /// 3.
        /// </summary>
        private ICollectionFieldListManager GetIrregularChannelCrossSectionTable( int elementID, IChannelFileSectionReader fileSection ) {
            DataTable channelCatalogResultsCrossSectionTable;
            IResultFieldType crossSectionTableFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType( "ChannelCatalogResults" ).FieldType( "IrregularChannelCrossSectionResultsTable" );
            ICollectionFieldListManager channelCatalogResultsCrossSectionTableFLM = NewEmptyCollectionFieldListManager( crossSectionTableFieldType, CollectionFieldListManagerBase.NullFilterID, out channelCatalogResultsCrossSectionTable );

            IChannelRatingTable channelRatingTable = fileSection.ReadChannelRatingTableFor( elementID );
            DataColumn segmentNumberColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_SegmentNumber"];
            DataColumn elevationColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_Elevation"];
            // Depth is written to the MaximumDepth column, and below, HydraulicDepth is written to
            // the Head column and Velocity to AverageVelocity.
            DataColumn depthColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_MaximumDepth"];
            DataColumn flowColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_Flow"];
            DataColumn segmentNColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_SegmentN"];
            DataColumn velocityColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_AverageVelocity"];
            DataColumn areaColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_Area"];
            DataColumn topWidthColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_TopWidth"];
            DataColumn wettedPerimeterColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_WettedPerimeter"];
            DataColumn hydraulicDepthColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_Head"];
            DataColumn froudeNumberColumn = channelCatalogResultsCrossSectionTable.Columns["IrregularChannelCrossSectionResultsTable_FroudeNumber"];
            channelCatalogResultsCrossSectionTable.BeginLoadData();
            try {
                for ( int tablerow = 0 ; tablerow < channelRatingTable.Count ; tablerow++ ) {
                    DataRow newRow = channelCatalogResultsCrossSectionTable.NewRow();

                    IChannelRatingTableRow ratingTableRow = channelRatingTable[tablerow];
                    // Every field is copied first, and total-flow rows are then patched below.
                    newRow[segmentNumberColumn] = ratingTableRow.SegmentNumber;
                    newRow[elevationColumn] = ratingTableRow.Elevation;
                    newRow[depthColumn] = ratingTableRow.Depth;
                    newRow[segmentNColumn] = ratingTableRow.SegmentN;
                    newRow[flowColumn] = ratingTableRow.Flow;
                    newRow[velocityColumn] = ratingTableRow.Velocity;
                    newRow[areaColumn] = ratingTableRow.FlowArea;
                    newRow[topWidthColumn] = ratingTableRow.TopWidth;
                    newRow[wettedPerimeterColumn] = ratingTableRow.WettedPerimeter;
                    newRow[hydraulicDepthColumn] = ratingTableRow.HydraulicDepth;
                    newRow[froudeNumberColumn] = ratingTableRow.FroudeNumber;

                    // Total-flow rows keep their flow, area, top width and wetted perimeter. Their
                    // segment number is set to 0 and the per-segment quantities are set to NaN, so
                    // a total-flow row written as segment 3 comes out as segment 0.
                    if ( ratingTableRow.IsTotalFlow ) {
                        newRow[segmentNumberColumn] = 0;
                        newRow[elevationColumn] = double.NaN;
                        newRow[depthColumn] = double.NaN;
                        newRow[segmentNColumn] = double.NaN;
                        newRow[velocityColumn] = double.NaN;
                        newRow[hydraulicDepthColumn] = double.NaN;
                        newRow[froudeNumberColumn] = double.NaN;
                    }

                    // Each row is added, total-flow rows included, so the output has exactly as
                    // many rows as the rating table.
                    channelCatalogResultsCrossSectionTable.Rows.Add( newRow );
                }
            } finally {
                channelCatalogResultsCrossSectionTable.EndLoadData();
            }

            return channelCatalogResultsCrossSectionTableFLM;
        }

        /// <summary>
        /// Lists the channel's subsections, one row each, with ID going to Segment, FromX and ThruX
        /// to XLeft and XRight, N to GroundN, and Descr to Description.
        /// </summary>
        private ICollectionFieldListManager GetCrossSectionSubSectionTable( int elementID, IChannelFileSectionReader fileSection ) {
            DataTable channelCatalogResultsSubSectionTable;
            IResultFieldType crossSectionSubSectionTableFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType( "ChannelCatalogResults" ).FieldType( "CrossSectionSubSectionTable" );
            ICollectionFieldListManager channelCatalogResultsSubSectionTableFLM = NewEmptyCollectionFieldListManager( crossSectionSubSectionTableFieldType, CollectionFieldListManagerBase.NullFilterID, out channelCatalogResultsSubSectionTable );

            IList<IChannelSubsection> channelSubSectionTable = fileSection.ReadSubsectionsFor( elementID );
            // A null subsection list becomes an empty list, so the loop runs zero times and the
            // manager comes back with an empty table instead of failing on Count.
            if ( channelSubSectionTable == null ) {
                channelSubSectionTable = new List<IChannelSubsection>();
            }
            DataColumn segmentColumn = channelCatalogResultsSubSectionTable.Columns["CrossSectionSubSectionTable_Segment"];
            DataColumn xLeftColumn = channelCatalogResultsSubSectionTable.Columns["CrossSectionSubSectionTable_XLeft"];
            DataColumn xRightColumn = channelCatalogResultsSubSectionTable.Columns["CrossSectionSubSectionTable_XRight"];
            DataColumn groundNColumn = channelCatalogResultsSubSectionTable.Columns["CrossSectionSubSectionTable_GroundN"];
            DataColumn descriptionColumn = channelCatalogResultsSubSectionTable.Columns["CrossSectionSubSectionTable_Description"];
            channelCatalogResultsSubSectionTable.BeginLoadData();
            try {
                for ( int tablerow = 0 ; tablerow < channelSubSectionTable.Count ; tablerow++ ) {
                    DataRow newRow = channelCatalogResultsSubSectionTable.NewRow();

                    IChannelSubsection channelSubsectionRow = channelSubSectionTable[tablerow];

                    newRow[segmentColumn] = channelSubsectionRow.ID;
                    newRow[xLeftColumn] = channelSubsectionRow.FromX;
                    newRow[xRightColumn] = channelSubsectionRow.ThruX;
                    newRow[groundNColumn] = channelSubsectionRow.N;
                    newRow[descriptionColumn] = channelSubsectionRow.Descr;

                    channelCatalogResultsSubSectionTable.Rows.Add( newRow );
                }
            } finally {
                channelCatalogResultsSubSectionTable.EndLoadData();
            }

            return channelCatalogResultsSubSectionTableFLM;
        }

        /// <summary>
        /// Copies the element's ground elevation points into the GroundElevationTable field's
        /// table, one row per point.
        /// </summary>
        private ICollectionFieldListManager GetGroundElevationTable( int elementID, IChannelFileSectionReader fileSection ) {
            DataTable channelCatalogResultsGroundElevationTable;
            IResultFieldType groundElevationTableFieldType = ( IResultFieldType )ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType( "ChannelCatalogResults" ).FieldType( "GroundElevationTable" );
            ICollectionFieldListManager channelCatalogResultsGroundElevationTableFLM = NewEmptyCollectionFieldListManager( groundElevationTableFieldType, CollectionFieldListManagerBase.NullFilterID, out channelCatalogResultsGroundElevationTable );

            IGroundElevationTable groundElevationTable = fileSection.ReadGroundElevationTableFor( elementID );

            // A null table is replaced with a new GroundElevationTable built with 0, so the loop
            // below reads Count from a real object.
            if ( groundElevationTable == null ) {
                groundElevationTable = new GroundElevationTable( 0 );
            }

            // The names differ between the variables and the columns: Depth goes to the YElevation
            // column through depthColumn, and Elevation goes to the YConstant column through
            // elevationColumn.
            DataColumn distanceColumn = channelCatalogResultsGroundElevationTable.Columns["GroundElevationTable_XDistance"];
            DataColumn depthColumn = channelCatalogResultsGroundElevationTable.Columns["GroundElevationTable_YElevation"];
            DataColumn elevationColumn = channelCatalogResultsGroundElevationTable.Columns["GroundElevationTable_YConstant"];
            channelCatalogResultsGroundElevationTable.BeginLoadData();
            try {
                for ( int tablerow = 0 ; tablerow < groundElevationTable.Count ; tablerow++ ) {
                    DataRow newRow = channelCatalogResultsGroundElevationTable.NewRow();
                    IGroundElevationPoint groundElevationTableRow = groundElevationTable[tablerow];
                    newRow[distanceColumn] = groundElevationTableRow.Distance;
                    newRow[depthColumn] = groundElevationTableRow.Depth;
                    newRow[elevationColumn] = groundElevationTableRow.Elevation;
                    // Rows keep the order of the point indexes in the source table.
                    channelCatalogResultsGroundElevationTable.Rows.Add( newRow );
                }
            } finally {
                channelCatalogResultsGroundElevationTable.EndLoadData();
            }

            return channelCatalogResultsGroundElevationTableFLM;
        }
    }
}
