/*
 * Describes one peak estimate graph entry whose ID, label, tag and estimate type are fixed at
 * construction, while its hydrograph and ID list may be set later.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class PeakFlowEstimatedStorageGraph
	{
		#region Constructor

		public PeakFlowEstimatedStorageGraph(int id, string label, string tag, PeakEstimateType peakEstimateType)
		{
			PeakEstimateType = peakEstimateType;
            ID = id;
            Label = label;
            Tag = tag;
            // Starts as an empty array rather than null so IDs can be read before anything assigns
            // them.
            IDs = new int[0];
		}

		#endregion

		#region Properties

		public PeakEstimateType PeakEstimateType { get; private set; }
		public int ID { get; private set; }
		public string Label { get; private set; }
		public string Tag { get; private set; }
		public IHydrograph Hydrograph { get; set; }
		public int[] IDs { get; set; }

		#endregion
	}
}
