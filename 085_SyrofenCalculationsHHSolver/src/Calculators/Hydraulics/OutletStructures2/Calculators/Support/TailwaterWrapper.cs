/*
 * Copies an outlet tailwater definition into the shared outlet data record that the outlet solver
 * reads. InitializeImpl sets the header forms, the "TW" identifiers and the iteration and
 * tolerance limits. It then turns the tailwater type into a numeric outfall code along with the
 * data that code needs: a cloned channel, a curve table with spot elevations, or a constant
 * elevation. Headers, channels and series are stored as clones, not as references to the source.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
    #region Using Directives

    using Domain;
    using Syrofen.Support.Support;

    #endregion

    [ExcludeFromCodeCoverage] public class TailwaterWrapper :
        OutletElementWrapper<IOutletTailwater>
    {
        #region Constructors

        public TailwaterWrapper(IDataHeader header, IOutletTailwater sourceStructure)
            : base(header, sourceStructure)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Tells the base wrapper which outlet data type this element is.
        /// </summary>
        protected override DataType OutletDataType
        {
            get { return DataType.HW_OUTLET_TAILWATER; }
        }

        #endregion

        #region Methods

        protected override void InitializeImpl()
        {
            OutletData.FormOutlet = Header.Clone();
            OutletData.ID = "TW";
            OutletData.IDOut = "TW";
            OutletData.FormCurrent = Header.Clone();

            OutletData.TWepsiter = SourceStructure.Tolerances.MaxIterations;
            OutletData.TWepsMin = SourceStructure.Tolerances.MinTWTolerance;
            OutletData.TWepsMax = SourceStructure.Tolerances.MaxTWTolerance;
            OutletData.HWepsMin = SourceStructure.Tolerances.MinHWTolerance;
            OutletData.HWepsMax = SourceStructure.Tolerances.MaxHWTolerance;
            OutletData.qEpsMin = SourceStructure.Tolerances.MinQTol;
            OutletData.qEpsMax = SourceStructure.Tolerances.MaxQTol;

            // Outfall codes: 0 is normal depth, 1 covers the three channel-based types, 2 is
            // backwater curve points and 3 is constant elevation. Any other enum value leaves
            // TWoutfallType and its related fields unset.
            switch (SourceStructure.TailwaterType)
            {
                case Syrofen.Domain.StormSewer.TailwaterTypeEnum.NormalDepth:
                    OutletData.TWoutfallType = 0;
                    break;
                case Syrofen.Domain.StormSewer.TailwaterTypeEnum.ConstantElevationFlowAreaChannel:
                    OutletData.TWoutfallType = 1;
                    // Each channel type takes its channel from a different source property, but
                    // all of them store it in FormChan.
                    OutletData.FormChan = SourceStructure.ElevationFlowChannel.Clone();
                    break;
                case Syrofen.Domain.StormSewer.TailwaterTypeEnum.UpstreamElevationFlowAreaChannel:
                    OutletData.TWoutfallType = 1;
                    OutletData.FormChan = SourceStructure.ElevationFlowAreaChannel.Clone();
                    break;
                case Syrofen.Domain.StormSewer.TailwaterTypeEnum.BackwaterChannel:
                    OutletData.TWoutfallType = 1;
                    OutletData.FormChan = SourceStructure.DownstreamChannel.Clone();
                    break;
                case Syrofen.Domain.StormSewer.TailwaterTypeEnum.BackwaterCurvePoints:
                    OutletData.TWoutfallType = 2;

                    // The EQTW series is stored, and OutletCurveType set to 1, only when storing
                    // is enabled and a series exists. In any other case OutletCurveType keeps its
                    // earlier value.
                    if (SourceStructure.StoreEQTW && SourceStructure.EQTW != null)
                    {
                        OutletData.OutletCurveType = 1;
                        OutletData.FormEQTWseries = SourceStructure.EQTW.Clone();
                    }

                    // Minimum, increment and maximum set the range of the tailwater table.
                    OutletData.TwTblMin = SourceStructure.Minimum;
                    OutletData.TwTblIncr = SourceStructure.Increment;
                    OutletData.TwTblMax = SourceStructure.Maximum;

                    // Element 0 of SpotElevations holds the count, and elements 1..n hold the
                    // values. For example, [2, 101.5, 102.0] stores a count of 2 and then the two
                    // elevations, in the same layout, in mSpotElev.
                    int nSpotElevs = (int)SourceStructure.SpotElevations[0];
                    OutletData.mSpotElev[0] = nSpotElevs;
                    for (int idx = 1; idx <= nSpotElevs; idx++)
                    {
                        OutletData.mSpotElev[idx] = SourceStructure.SpotElevations[idx];
                    }
                    break;
                case Syrofen.Domain.StormSewer.TailwaterTypeEnum.ConstantElevation:
                    OutletData.TWoutfallType = 3;
                    OutletData.ConstantElevation = SourceStructure.ConstantTailwater; 
                    break;
            }
        }
        #endregion
    }
}
