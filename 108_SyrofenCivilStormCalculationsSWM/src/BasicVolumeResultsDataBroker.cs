/*
 * Serves node volume results from a scenario's SWMM output reader, one time step at a time or as a
 * whole series. Both paths need an open reader and a mapped node. Any other field name, or an
 * unmapped element, gives NaN or the base class's NaN array for the scenario.
 */
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class BasicVolumeResultsDataBroker : SWMMResultRecordDataBrokerBase
	{
		#region Construction
		public BasicVolumeResultsDataBroker(SWMMResultDataConnection resultDataConnection)
			: base(resultDataConnection, "BasicVolumeResults") { }
		#endregion

		#region Overrides
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			SWMMResultReader outputFile = SWMMResultDataConnection.OutputReader(scenarioID);
			if (outputFile.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
			{
				int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
				if (fieldTypeName == ResultFieldTypes.BasicVolumeResults_Volume)
				{
					return GetVolumeAtTime(outputFile, nodeIndex, timeStep);
				}
				return double.NaN;
			}
			return double.NaN;
		}

		public double GetVolumeAtTime(SWMMResultReader reader, int nodeIndex, int timeStep)
		{
			float depth, head, volume, lateralInflow, totalInflow;
			float overflow;
			float[] quality;
			// GetValues fills every per-node result for the step, but only the volume is kept; it
			// is widened from float to double on return.
			reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out depth, out head,out volume,
				out lateralInflow, out totalInflow, out overflow, out quality);
			return volume;
		}

		public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			SWMMResultReader outputFile = SWMMResultDataConnection.OutputReader(scenarioID);
			if (outputFile.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
			{
				int nodeId = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
				if (fieldTypeName == ResultFieldTypes.BasicVolumeResults_Volume)
				{
					// The reader returns the volume series as floats, and it is converted to
					// doubles so it matches the other brokers' arrays.
					return FloatArrayToDoubleArray(outputFile.DynamicResults.NodeResult.GetVolumeOverTime(nodeId));
				}
				return NaNDoubleArray(scenarioID);
			}
			return NaNDoubleArray(scenarioID);
		}
		#endregion
	}
}
