using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
    /// <summary>
    /// TR-55 graphical peak discharge and estimated storage results for a pond, with per-storm rows
    /// and summary rows kept in separate lists.
    /// </summary>
    public class Tr55GraphicalPeakAndStorageOutput : WorksheetOutputBase
	{
        public Tr55GraphicalPeakAndStorageOutput( object uid , int id )
            : base( DataType.BasicGraphicalPeakAndStorage , uid , ( int )ModelingElementType.Pond , ( int )PondType.Tr55GraphicalPeakAndStorage , id )
		{
            StormResults				= new List<TR55GraphicalPeakStormResult>();
            SummaryResults			    = new List<TR55GraphicalPeakSummaryResult>();
            EstimatedStorageResults	    = new List<Tr55GraphicalPeakEstimatedStorageResult>();
            EstimatedStorageSummaryResults = new List<Tr55GraphicalPeakEstimatedStorageSummaryResult>();
		}

        /// <summary>
        /// Null warning or distribution text is stored as an empty string so readers of these
        /// properties need no null checks.
        /// </summary>
        public void SetGraphicalPeakDischargeSummary( string tag, double drainageArea, double runoffCurveNumber, double Tc, double pondSwapAreaPercent, double pondSwampArea, string pondSwampWarning, string rainfallDistribution )
		{
			Tag						= tag;
			DrainageArea			= drainageArea;
			RunoffCurveNumber		= runoffCurveNumber;
			TimeOfConcentration		= Tc;
			PondSwampPercent		= pondSwapAreaPercent;
			PondSwampArea			= pondSwampArea;
			PondSwampMessage		= pondSwampWarning;
			DistributionCurve		= rainfallDistribution;

			if ( PondSwampMessage == null )
			{
				PondSwampMessage	= string.Empty;
			}

			if ( DistributionCurve == null )
			{
				DistributionCurve	= string.Empty;
			}
		}


		/// <summary>
		/// Adds a peak discharge row; the overload with inflow and outflow values adds to the
		/// estimated storage list instead.
		/// </summary>
		public void AddStormResult( int stormNumber, double frequency, double rainfallDepth, double Ia, double Iap, double unitDischarge, double runoffQ, double Fp, double peakDischarge )
		{
		    TR55GraphicalPeakStormResult result = new TR55GraphicalPeakStormResult { StormNumber = stormNumber , 
                Frequency = frequency , RainfallDepth = rainfallDepth , InitialAbstraction = Ia , IapRatio = Iap , 
                UnitDischarge = unitDischarge , RunoffQ = runoffQ , PondSwampAdjustmentFactor = Fp , PeakDischarge = peakDischarge };
		    StormResults.Add(result);
		}

        /// <summary>
        /// The tag and storm number are accepted but not stored in the summary row, so summary rows
        /// can only be matched to storms by their order.
        /// </summary>
        public void AddStormSummary( string tag , int stormNumber, double Iap1, double C0_1, double C1_1, double C2_1, double qu1, double Iap2, double C0_2, double C1_2, double C2_2, double qu2, double qu )
        {
            var summary = new TR55GraphicalPeakSummaryResult { Iap1 = Iap1, C01 = C0_1, C21 = C2_1, Qu1 = qu1, Iap2 = Iap2, C02 = C0_2, C11 = C1_1, C12 = C1_2, C22 = C2_2, Qu2 = qu2, Qu = qu };
            SummaryResults.Add( summary );
        }

		/// <summary>
		/// Overwrites the drainage area set by SetGraphicalPeakDischargeSummary, so the later of
		/// the two calls wins.
		/// </summary>
		public void SetInflowDrainageArea( double inflowDrainageArea )
		{
		    DrainageArea = inflowDrainageArea;
		}

	    public void AddStormResult( int stormNumber, double frequency, double rainfallDepth, double inflowRunoff, double peakInflow, double peakOutflow, double qoqiRatio, double VsVrRatio, double inflowVolume, double storageVolume )
        {
            var result = new Tr55GraphicalPeakEstimatedStorageResult { StormNumber = stormNumber, Frequency = frequency, RainfallDepth = rainfallDepth, InflowRunoff = inflowRunoff, 
                Inflow = peakInflow, Outflow = peakOutflow, QoQiRatio = qoqiRatio, VsVrRatio = VsVrRatio, InflowVolume = inflowVolume, StorageVolume = storageVolume };
            EstimatedStorageResults.Add( result );
        }

        /// <summary>
        /// The storm number is not stored in the row; rows correspond to storms only by insertion
        /// order.
        /// </summary>
        public void AddStormSummary( int stormNumber, double C0, double C1, double C2, double C3, double VsVrRatio )
        {
            var summary = new Tr55GraphicalPeakEstimatedStorageSummaryResult { C0 = C0, C1 = C1, C2 = C2, C3 = C3, VsVrRatio = VsVrRatio };
            EstimatedStorageSummaryResults.Add( summary );
        }

	    #region IWorksheetOutputElement Members

        public override WorksheetType WorksheetType
        {
            get 
            { 
                return WorksheetType.GraphicalPeakAndStorage;
            }
        }

	    public override OutputSectionType SectionType
		{
			get 
			{ 
				return OutputSectionType.TabularReport; 
			}
		}
	    #endregion

        public string Tag { get; set; }

        public double DrainageArea { get; set; }

        public double RunoffCurveNumber { get; set; }

        public double TimeOfConcentration { get; set; }

        public double PondSwampPercent { get; set; }

        public double PondSwampArea { get; set; }

        public string PondSwampMessage { get; set; }

        public string DistributionCurve { get; set; }

        public IList<TR55GraphicalPeakStormResult> StormResults { get; private set; }

        public IList<TR55GraphicalPeakSummaryResult> SummaryResults { get; private set; }

        public IList<Tr55GraphicalPeakEstimatedStorageResult> EstimatedStorageResults { get; private set; }

        public IList<Tr55GraphicalPeakEstimatedStorageSummaryResult> EstimatedStorageSummaryResults { get; private set; }
	}
}
