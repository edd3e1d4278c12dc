/*
 * Reads the elevation and cumulative volume table of a storage chamber, with the same steps as the
 * pipe volume reader but behind IStorageChamberOutputReader. HasResults checks only the element id
 * against the PondPack engine's result connection. ReadElevVolumeResults returns a two-item object
 * array of elevations in feet and matching volume sums, or null when the element has no results.
 * In both cases Close(scenarioId) runs from the finally block.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HandH.OutputReader.Hydraulics.Hydraulics.Volumes
{
	public class StorageChamberVolumeOutputReader : PpkStormSewerOutputReaderBase, IStorageChamberOutputReader
	{
		public StorageChamberVolumeOutputReader(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
		}

		public override bool HasResults(int id, int scenarioId)
		{
			INumericalEngine numericalEngine = this.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			return numericalEngine.ResultDataConnection.HasResults(id);
		}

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
					unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					unitizedField2.WorkingUnitIndex = UnitConversionManager.UnitIndex.LockedUnitArea;
					// Both columns share one row index, so elevation i and volume i always
					// describe the same table row.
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
