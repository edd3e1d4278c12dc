/*
 * Serves volume result fields for one element in one scenario by reading the volume section of the
 * solver's results file. GetValue gets an opened reader for the scenario from the base class and
 * checks that the header lists the element under the volume section. It then dispatches on the
 * field name to one of three helpers, each of which returns a collection manager. Each helper
 * looks up its field type under the "VolumeResults" record type, asks the base for an empty
 * manager together with the DataTable behind it, and copies the file's rows into that table inside
 * a BeginLoadData/EndLoadData bracket.
 */
using System;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydraulics.Volumes
{
  /// <summary>
  /// Bound to the "VolumeResults" record type; each helper repeats that name in its own field-type
  /// lookup, so the two must stay in step.
  /// </summary>
  public class VolumeResultsRecordDataBroker :
               HHResultRecordDataBrokerBase
  {
    #region Constructors

    /// <summary>
    /// The record type name given to the base is the one the helpers query again when they resolve
    /// their field types.
    /// </summary>
    public VolumeResultsRecordDataBroker(IResultDataConnection resultDataConnection)
                                       : base(resultDataConnection, "VolumeResults")
    {
    }

    #endregion

    #region IResultRecordDataBroker implementation

    /// <summary>
    /// Returns NaN or an ICollectionFieldListManager, so callers must check the runtime type of the
    /// result before using it.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The reader comes from the base class per scenario and is tested for null below before any
      // use.
      IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);

      // NaN is what comes back when there is no reader, when the element is not in the volume
      // section, or when the field name matches none of the three cases.
      object resultValue = Double.NaN;
      // The && short-circuits, so the header is only read once the reader is known to be non-null;
      // the element lookup is scoped to the Volumes section.
      if ((resultFileReader != null) && (resultFileReader.HeaderSection.ContainsElement(OutputSectionType.Volumes, elementID)))
      {
        // Ok...we've got our file reader
        IVolumeFileSectionReader volFileSection = resultFileReader.GetSectionOfType(OutputSectionType.Volumes) as IVolumeFileSectionReader;

        // Each case hands the section reader to a helper that builds a table-backed collection; an
        // unknown name falls through and leaves NaN.
        switch (fieldTypeName)
        {
          case VolumeResultsFieldNames.VolumeResultsTable:
            resultValue = VolumeTableCollection(elementID, fieldTypeName, volFileSection);
            break;

          case VolumeResultsFieldNames.PipeVolumeResultsTable:
            resultValue = PipeVolumeTableCollection(elementID, fieldTypeName, volFileSection);
            break;

          case VolumeResultsFieldNames.VolumeVoidAdjustments:
            // The void-adjustment field is built from the file's adjusted volume table, not from
            // the plain volume table.
            resultValue = GetVolumeAdjustments(elementID, fieldTypeName, volFileSection);
            break;
        }
      }

      return resultValue;
    }

    #endregion IResultRecordDataBroker implementation


    #region Helper methods

    /// <summary>
    /// Builds the stage/volume table for one element; the manager is returned even when the file
    /// has no table, in which case its table stays empty.
    /// </summary>
    private ICollectionFieldListManager VolumeTableCollection(int elementID, string fieldTypeName, IVolumeFileSectionReader fileSection)
    {
      // The `as` cast gives null if the schema's field type is not an IResultFieldType, and that
      // null is passed on to the manager factory.
      IResultFieldType volumeResultsTableFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("VolumeResults").FieldType(VolumeResultsFieldNames.VolumeResultsTable) as IResultFieldType;
      DataTable volumeResultsTable;
      // The out table is the one behind the returned manager, so filling it below is what gives
      // the manager its rows; NullFilterID applies no filter.
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(volumeResultsTableFieldType, CollectionFieldListManagerBase.NullFilterID, out volumeResultsTable);

      // A null read means there is no table for this element, and the empty manager is returned as
      // is.
      IVolumeResultsTable volumeResultsTableFromFile = fileSection.ReadVolumeResultsTable(elementID);
      if (volumeResultsTableFromFile != null)
      {
        // Columns are resolved by name once, so the loop only indexes by DataColumn.
        DataColumn ElevationColumn = volumeResultsTable.Columns[VolumeResultsFieldNames.VolumeResultsTable_Elevation];
        DataColumn PlanimeterColumn = volumeResultsTable.Columns[VolumeResultsFieldNames.VolumeResultsTable_Planimeter];
        DataColumn AreaColumn = volumeResultsTable.Columns[VolumeResultsFieldNames.VolumeResultsTable_Area];
        DataColumn IncrementalAreaColumn = volumeResultsTable.Columns[VolumeResultsFieldNames.VolumeResultsTable_IncrementalArea];
        DataColumn VolumeColumn = volumeResultsTable.Columns[VolumeResultsFieldNames.VolumeResultsTable_Volume];
        DataColumn VolumeSumColumn = volumeResultsTable.Columns[VolumeResultsFieldNames.VolumeResultsTable_VolumeSum];

        try
        {
          // Loading between BeginLoadData and EndLoadData suspends notifications, index upkeep and
          // constraint checks; the finally block restores them even if a row assignment throws.
          volumeResultsTable.BeginLoadData();

          // One DataTable row per file row, in file order.
          for (int rowIndex = 0; rowIndex < volumeResultsTableFromFile.Count; rowIndex++)
          {
            IVolumeResultsTableRow rowToAdd = volumeResultsTableFromFile[rowIndex];
            DataRow newRow = volumeResultsTable.NewRow();
            newRow[ElevationColumn] = rowToAdd.Elevation;
            newRow[PlanimeterColumn] = rowToAdd.Planimeter;
            newRow[AreaColumn] = rowToAdd.Area;
            newRow[IncrementalAreaColumn] = rowToAdd.IncrementalArea;
            newRow[VolumeColumn] = rowToAdd.Volume;
            newRow[VolumeSumColumn] = rowToAdd.VolumeSum;

            volumeResultsTable.Rows.Add(newRow);
          }
        }
        finally
        {
          volumeResultsTable.EndLoadData();
        }
      }

      return managerToReturn;
    }

    private ICollectionFieldListManager PipeVolumeTableCollection(int elementID, string fieldTypeName, IVolumeFileSectionReader fileSection)
    {
      IResultFieldType pipeVolumeResultsTableFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("VolumeResults").FieldType(VolumeResultsFieldNames.PipeVolumeResultsTable) as IResultFieldType;
      DataTable pipeVolumeResultsTable;
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(pipeVolumeResultsTableFieldType, CollectionFieldListManagerBase.NullFilterID, out pipeVolumeResultsTable);

      IPipeVolumeResultsTable pipeVolumeResultsTableFromFile = fileSection.ReadPipeVolumeResultsTable(elementID);
      if (pipeVolumeResultsTableFromFile != null)
      {
        DataColumn ElevationColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_Elevation];
        DataColumn PerpendicularDownstreamDepthColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_PerpendicularDownstreamDepth];
        DataColumn PerpendicularDownstreamAreaColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_PerpendicularDownstreamArea];
        DataColumn WettedLengthColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_WettedLength];
        DataColumn FilledLengthColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_FilledLength];
        DataColumn PerpendicularUpstreamDepthColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_PerpendicularUpstreamDepth];
        DataColumn PerpendicularUpstreamAreaColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_PerpendicularUpstreamArea];
        DataColumn TotalVolumeColumn = pipeVolumeResultsTable.Columns[VolumeResultsFieldNames.PipeVolumeResultsTable_TotalVolume];

        // BeginLoadData sits outside the try here, so EndLoadData in the finally runs only once
        // loading has actually begun.
        pipeVolumeResultsTable.BeginLoadData();
        try
        {
          for (int rowIndex = 0; rowIndex < pipeVolumeResultsTableFromFile.Count; rowIndex++)
          {
            DataRow newRow = pipeVolumeResultsTable.NewRow();
            IPipeVolumeResultsTableRow rowToAdd = pipeVolumeResultsTableFromFile[rowIndex];

            // Eight values per row, copied field for field by matching name from the file row.
            newRow[ElevationColumn] = rowToAdd.Elevation;
            newRow[PerpendicularDownstreamDepthColumn] = rowToAdd.PerpendicularDownstreamDepth;
            newRow[PerpendicularDownstreamAreaColumn] = rowToAdd.PerpendicularDownstreamArea;
            newRow[WettedLengthColumn] = rowToAdd.WettedLength;
            newRow[FilledLengthColumn] = rowToAdd.FilledLength;
            newRow[PerpendicularUpstreamDepthColumn] = rowToAdd.PerpendicularUpstreamDepth;
            newRow[PerpendicularUpstreamAreaColumn] = rowToAdd.PerpendicularUpstreamArea;
            newRow[TotalVolumeColumn] = rowToAdd.TotalVolume;

            pipeVolumeResultsTable.Rows.Add(newRow);
          }
        }
        finally
        {
          pipeVolumeResultsTable.EndLoadData();
        }
      }

      return managerToReturn;
    }

    /// <summary>
    /// Builds the void-adjustment table: per elevation, the total volume and the volume after
    /// adjustment.
    /// </summary>
    private ICollectionFieldListManager GetVolumeAdjustments(int elementID, string fieldTypeName, IVolumeFileSectionReader fileSection)
    {
      IResultFieldType adjustedVolumeResultsTableFieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("VolumeResults").FieldType(VolumeResultsFieldNames.VolumeVoidAdjustments) as IResultFieldType;
      DataTable adjustedResultsTable;
      ICollectionFieldListManager managerToReturn = NewEmptyCollectionFieldListManager(adjustedVolumeResultsTableFieldType, CollectionFieldListManagerBase.NullFilterID, out adjustedResultsTable);

      // The adjusted table uses the same row type as the plain volume table; only three of its
      // fields are copied.
      IVolumeResultsTable volumeAndVoidsTable = fileSection.ReadAdjustedVolumeResultsTable(elementID);
      if (volumeAndVoidsTable != null)
      {
        DataColumn ElevationColumn = adjustedResultsTable.Columns[VolumeResultsFieldNames.VolumeVoidAdjustments_Elevation];
        DataColumn totalVolumeColumn = adjustedResultsTable.Columns[VolumeResultsFieldNames.VolumeVoidAdjustments_TotalVolume];
        DataColumn adjustedVolumeColumn = adjustedResultsTable.Columns[VolumeResultsFieldNames.VolumeVoidAdjustments_AdjustedVolume];

        adjustedResultsTable.BeginLoadData();
        try
        {
          for (int rowIndex = 0; rowIndex < volumeAndVoidsTable.Count; rowIndex++)
          {
            DataRow newRow = adjustedResultsTable.NewRow();
            // Volume goes to the total volume column and VolumeSum to the adjusted volume column:
            // a file row with Elevation 100, Volume 50 and VolumeSum 40 becomes 100, 50, 40 in the
            // elevation, total and adjusted columns.
            newRow[ElevationColumn] = volumeAndVoidsTable[rowIndex].Elevation;
            newRow[totalVolumeColumn] = volumeAndVoidsTable[rowIndex].Volume;
            newRow[adjustedVolumeColumn] = volumeAndVoidsTable[rowIndex].VolumeSum;

            adjustedResultsTable.Rows.Add(newRow);
          }
        }
        finally
        {
          adjustedResultsTable.EndLoadData();
        }
      }

      return managerToReturn;
    }
    #endregion
  }
}
