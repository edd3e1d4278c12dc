/*
 * Writes the curve of one pump-curve support element into the CURVES section of a SWMM input file.
 * InitalizeMapsAndFields registers the fields to read and loads them into a data chunk.
 * BuildSwmmInputSections then reads that chunk, so the two must run in that order. It picks a
 * branch from the stored pump definition type and checks the matching row-count field. Tabular
 * types go to a mapper that writes rows, while the five PUMPTYPE kinds get a curve built by a
 * lazily created generator. Both local mappers write numbers in invariant culture and put the Type
 * column only on the first row they write.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    using System;
    using System.Globalization;

    using Syrofen.Calculations.Support.PumpHelper;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Domain.StormSewer.Library.DataLoaders;
    using Syrofen.SwmmInputBuilder;
    using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
    using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;
    using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
    using Syrofen.Support.User;

    public class PumpCurveInputAdapter : GarvivikSupportElementInputAdapter
    {
        #region Fields (2) 

        /// <summary>
        /// Serves as the ElementType override and as the SupportElementType when registering fields
        /// and raising notifications.
        /// </summary>
        private const int PumpCurveElementType = 51;

        /// <summary>
        /// Stays null until InitalizeMapsAndFields runs, and every branch of BuildSwmmInputSections
        /// reads it.
        /// </summary>
        private DataChunk _PumpCurveData;
        private PumpCurveGenerator _PumpGenerator;

        #endregion Fields 

        #region Constructors (1) 

        public PumpCurveInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder) : base(domainDataSet, file, builder)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        protected override int ElementType
        {
            get { return PumpCurveElementType; }
        }

        /// <summary>
        /// The generator is built on first use from the dataset's pump definition element manager.
        /// The same instance is then reused for later calls on this adapter.
        /// </summary>
        private PumpCurveGenerator PumpCurveGenerator
        {
            get
            {
                if (_PumpGenerator == null)
                {
                    _PumpGenerator = new PumpCurveGenerator(DynamicDomainDataSet.IdahoPumpDefinitionElementManager);
                }

                return _PumpGenerator;
            }
        }

        #endregion Properties 

        #region Methods (5) 

        /// <summary>
        /// A pump type with no case throws, so a new enum value needs its own case here.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            // The stored value is cast straight to the enum, which is why unknown numbers reach
            // the default branch.
            PumpDefinitionTypeEnum pumpType = (PumpDefinitionTypeEnum)_PumpCurveData.GetValue("PumpDefinitionType", SupportElement.Id);

            switch (pumpType)
            {
                case PumpDefinitionTypeEnum.PUMPFLOWVOLUMECURVE:
                    // If the count fails validation, this element writes no curve rows.
                    if (ValidateCurveCount("PumpFlowVolumeCurveCount"))
                    {
                        SwmmExportLibrary.MapCollectionFieldManagerToCurve(
                            (ICollectionFieldListManager)_PumpCurveData.GetValue("PumpFlowVolumeCurve", SupportElement.Id),
                            "PumpFlowVolumeCurve_Volume", InputFile.VolumeUnit, "PumpFlowVolumeCurve_Flow", InputFile.FlowUnit,
                            InputFile, "Pump1", GetSwmmElementLabel());
                    }

                    break;
                case PumpDefinitionTypeEnum.PUMPFLOWDEPTHCURVE:
                    if (ValidateCurveCount("PumpFlowDepthCurveCount"))
                    {
                        SwmmExportLibrary.MapCollectionFieldManagerToCurve(
                            (ICollectionFieldListManager)_PumpCurveData.GetValue("PumpFlowDepthCurve", SupportElement.Id),
                            "PumpFlowDepthCurve_Depth", InputFile.ElevationUnit, "PumpFlowDepthCurve_Flow", InputFile.FlowUnit,
                            InputFile, "Pump2", GetSwmmElementLabel());
                    }

                    break;

                // Reads the same depth-curve fields as PUMPFLOWDEPTHCURVE but labels the curve
                // "Pump4" instead of "Pump2".
                case PumpDefinitionTypeEnum.OPTIMIZED_FLOW_DEPTH_CURVE:
                    if (ValidateCurveCount("PumpFlowDepthCurveCount"))
                    {
                        SwmmExportLibrary.MapCollectionFieldManagerToCurve(
                            (ICollectionFieldListManager)_PumpCurveData.GetValue("PumpFlowDepthCurve", SupportElement.Id),
                            "PumpFlowDepthCurve_Depth", InputFile.ElevationUnit, "PumpFlowDepthCurve_Flow", InputFile.FlowUnit,
                            InputFile, "Pump4", GetSwmmElementLabel());
                    }

                    break;

                // Head-discharge data goes through the local mapper below, which sorts the points
                // before writing them.
                case PumpDefinitionTypeEnum.HEAD_DISCHARGE_PUMP_CURVE:
                    if (ValidateCurveCount("PumpCurveCount"))
                    {
                        MapPump3CurveFieldManagerToCurve(
                            (ICollectionFieldListManager)
                            _PumpCurveData.GetValue("PumpCurve", SupportElement.Id),
                            "PumpCurve_Head", InputFile.ElevationUnit, "PumpCurve_Discharge", InputFile.FlowUnit, InputFile,
                            "Pump3", GetSwmmElementLabel());
                    }

                    break;

                // These five types have no stored table, so their curve comes from the generator
                // instead.
                case PumpDefinitionTypeEnum.PUMPTYPE1:
                case PumpDefinitionTypeEnum.PUMPTYPE2:
                case PumpDefinitionTypeEnum.PUMPTYPE3:
                case PumpDefinitionTypeEnum.PUMPTYPE4:
                case PumpDefinitionTypeEnum.PUMPTYPE5:
                    MapNonStandardIdahoPumps(pumpType, GetSwmmElementLabel());
                    
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unsupported Pump Type for SWMM export");
            }
        }

        /// <summary>
        /// PumpDefinitionType is registered as a Bulk chunklet and the rest as Individual. Only the
        /// three count fields carry the two-to-twenty-thousand row message, and ValidateCurveCount
        /// checks them against that rule.
        /// </summary>
        protected override void InitalizeMapsAndFields()
        {
            SupportElementType elementType = (SupportElementType)PumpCurveElementType;
            DataManager _PumpCurvesDataManager = new DataManager();
            _PumpCurvesDataManager.AddEntry("PumpDefinitionType", elementType, false, DataChunkletType.Bulk);
            _PumpCurvesDataManager.AddEntry("PumpFlowVolumeCurveCount", elementType, false, DataChunkletType.Individual, MessageKeys.PumpCurveRowCountMustBeBetweenTwoAndTwentyThousand);
            _PumpCurvesDataManager.AddEntry("PumpFlowVolumeCurve", elementType, false, DataChunkletType.Individual);
            _PumpCurvesDataManager.AddEntry("PumpFlowDepthCurveCount", elementType, false, DataChunkletType.Individual, MessageKeys.PumpCurveRowCountMustBeBetweenTwoAndTwentyThousand);
            _PumpCurvesDataManager.AddEntry("PumpFlowDepthCurve", elementType, false, DataChunkletType.Individual);
            _PumpCurvesDataManager.AddEntry("PumpCurveCount", elementType, false, DataChunkletType.Individual, MessageKeys.PumpCurveRowCountMustBeBetweenTwoAndTwentyThousand);
            _PumpCurvesDataManager.AddEntry("PumpCurve", elementType, false, DataChunkletType.Individual);

            // From here on, _PumpCurveData holds every field registered above for this element
            // type.
            _PumpCurveData = SwmmDataHelper.Instance.GetDataChunk(_PumpCurvesDataManager);
        }

        /// <summary>
        /// The fetched value is thrown away, and only the validity flag is returned.
        /// </summary>
        private bool ValidateCurveCount(string countFieldName)
        {
            bool valueIsValid;
            _PumpCurveData.GetValueAndValidate(countFieldName, SupportElement.Id, PumpCurveElementType, out valueIsValid);
            
            return valueIsValid;
        }

        private void MapNonStandardIdahoPumps(PumpDefinitionTypeEnum pumpType, string curveName)
        {
            // Units are set before GetPumpCurve so the generated points come out in the input
            // file's elevation and flow units.
            PumpCurveGenerator.SetUnits(InputFile.ElevationUnit, InputFile.FlowUnit);
            PumpCurve curve = PumpCurveGenerator.GetPumpCurve(SupportElement.Id, pumpType);

            // An invalid curve raises a user notification for this element instead of writing
            // rows.
            if (curve.IsValidCurve)
            {
                double x, y;
                const int EmptyVolumeY = 0;

                // Index of the last point. A curve with zero points gives -1, and then the loop
                // below writes nothing.
                var count = curve.Count-1;

                var curvesSection = (SwmmCurvesInputSection) InputFile.GetSection("CURVES");

                // Points are written from the last index down to 0, so they appear in reverse
                // order. For example, with Count 3 the loop writes indices 2, 1 and 0.
                for (int i = count; i >= EmptyVolumeY; i--)
                {
                    var row = curvesSection.NewInputRow();
                    row.SetValue("Name", curveName);
                    curve.GetPoint(i, out x, out y);
                    // Only the first row written, which holds the highest index, gets the Type,
                    // and the generated curve is always typed "Pump3".
                    if (i == count)
                    {
                        var idahoCurveType = "Pump3";
                        row.SetValue("Type", idahoCurveType);
                    }
                    row.SetValue("X-Value", x.ToString(CultureInfo.InvariantCulture));
                    row.SetValue("Y-Value", y.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                // The empty array means no extra arguments are passed to the notification.
                SwmmValidatorLibrary.Instance[MessageKeys.LinkDataCannotBeConvertedToCurve].ApplyUserNotificationWithoutValidating(SupportElement.Id, PumpCurveElementType, new string[0]);
            }
        }

        /// <summary>
        /// Copies a head-discharge table into CURVES after sorting it. Rows follow curve.Sort's
        /// order rather than the order the user entered them.
        /// </summary>
        private void MapPump3CurveFieldManagerToCurve(ICollectionFieldListManager manager, string xFieldName, UnitConversionManager.UnitIndex xUnit, string yFieldName, UnitConversionManager.UnitIndex yUnit, SwmmInputFile file, string curveType, string curveName)
        {
            int rowCount = manager.Count;

            var x = (IUnitizedField)manager.Field(xFieldName);
            // The working units are set before any GetDoubleValue call, so the values read below
            // are in the units passed in.
            x.WorkingUnitIndex = xUnit;
            var y = (IUnitizedField)manager.Field(yFieldName);
            y.WorkingUnitIndex = yUnit;

            var curveSection = (SwmmCurvesInputSection) file.GetSection("CURVES");

            // Default units are given because the Curve only holds the doubles already read, so
            // they can be sorted.
            var curve = new Syrofen.Domain.StormSewer.Library.DataLoaders.Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));
            for (int i = 0; i < rowCount; i++)
            {
                curve.AddPoint(x.GetDoubleValue(i), y.GetDoubleValue(i));
            }

            curve.Sort();

            // Indexing 0 to rowCount - 1 assumes the sorted curve still holds exactly the rowCount
            // points added above.
            for (int i = 0; i < rowCount; i++)
            {
                var row = curveSection.NewInputRow();
                row.SetValue("Name", curveName);
                // Later rows leave Type empty, and the shared Name keeps them in the same curve.
                if (i == 0)
                {
                    row.SetValue("Type", curveType);
                }
                ICurvePoint point = curve[i];
                // Invariant culture keeps a period as the decimal separator on any machine locale.
                row.SetValue("X-Value", point.X.ToString(CultureInfo.InvariantCulture));
                row.SetValue("Y-Value", point.Y.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion Methods 
    }
}
