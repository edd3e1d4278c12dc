/*
 * Reads the hydraulic grade at a SWMM-mapped node from the scenario's output reader, either for
 * one time step or as a whole series. Both public methods apply the same gate: the reader must be
 * open and the element must be mapped as a node. Only then is the domain element ID turned into
 * the reader's node index. The grade is the head value reported for that node, widened from float
 * to double. An element that fails the gate yields NaN, or the base class's NaN series for the
 * scenario.
 */
using System;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using System.Globalization;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class SWMMBasicHydraulicGradeResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
	{
		#region Public methods

		/// <summary>
		/// The result is a boxed double. A mapped node asked for any field other than the hydraulic
		/// grade falls through to NaN, just as a closed reader or an unmapped element does.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);

			if (outputReader.IsOpen() &&
				SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
			{
				// The reader's node records are addressed by node index, so the domain element ID
				// is translated through the connection before any value is read.
				var index = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                
                float flooding, head, invertElevation, latFlow, lossToSystem, storage;
                float[] qualityOut;
                
                // All node variables for the step are read in one call and only head is kept. Out
                // arguments are filled by position, so passing lossToSystem before latFlow follows
                // GetValues' parameter order, not the variable names.
                outputReader.DynamicResults.NodeResult.GetValues(index, timeStep, out flooding, out head, out invertElevation, out lossToSystem, out latFlow, out storage, out qualityOut);

                if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade")
                {
                    return Convert.ToDouble(head, CultureInfo.InvariantCulture);
                }
			}

			return double.NaN;
		}

		/// <summary>
		/// Unlike GetValue, a mapped node asked for any field other than the hydraulic grade throws
		/// IndexOutOfRangeException instead of giving NaN.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);

			if (outputReader.IsOpen() &&
				SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
			{
				var index = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
				var floatData = ((float[])null);
                var doubleData = ((double[]) null);


				if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade")
				{
					floatData = outputReader.DynamicResults.NodeResult.GetHeadOverTime(index);
				}
				else
				{
					throw new IndexOutOfRangeException();
				}
                
                // The float head series is converted to doubles, and that array is what callers
                // receive as the Array.
                if (doubleData == null)
                    doubleData = ArrayLibrary.ToDoubleArray(floatData);
                
                return doubleData;

			}

            // A closed reader, or an element that is not a mapped node, gets the base class's NaN
            // series for the scenario.
            return NaNDoubleArray(scenarioID);
		}
		#endregion
		#region Constructors

		public SWMMBasicHydraulicGradeResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
			: base(resultDataConnection, "BasicHydraulicGradeResults")
		{}

	    #endregion

        /// <summary>
        /// RENDATIA equals node bottom elevation plus depth, for example a bottom of 100.0 and a depth
        /// of 2.5 give 102.5.
        /// </summary>
        private double GetRENDATIAFromDepth(int elementID, int scenarioID, float depth)
        {
            return GetInvertElevation(elementID, scenarioID) + Convert.ToDouble(depth, CultureInfo.InvariantCulture);
        }

        private double[] GetHGLsFromDepths(int elementID, int scenarioID, float[] depths)
        {
            var invertElevation = GetInvertElevation(elementID, scenarioID);
            var result = new double[depths.Length];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = invertElevation + Convert.ToDouble(depths[i], CultureInfo.InvariantCulture);
            }
            return result;
        }

        private double GetInvertElevation(int elementID, int scenarioID)
        {
            return GarvivikLibrary.GetBottomOfNode(elementID, ResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Meters, scenarioID);
        }

        private double GetPondInvertElevation(int elementID, int scenarioID)
        {
            double bottomOfNode, topOfNode;

            GarvivikLibrary.GetTopAndBottomOfNode(elementID, SWMMResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Meters, scenarioID, out topOfNode, out bottomOfNode);

            return topOfNode;
        }
	}
}
