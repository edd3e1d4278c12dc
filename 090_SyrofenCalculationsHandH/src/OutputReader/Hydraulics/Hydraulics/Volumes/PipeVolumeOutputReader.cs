/*
 * Reads the elevation and cumulative volume table that the PondPack numerical engine stored for
 * one element. HasResults asks the engine's result data connection whether the element id has
 * results and ignores the scenario id. ReadElevVolumeResults calls it, copies the table's
 * elevation and volume-sum columns into two parallel double arrays, and returns them as a two-item
 * object array, or null when there are no results. Close(scenarioId) runs in a finally block, so
 * it runs both after a read and when no results exist.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HandH.OutputReader.Hydraulics.Hydraulics.Volumes
{
	public class PipeVolumeOutputReader : PpkStormSewerOutputReaderBase, IPipeVolumeOutputReader
	{
		public PipeVolumeOutputReader(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
		}

		public override bool HasResults(int id, int scenarioId)
		{
			INumericalEngine numericalEngine = this.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			return numericalEngine.ResultDataConnection.HasResults(id);
		}

		/// <summary>
		/// Example: a three-row table gives result[0] as three elevations in feet and result[1] as
		/// three volume sums, and index i of both arrays comes from the same row.
		/// </summary>
		public object[] ReadElevVolumeResults(int id, int scenarioId)
		{
			IResultNonTimeVariantField iresultNonTimeVariantField = this.DomainDataSet.FieldManager.ResultField("VolumeResultsTable", "PondPackNumericalEngine", "VolumeResults") as IResultNonTimeVariantField;
			object[] result;
			try
			{
				if (this.HasResults(id, scenarioId))
				{
					ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)iresultNonTimeVariantField.GetValue(id, id);
					double[] array = new double[collectionFieldListManager.Count];
					double[] array2 = new double[collectionFieldListManager.Count];
					IUnitizedField unitizedField = collectionFieldListManager.Field("VolumeResultsTable_Elevation") as IUnitizedField;
					IUnitizedField unitizedField2 = collectionFieldListManager.Field("VolumeResultsTable_VolumeSum") as IUnitizedField;
					// Working units are set before the loop, so every GetDoubleValue call below
					// reads in these units.
					unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					unitizedField2.WorkingUnitIndex = UnitConversionManager.UnitIndex.LockedUnitArea;
					for (int i = 0; i < collectionFieldListManager.Count; i++)
					{
						array[i] = unitizedField.GetDoubleValue(i);
						array2[i] = unitizedField2.GetDoubleValue(i);
					}
					result = new object[]
					{
						array,
						array2
					};
				}
				else
				{
					result = null;
				}
			}
			finally
			{
				this.Close(scenarioId);
			}
			return result;
		}
	}
}
