/*
 * Turns one land-use support element into SWMM input: a row in LANDUSES, one BUILDUP row per
 * buildup formula and one WASHOFF row per washoff formula. InitalizeMapsAndFields must run first,
 * because it registers the land-use fields and loads them into _LandUseData, which every later
 * read uses. BuildSwmmInputSections writes the street-cleaning values, then reads the stored unit
 * index and passes it on. Buildup formulas receive the unit system derived from that index, while
 * washoff formulas receive the flow unit itself. For compute files both formula sets are converted
 * to US customary units before rows are written, and external buildup functions also emit a named
 * time series.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMM5.Support;
using Syrofen.Domain;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Units;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class LandUseSwmmInputAdapter : GarvivikSupportElementInputAdapter
    {
        #region Constants
        /// <summary>
        /// The same element type is returned by ElementType and passed to GetValueAndValidate, so
        /// validation messages refer to land uses.
        /// </summary>
        private const int elementType = (int)SupportElementType.LandUseElementManager;
        #endregion

        #region Private Data Members
        /// <summary>
        /// This holds null until InitalizeMapsAndFields fills it; every value read in this class
        /// goes through it.
        /// </summary>
        SwmmDataHelper.DataChunk _LandUseData;
        #endregion

        #region Construction
        public LandUseSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, builder)
        {
            // Each `as` cast yields null when the section registered under that name is not of the
            // expected type.
            LandUseSection = file.GetSection("LANDUSES") as SwmmLandUsesInputSection;
            BuildUpSection = file.GetSection("BUILDUP") as SwmmBuildupInputSection;
            WashOffSection = file.GetSection("WASHOFF") as SwmmWashoffInputSection;
        }
        #endregion

        #region Protected Data Members
        protected override int ElementType
        {
            get { return elementType; }
        }
        #endregion

        #region Private Properties
        SwmmLandUsesInputSection LandUseSection { get; set; }
        SwmmBuildupInputSection BuildUpSection { get; set; }
        SwmmWashoffInputSection WashOffSection { get; set; }
        #endregion

        #region Protected methods
        protected override void InitalizeMapsAndFields()
        {
            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();

            // Scalar fields are registered as Bulk, while the two formula collections below are
            // registered as Individual.
            dataManager.AddEntry("LandUse_LastCleaned", SupportElementType.LandUseElementManager, false, DataChunkletType.Bulk);
            dataManager.AddEntry("LandUse_PollutantAvailability", SupportElementType.LandUseElementManager, false, DataChunkletType.Bulk);
            dataManager.AddEntry("LandUse_StreetCleaningInterval", SupportElementType.LandUseElementManager, false, DataChunkletType.Bulk);
            dataManager.AddEntry("BuildupCollection", SupportElementType.LandUseElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("WashoffCollection", SupportElementType.LandUseElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("LandUse_UnitSystem", SupportElementType.LandUseElementManager, false, DataChunkletType.Bulk);
            
            _LandUseData = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        public override void BuildSwmmInputSections()
        {
            SwmmInputRow landUseRow = LandUseSection.NewInputRow();
            landUseRow.SetValue("Name", GetSwmmElementLabel());

            // Each value is read and validated, then converted from the stated unit to the input
            // file's unit system.
            MapUnitizedValueToSection("LandUse_StreetCleaningInterval", "CleaningInterval", landUseRow, Unit.Days);
            MapUnitizedValueToSection("LandUse_PollutantAvailability", "FractionAvailable", landUseRow, Unit.UnitlessUnit);
            MapUnitizedValueToSection("LandUse_LastCleaned", "LastCleaned", landUseRow, Unit.Days);
            // The stored field is cast to a flow-unit index; the same index drives both the
            // buildup and washoff unit handling below.
            UnitConversionManager.UnitIndex flowUnit = (UnitConversionManager.UnitIndex)_LandUseData.GetValue("LandUse_UnitSystem", CurrentID);
            
            ApplyBuildUpData(SwmmDataHelper.GetUnitSystemForFlowUnit(flowUnit));
            ApplyWashoffData(flowUnit);
        }

        private void ApplyWashoffData(UnitConversionManager.UnitIndex flowUnit)
        {
                IEnumerable<Washoff> washoffFormulas;
                // The collection field is cast with `as`, so a value of another type reaches the
                // factory as null.
                washoffFormulas = LandUseFormulaFactory.GetWashoffFormulasFromCollection(_LandUseData.GetValue("WashoffCollection", SupportElement.Id) as Syrofen.Domain.ICollectionFieldListManager, flowUnit);

                // The LINQ projection is lazy, so each formula is converted as the foreach below
                // enumerates it.
                if (InputFile.IsComputeFile)
                {
                    washoffFormulas = from formula in washoffFormulas
                                      select formula.ConvertToUnitSystem(UnitConversionManager.UnitIndex.CubicFeetPerSecond); //U.S. is required for Compute Errors.
                }

                foreach (Washoff washoff in washoffFormulas)
                {
                    SwmmInputRow inputRow = WashOffSection.NewInputRow();
                    inputRow.SetValue("Landuse", GetSwmmElementLabel());
                    // A formula with no pollutant is written as "*" instead of a pollutant name.
                    inputRow.SetValue("Pollutant", washoff.PollutantID == null ? "*" : GetPollutantLabel((int)washoff.PollutantID));
                    // The cleaning and removal efficiencies are written for every function type,
                    // before the switch.
                    MapDoubleValueToSection(washoff.CleaningEfficiency, "CleanEffic", inputRow);
                    MapDoubleValueToSection(washoff.RemovalEfficiency, "BmpEffic", inputRow);
                    // A function type without a case here gets a row with no Function and no
                    // coefficients.
                    switch (washoff.FunctionType)
                    {
                        // EMC uses only one coefficient, the mean value; exponential and rating
                        // curve both write coefficient then exponent.
                        case WashoffFunctEnum.EmcFunctType:
                            inputRow.SetValue("Function", "EMC");
                            MapDoubleValueToSection(((WashoffEMC)washoff).MeanVal, "Coeff1", inputRow);
                            break;
                        case WashoffFunctEnum.ExponentialFunctType:
                            inputRow.SetValue("Function", "EXP");
                            MapDoubleValueToSection(((WashoffExponential)washoff).Coeff, "Coeff1", inputRow);
                            MapDoubleValueToSection(((WashoffExponential)washoff).Exponent, "Coeff2", inputRow);
                            break;
                        case WashoffFunctEnum.RatingCurveFunctType:
                            inputRow.SetValue("Function", "RC");
                            MapDoubleValueToSection(((WashoffRatingCurve)washoff).Coeff, "Coeff1", inputRow);
                            MapDoubleValueToSection(((WashoffRatingCurve)washoff).Exponent, "Coeff2", inputRow);
                            break;
                    }
                }
        }

        private void ApplyBuildUpData(UnitConversionManager.UnitSystemIndex landUseUnitSystem)
        {

            // The unit system passed here comes from GetUnitSystemForFlowUnit, not the raw flow
            // unit that washoff formulas receive.
            IEnumerable<BuildUp> buildUpFormulas = LandUseFormulaFactory.GetBuildUpFormulasFromCollection(_LandUseData.GetValue("BuildupCollection", SupportElement.Id) as Syrofen.Domain.ICollectionFieldListManager, landUseUnitSystem);

                if (InputFile.IsComputeFile)
                {
                    buildUpFormulas = from formula in buildUpFormulas
                                      select formula.ConvertBuildUpToUnitSystem(UnitConversionManager.UnitSystemIndex.UsCustomary); //U.S. is required for Compute Errors.
                }

                foreach (BuildUp buildup in buildUpFormulas)
                {
                    SwmmInputRow inputRow = BuildUpSection.NewInputRow();
                    inputRow.SetValue("LandUse", GetSwmmElementLabel());
                    // A null pollutant ID is written as "*", and the External case below then
                    // names its time series with pollutant 0.
                    inputRow.SetValue("Pollutant", buildup.SourcePollutantID == null ? "*" : GetPollutantLabel((int)buildup.SourcePollutantID));
                    // A normalizer without a case here leaves the Normalizer field unset.
                    switch (buildup.Normalizer)
                    {
                        case BldupNormalizerEnum.AreaNormalizerType:
                            inputRow.SetValue("Normalizer", "AREA");
                            break;
                        case BldupNormalizerEnum.CurbNormalizerType:
                            inputRow.SetValue("Normalizer", "CURB");
                            break;
                    }
                    
                    switch (buildup.FunctionType)
                    {
                        case BuildupFunctEnum.NoBuildupFunctType:
                            inputRow.SetValue("Function", "NONE");
                            break;
                        // The coefficient slots are fixed by position: Coeff1 is the maximum
                        // buildup, Coeff2 the rate constant and Coeff3 the formula constant.
                        case BuildupFunctEnum.PowerBuildupFunctType:
                            inputRow.SetValue("Function", "POW");
                            MapDoubleValueToSection(buildup.MaxBuildUp, "Coeff1", inputRow);
                            MapDoubleValueToSection(((BuildUpFormula)buildup).RateConstant, "Coeff2", inputRow);
                            MapDoubleValueToSection(((BuildUpFormula)buildup).FormulaConst, "Coeff3", inputRow);
                            break;
                        // Saturation writes Coeff1 and Coeff3 and leaves Coeff2 empty.
                        case BuildupFunctEnum.SaturationBuildupFunctType:
                            inputRow.SetValue("Function", "SAT");
                            MapDoubleValueToSection(buildup.MaxBuildUp, "Coeff1", inputRow);
                            MapDoubleValueToSection(((BuildUpFormula)buildup).FormulaConst, "Coeff3", inputRow);
                            break;
                        case BuildupFunctEnum.ExponentialBuildupFunctType:
                            inputRow.SetValue("Function", "EXP");
                            MapDoubleValueToSection(buildup.MaxBuildUp, "Coeff1", inputRow);
                            MapDoubleValueToSection(((BuildUpFormula)buildup).RateConstant, "Coeff2", inputRow);
                            break;
                        // For external buildup, Coeff3 holds a time-series name instead of a
                        // number, and the formula's own points are written to that series.
                        case BuildupFunctEnum.TimeSeriesBuildup:
                            inputRow.SetValue("Function", "EXT");
                            MapDoubleValueToSection(buildup.MaxBuildUp, "Coeff1", inputRow);
                            MapDoubleValueToSection(((BuildUpTimeSeries)buildup).ScaleFactor, "Coeff2", inputRow);
                            // For example, land use 12 with pollutant 3 gives
                            // "12_3_BuildUpTimeSeries". The name uses CurrentID, whereas the data
                            // lookups use SupportElement.Id.
                            string timeSeriesName = GetTimeSeriesLabel(buildup.SourcePollutantID.GetValueOrDefault(), CurrentID);
                            inputRow.SetValue("Coeff3", timeSeriesName);
                            SetTimeSeriesData(timeSeriesName, ((BuildUpTimeSeries)buildup));
                            break;
                    }
                }
        }

        private void MapDoubleValueToSection(double value, string sectionFieldName, SwmmInputRow row)
        {
            // The invariant culture keeps the decimal point fixed regardless of machine locale, so
            // 0.5 is written as "0.5" and never "0,5".
            row.SetValue(sectionFieldName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private void MapUnitizedValueToSection(string fieldName, string sectionFieldName, SwmmInputRow row,
                                              Unit valUnit)
        {
            // The validated value is unboxed as a double, so the stored field must hold a double.
            double val = (double)_LandUseData.GetValueAndValidate(fieldName, SupportElement.Id, elementType);
            row.SetValue(sectionFieldName, val, valUnit, InputFile.UnitSystem);
        }
        
        private void SetTimeSeriesData(string timeSeriesName, IEnumerable<Syrofen.Domain.GenericPoint> points)
        {
            SwmmExportLibrary.MapPointsToTimeSeries(points, InputFile, timeSeriesName);
        }

        private string GetTimeSeriesLabel(int pollutantID, int landUseID)
        {
            // The land-use id comes first in the name even though the pollutant id is the first
            // parameter.
            return string.Format("{0}_{1}_BuildUpTimeSeries", landUseID.ToString(), pollutantID.ToString());
        }

        private string GetPollutantLabel(int PollutantID)
        {
            // Pollutant names are resolved by id through the shared name manager.
            return SwmmDataHelper.Instance.NameManager[PollutantID];
        }

        #endregion
    }
}
