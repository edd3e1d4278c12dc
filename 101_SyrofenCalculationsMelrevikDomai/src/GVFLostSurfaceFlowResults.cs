/*
 * Returns lost surface flow results for a boundary element from the gravity output at the
 * requested time step, or Double.NaN when the output is closed or the boundary is unknown.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;


namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFLostSurfaceFlowResults : StormSewerResultRecordDataBrokerBase
	{
		public GVFLostSurfaceFlowResults(MelrevikResultDataConnection resultDataConnection) :
			base(resultDataConnection, "GVFLostSurfaceFlowResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase reader = outputWrapper.GetOutputReaderFor(scenarioID);
			bool readerHasResults = reader.IsOpen();

			bool hasNodeResults = readerHasResults && reader.IsBoundaryValid(elementID);
			if (hasNodeResults)
			{
				switch (fieldTypeName)
				{
					// The total is summed from the fixed and rational parts at the same time step,
					// so 1.5 and 2.0 give 3.5. A NaN in either part makes the total NaN.
					case "GVFLostSurfaceFlowResults_LostSurfaceTotalFlow":
						double fixedFlow = reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, "GVFLostSurfaceFlowResults_LostSurfaceFixedFlow");
						double rationalFlow = reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, "GVFLostSurfaceFlowResults_LostSurfaceRationalFlow");
						return fixedFlow + rationalFlow;
						
				}
				// Any other field name is read directly under its own name.
				return reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, fieldTypeName);
			}
			return Double.NaN;
		}
	}
}
