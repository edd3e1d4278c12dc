/*
 * Shared base for the ways a catch basin can be written into a SWMM input file. The constructor
 * stores the input file and builder, looks up the junction section and prepares one data chunk of
 * catch basin physical and initial-setting attributes. BuildSwmmInputSection is the entry point
 * for each catch basin. It fetches the cached basic data from the builder's catch basin adapter
 * and writes one subsurface junction row. It then hands off, in a fixed order, to the
 * surcharge-depth hook, the configuration-specific build and surface ponding. Derived classes use
 * the curve and coordinate helpers to add rows to the curves and coordinates sections.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    using System.Collections.Generic;
    using System.Globalization;
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer.Library.DataLoaders;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using Syrofen.SwmmInputBuilder;
    using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
    using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;


    /// <summary>
    /// The per-catch-basin fields below are overwritten on each BuildSwmmInputSection call, so one
    /// instance can serve many catch basins in sequence, one at a time.
    /// </summary>
    public abstract class CatchBasinConfigurationInputAdapter : ValidaterBase
    {
        private Syrofen.SwmmInputBuilder.SwmmInputRow _CurrentSubsurfaceRow;
        private int _CatchBasinID;
        private string _CatchBasinLabel;
        private CatchbasinSwmmInputAdapter.SwmmCatchBasinData _CurrentCatchBasinData;
        private DataChunk _PhysicalDataChunk;
        private SwmmInputFile _InputFile;
        private GarvivikSwmmInputBuilder _SwmmInputBuilder;
        private SwmmJunctionInputSection _JunctionSection;
        /// <summary>
        /// Recreated at the start of every build, so it holds only the messages for the latest
        /// catch basin; it stays null until the first build.
        /// </summary>
        private List<Syrofen.Support.User.IUserNotification> _NotificationMessagesGenerated;

        /// <summary>
        /// The subsurface label names the junction row that BuildSwmmInputSection writes; the other
        /// labels are supplied by each configuration.
        /// </summary>
        public abstract string SurfaceNodeLabel { get; }
        public abstract string SubSurfaceNodeLabel { get; }
        public abstract string SanitaryNodeLabel { get; }



        public CatchBasinConfigurationInputAdapter(SwmmInputFile inputFile, GarvivikSwmmInputBuilder builder, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner)
        {
            _InputFile = inputFile;
            // The cast expects the file's JUNCTIONS section to be a junction section; the same
            // section object receives the row for every catch basin this instance builds.
            _JunctionSection = (SwmmJunctionInputSection)InputFile.GetSection(SwmmSectionNames.JUNCTIONS);
            _SwmmInputBuilder = builder;

            // Because this runs inside the base constructor, an override executes before the
            // derived constructor body and cannot rely on fields that body sets.
            InitializeDataChunks();
        }

        /// <summary>
        /// The physical chunk is created only through this base version, so an override that skips
        /// the base call leaves PhysicalDataChunk null for BuildSwmmInputSection and
        /// SetSubSurfaceSurchargeDepth.
        /// </summary>
        protected virtual void InitializeDataChunks()
        {
            InitailzePhysicalDataChunk();
        }

        private void InitailzePhysicalDataChunk()
        {
            // All entries go into one manager, so a single GetDataChunk call yields one chunk that
            // later reads query by attribute name and catch basin ID.
            DataManager manager = new DataManager();

            manager.AddEntry("Physical_InvertElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true, DataChunkletType.Bulk);

            manager.AddEntry("Physical_GroundElevation",
                                         DomainElementType.CatchBasinElementManager,
                                         AlternativeType.PhysicalAlternative,
                                         true, DataChunkletType.Bulk);

            manager.AddEntry("Physical_SetRimToGroundElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true, DataChunkletType.Bulk);

            manager.AddEntry("Physical_RimElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        false, DataChunkletType.Individual);

            manager.AddEntry("SurfaceStorageType",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        false, DataChunkletType.Individual,
                                        MessageKeys.OutletOptionCatchbasinDesignatoinCalculationRequired);

            manager.AddEntry("SurfaceConstantAreaType_SurfaceConstantArea",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        false, DataChunkletType.Individual,
                                        MessageKeys.CatchBasinConstantAreaTypeSurfaceConstantAreaMissing);

            manager.AddEntry("InitialSettings_InitialDepth", DomainElementType.CatchBasinElementManager,
                                        AlternativeType.InitialSettingsAlternative,
                                        true, DataChunkletType.Bulk);

            manager.AddEntry("Physical_MaximumGutterDepth",
                            DomainElementType.CatchBasinElementManager,
                            AlternativeType.PhysicalAlternative,
                            false, DataChunkletType.Individual);

            _PhysicalDataChunk = SwmmDataHelper.Instance.GetDataChunk(manager);
        }

        protected DataChunk PhysicalDataChunk { get { return _PhysicalDataChunk; } }
            
        public void BuildSwmmInputSection(int catchBasinID, string label)
        {
            // A fresh list per call keeps notifications from the previous catch basin out of this
            // one's result.
            _NotificationMessagesGenerated = new List<Syrofen.Support.User.IUserNotification>();

            _CatchBasinID = catchBasinID;
            _CatchBasinLabel = label;

            // The builder's catch basin adapter caches this data by ID, so repeated builds of the
            // same catch basin get the same data object.
            _CurrentCatchBasinData = SwmmInputBuilder.CatchBasinAdapter.GetBasicCatchBasinData(catchBasinID);

            // The row is kept as the current row so the surcharge hook and derived builders can
            // keep writing to it after the common columns below are filled.
            _CurrentSubsurfaceRow = _JunctionSection.NewInputRow();

            SwmmInputBuilder.Manholes.Add(this.CatchBasinID);

            _CurrentSubsurfaceRow.SetValue("Name", SubSurfaceNodeLabel);
            // Elevations and depths are held in feet and converted to the input file's unit system
            // as they are written.
            _CurrentSubsurfaceRow.SetValue("Invert", _CurrentCatchBasinData.InvertElevation, Unit.Feet, InputFile.UnitSystem);
            _CurrentSubsurfaceRow.SetValue("MaxDepth", GetMaxDepth(), Unit.Feet, InputFile.UnitSystem);
            _CurrentSubsurfaceRow.SetValue("InitialDepth", (double)PhysicalDataChunk.GetValue("InitialSettings_InitialDepth", CatchBasinID), Unit.Feet, InputFile.UnitSystem);
         
            // Order matters: the surcharge depth is written to the row created above, then the
            // derived build runs, then ponding, so the later steps can overwrite or extend values
            // written here.
            SetSubSurfaceSurchargeDepth();

            BuildSwmmInputSectionImpl();

            ApplySurfacePonding();

        }

        public override void Validate()
        {
        }

        /// <summary>
        /// By default the maximum gutter depth from the physical chunk becomes the surcharge depth;
        /// overrides can pass a different depth to the overload below.
        /// </summary>
        protected virtual void SetSubSurfaceSurchargeDepth()
        {
            //Storage Configuration supplies new values
            SetSubSurfaceSurchargeDepth((double)PhysicalDataChunk.GetValue("Physical_MaximumGutterDepth", CatchBasinID));
        }

        /// <summary>
        /// Writes to the current subsurface row, which is null until BuildSwmmInputSection has
        /// created one.
        /// </summary>
        protected void SetSubSurfaceSurchargeDepth(double depthInFeet)
        {
            _CurrentSubsurfaceRow.SetValue("SurchargeDepth", depthInFeet, Unit.Feet, InputFile.UnitSystem);
        }

        protected abstract void BuildSwmmInputSectionImpl();
        protected abstract void ApplySurfacePonding();
        public abstract void ApplyLoads();
        public abstract void SetGeometryCoordinate(double x, double y);

        /// <summary>
        /// Writes one CURVES row per point, and every row carries the same name; only the first row
        /// gets the curve type. A three-point curve adds three rows, with the type on the first. An
        /// empty curve adds no rows. Points are formatted with the invariant culture so the decimal
        /// separator does not follow the machine's locale.
        /// </summary>
        protected void ApplyCurve(string label, Curve curve, string curveType)
        {
            SwmmCurvesInputSection curveSection = (SwmmCurvesInputSection)InputFile.GetSection(SwmmSectionNames.CURVES);

            for (int i = 0; i < curve.Count; i++)
            {
                SwmmInputRow row = curveSection.NewInputRow();

                row.SetValue("Name", label);

                if (i == 0)
                {
                    row.SetValue("Type", curveType);
                }

                ICurvePoint point = curve[i];

                row.SetValue("X-Value", point.X.ToString(CultureInfo.InvariantCulture));
                row.SetValue("Y-Value", point.Y.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Adds one COORDINATES row for the node and converts X and Y from feet to the file's unit
        /// system.
        /// </summary>
        protected void SetGeometryCoordinate(string nodeLabel, double x, double y)
        {
            SwmmCoordinateInputSection coordinateSection = (SwmmCoordinateInputSection)InputFile.GetSection(SwmmSectionNames.COORDINATES);

            SwmmInputRow row = coordinateSection.NewInputRow();

            row.SetValue("Node", nodeLabel);
            row.SetValue("X-Coord", x, Unit.Feet, InputFile.UnitSystem);
            row.SetValue("Y-Coord", y, Unit.Feet, InputFile.UnitSystem);
        }
            

        protected SwmmInputRow CurrentSubsurfaceRow { get { return _CurrentSubsurfaceRow; } }

        protected int CatchBasinID { get { return _CatchBasinID; } }
        protected string CatchBasinLabel { get { return _CatchBasinLabel; } }

        protected SwmmInputFile InputFile { get { return _InputFile; } }

        protected GarvivikSwmmInputBuilder SwmmInputBuilder { get { return _SwmmInputBuilder; } }

        protected SwmmJunctionInputSection JunctionInputSection { get { return _JunctionSection; } }

        /// <summary>
        /// Reads the basic data fetched at the start of the current build, so it needs
        /// BuildSwmmInputSection to have run.
        /// </summary>
        protected double GetMaxDepth()
        {
            return _CurrentCatchBasinData.MaxDepth;
        }

        public List<Syrofen.Support.User.IUserNotification> NotificationsGenerated
        {
            get { return _NotificationMessagesGenerated; }
        }
    }
}
