/*
 * Holds one result row of the critical storm summary for a node, with pipe, scenario, grade,
 * freeboard, flood and status values set by whatever builds the summary. The constructor takes
 * only the node ID. It sets the status color to the default unknown color and sets twelve of the
 * double values to NaN, so any of those left unfilled reads as NaN rather than zero.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalSummaryElement
	{
		#region Constructors
		public CriticalSummaryElement(int nodeID)
		{
			NodeID = nodeID;
			StatusColor = GlobalUserOptionsBase.DefaultCriticalStormStatusUnknownColor;
			// NaN marks a value that has not been computed yet.
			HydraulicGrade = double.NaN;
			RimElevation = double.NaN;
			FreeboardElevation = double.NaN;
			FreeboardHeight = double.NaN;
			SurchargedDepth = double.NaN;
			FlowOverCapacity = double.NaN;
			FlowFlooded = double.NaN;
			DischargeVolume = double.NaN;
			MaximumVelocity = double.NaN;
			PipeFlow = double.NaN;
			Soffit = double.NaN;
			FloodedVolume = double.NaN;
		}
		#endregion Constructors

		#region Public Properties
		
		public string ConduitElementType { get; set; }
		public double ConduitRise { get; set; }
		public double ConduitInvert { get; set; }

		public int PipeID { get; set; }
		public string PipeLabel { get; set; }

		public int NodeID { get; set; }
		public string NodeElementTypeLabel { get; set; }
		public string NodeLabel { get; set; }

		public int ScenarioID { get; set; }
		public string ScenarioLabel { get; set; }

		public double HydraulicGrade { get; set; }
		/// <summary>
		/// Unlike HydraulicGrade, Flow is not set by the constructor and starts at 0. The same
		/// holds for ConduitRise, ConduitInvert, RequiredFreeboard and DivertedVolume.
		/// </summary>
		public double Flow { get; set; }
		public string CriticalEvent { get; set; }
		public string FirstSurchargedStormEvent { get; set; }
		/// <summary>
		/// The scenario IDs start at 0 until they are set.
		/// </summary>
		public int FirstSurchargedScenarioID { get; set; }
		public string FirstFloodedStormEvent { get; set; }
		public int FirstFloodedScenarioID { get; set; }
		public string FirstDivertedStormEvent { get; set; }
		
		public double RimElevation { get; set; }
        public double RequiredFreeboard { get; set; }
		public double FreeboardElevation { get; set; }
		public double FreeboardHeight { get; set; }
		public double SurchargedDepth { get; set; }
		public double DivertedVolume { get; set; }
		public double FlowOverCapacity { get; set; }
		public double FlowFlooded { get; set; }
		public double FloodedVolume { get; set; }
		public double DischargeVolume { get; set; }

		public double MaximumVelocity { get; set; }
		public double PipeFlow { get; set; }
		public double Soffit { get; set; }
		public string Status { get; set; }
		public DrawingColor StatusColor { get; set; }

		public CriticalSummaryStatus CriticalSummaryStatus { get; set; }



        /// <summary>
        /// The constructor sets none of these start, stop, in and out values, so each starts at 0
        /// rather than NaN.
        /// </summary>
        public double ConduitFreeboardStart { get; set; }
        public double ElevationGroundStart { get; set; }
        public double InvertStop { get; set;}
        public double SoffitStop {get;set;}
        public double ConduitFreeboardStop { get; set; }
        public double ElevationGroundStop { get; set; }
        public double HydraulicGradeIn { get; set; }
        public double HydraulicGradeOut { get; set; }
		#endregion

	}
}
