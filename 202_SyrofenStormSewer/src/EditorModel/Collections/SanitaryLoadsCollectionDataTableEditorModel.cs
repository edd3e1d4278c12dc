/*
 * Computes the sanitary load flows that are graphed for one element's sanitary loads collection.
 * CanGraph decides whether any row is of a graphable load definition. GetGraphFlows converts the
 * requested times and hands the work to CalculatedSanitaryLoadsResult.Solve for the stored element
 * and the active alternative or scenario. The private helpers total unit, hydrograph and pattern
 * loads row by row into arrays aligned index for index with the times passed in. They share the
 * collection's field manager and the pattern and pattern setup element managers stored at
 * construction.
 */
using System;
using System.Collections;

using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Hydraulics.Infiltration;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class SanitaryLoadsCollectionDataTableEditorModel : SanitaryCollectionDataTableEditorModelBase
    {
        /// <summary>
        /// Source of the per-unit load value ("UnitSanitaryLoad_UnitLoad") looked up by unit
        /// sanitary load ID.
        /// </summary>
        private ISupportElementManager m_UnitSanitaryLoadElementManager;
        /// <summary>
        /// Element whose loads are graphed; also used to find the domain element type and the
        /// hydrograph fields.
        /// </summary>
        private int m_intElementID;
        private ISanitaryLoadsCollectionField m_sanitaryLoadsCollectionField;
        private ISupportElementManager m_PatternSetupElementManager;
        /// <summary>
        /// Base flow of 1 given to the pattern calculator in GetPatternMultiplier, so its output is
        /// a pattern factor rather than a real flow.
        /// </summary>
        private const double FIXED_BASE_FLOW = 1d;

        public SanitaryLoadsCollectionDataTableEditorModel(NumericPresentationManager numericPresentationManager, ICalculationOptionsManager calculationOptionsManager,
                                ISanitaryLoadsCollectionField sanitaryLoadsCollectionField,
                                ICollectionFieldListManager acollectionFieldManager,
                                ISupportElementManager apatternElementManager,
                                ISupportElementManager apatternSetupElementManager,
                                ISupportElementManager aunitSanitaryLoadElementManager,
                                int calculationOptionsId, string alabel, string aname,
                                int elementID, IDomainProject project)
            : base(numericPresentationManager, calculationOptionsManager,
                   acollectionFieldManager, apatternElementManager, calculationOptionsId,
                   alabel, aname, project)
        {
            // All fields are assigned before PopulateFieldValues runs, so anything it reaches
            // through them already sees the constructor arguments.
            m_intElementID = elementID;
            m_sanitaryLoadsCollectionField = sanitaryLoadsCollectionField;
            m_UnitSanitaryLoadElementManager = aunitSanitaryLoadElementManager;
            m_PatternSetupElementManager = apatternSetupElementManager;

            PopulateFieldValues();
        }

        #region ICanGraph Members

        public virtual bool CanGraph()
        {
            // Only the field's name is needed here; it is mapped below so the raw filter text can
            // refer to it.
            IField lensuField = CollectionFieldListManager.Field("LoadDefinition");
            FilterContextCollection lfccTables = new FilterContextCollection();

            lfccTables.AdditionalFilterStringToFieldsMap[lensuField.Name] = lensuField;
            // Selects rows whose LoadDefinition value is 0 or 2, for example a collection holding
            // only a row with value 1 yields no IDs and CanGraph returns false.
            lfccTables.AdditionalFilterSQL = lensuField.Name +" = 0 OR "+ lensuField.Name +" = 2";
            HmIDCollection lsicIDs = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(new SortContextCollection(), lfccTables);

            // True as soon as one matching row exists; an empty collection returns false.
            return lsicIDs.Count > 0;
        }

        protected override double[] GetGraphFlows(double[] times)
        {
            // One output slot per input time, filled in the same order.
            double[] days = new double[times.Length];

            for (int x = 0; x < times.Length; x++)
            {
                // Each time is converted by Unit.Seconds.ConvertFrom with Unit.Hours as the source
                // unit, and the converted array is what Solve receives.
                days[x] = Unit.Seconds.ConvertFrom(times[x], Unit.Hours);
            }

            IModelingElementManager patternSetupManager = m_PatternSetupElementManager;

            // The result solver is created for the domain element type that the data set reports
            // for the stored element ID.
            CalculatedSanitaryLoadsResult csr = new CalculatedSanitaryLoadsResult(patternSetupManager.DomainDataSet, (DomainElementType)patternSetupManager.DomainDataSet.DomainElementTypeID(m_intElementID));

            int lscenario = 0;

            // An alternative field supplies its active alternative ID; otherwise the active
            // scenario ID is used, and the same test is passed as Solve's last argument so the
            // flag and the ID come from one check.
            if (m_sanitaryLoadsCollectionField is IAlternativeField)
            {
                lscenario = ((IAlternativeField)m_sanitaryLoadsCollectionField).ActiveAlternativeID;
            }
            else
            {
                lscenario = patternSetupManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            }

            return csr.Solve(m_intElementID, lscenario, days,
                (m_sanitaryLoadsCollectionField is IAlternativeField));
        }

        private double[] GetTotalUnitLoad(double[] times)
        {
            // Both fields return whole-column values keyed by row, which are then walked side by
            // side.
            Hashtable ht1 = (Hashtable)CollectionFieldListManager.Field(
                                                "SanitaryUnitLoadType_LoadingUnitNumber").GetValues();

            Hashtable ht2 = (Hashtable)CollectionFieldListManager.Field(
                                                "SanitaryUnitLoadType_UnitSanitaryLoadId").GetValues();

            IDictionaryEnumerator ide1 = ht1.GetEnumerator();
            IDictionaryEnumerator ide2 = ht2.GetEnumerator();

            int luslId = 0;

            double[] result = new double[times.Length];

            IUnitizedField ulf = (IUnitizedField)m_UnitSanitaryLoadElementManager.SupportElementField(
                "UnitSanitaryLoad_UnitLoad"); 

            // Entries are paired by their position in each enumeration and the loop stops at the
            // shorter one; there is no key matching.
            while (ide1.MoveNext() && ide2.MoveNext())
            {
                // Rows with no integer unit load ID are skipped and add nothing.
                if (ide2.Value is Int32)
                {
                    luslId = (int)ide2.Value;

                    double[] multipliers = GetPatternMultiplier(luslId, times);

                    double loadFlow = ulf.GetDoubleValue(luslId);

                    for (int x = 0; x < multipliers.Length; x++)
                    {
                        // Contribution is units × unit load × pattern factor, for example 10 units
                        // of 0.5 with a factor of 1.2 add 6.0 at that time.
                        result[x] += (double)ide1.Value * loadFlow * multipliers[x];
                    }
                }
            }

            return result;
        }

        private double[] GetTotalHydrographLoad(double[] times)
        {
            double[] result = new double[times.Length];

            int luslIndex = 0;

            int lintElementCount = CollectionFieldListManager.Count;

            IField ilfI = CollectionFieldListManager.Field("SanitaryHydrographType_HydrographIndex");
            
            for (int x = 0; x < lintElementCount; x++)
            {
                // Each row's hydrograph index selects which hydrograph curve of this element is
                // read.
                luslIndex = (int)ilfI.GetValue(x);

                IField ilfII = SanitaryLoadsCollectionField.GetHydrographFieldFor(this.DomainElementID, luslIndex);

                ICollectionFieldListManager clf = (ICollectionFieldListManager)
                    ilfII.GetValue(this.DomainElementID);

                // The working units are set before GetValues so the curve's times come back in
                // hours and its flows in cubic feet per second.
                IField ilfIII = clf.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
                ((IUnitizedField)ilfIII).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;                
                
                double[] lsiaHours = HashtableToArray((Hashtable)ilfIII.GetValues());

                // A hydrograph with no time points is skipped and contributes nothing.
                if (lsiaHours.Length > 0)
                {    
                    IField lhtField = clf.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");
                    ((IUnitizedField)lhtField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                    double[] lsiaFlows = HashtableToArray((Hashtable)lhtField.GetValues());

                    HydrographInfiltrationLoadType hilt = new HydrographInfiltrationLoadType(lsiaHours, lsiaFlows);

                    for (int y = 0; y < times.Length; y++) {

                        // Each hydrograph's value at every requested time is added into the
                        // running total.
                        result[y] += hilt.CalculateLocalInfiltration(times[y]);
                    }
                }
            }

            return result;
        }

        private double[] GetTotalPatternLoad(double[] times)
        {
            double[] result = new double[times.Length];

            int lintElementCount = CollectionFieldListManager.Count;

            object lobPatternID, lobSanitaryBaseFlow;
            
            for (int x = 0; x < lintElementCount; x++)
            {
                lobPatternID = CollectionFieldListManager.Field(
                    "SanitaryPatternLoadType_PatternID").GetValue(x);

                lobSanitaryBaseFlow = CollectionFieldListManager.Field(
                    "SanitaryPatternLoadType_SanitaryBaseFlow").GetValue(x);

                // The base flow is read for every row, because it is used whether or not a pattern
                // is set.
                double lobBaseFlow = (double) lobSanitaryBaseFlow;

                // Only an integer pattern ID counts as a pattern; any other value falls through to
                // the plain base flow case.
                if (lobPatternID is Int32)
                {
                    int lpatternId = (int)lobPatternID;

                    double[] lpaPatternHours = GetPatternTimes(lpatternId);

                    if (lpaPatternHours.Length > 0)
                    {
                        double[] lpaPatternFlows = GetPatternFlows(lpatternId);

                        // The pattern repeats only when its format is Continuous.
                        bool lpatternRepeats = ((PatternFormatEnum) PatternElementManager.SupportElementField(
                                                                        "PatternFormat").GetValue(
                                                                            lpatternId)) == PatternFormatEnum.Continuous;

                        PatternLoadInfiltrationLoadType pilt =
                            new PatternLoadInfiltrationLoadType(lpaPatternHours, lpaPatternFlows, lpatternRepeats);

                        pilt.BaseFlow = lobBaseFlow;

                        DateTime ldt = (DateTime) PatternElementManager.SupportElementField("IdahoPattern_PatternStartTime").
                                                GetValue(lpatternId);

                        double lpatternStartTime;
                        
                        int lpatternStartHour = ldt.Hour;
                        int lpatternStartMinute = ldt.Minute;
                        double lpatternMinutePercent = lpatternStartMinute/60.0;


                        // The start time in seconds comes from the hour and minute only, seconds
                        // are ignored, for example 6:30 gives (6 + 0.5) × 3600 = 23400.
                        lpatternStartTime = (lpatternStartHour + lpatternMinutePercent) * 3600;

                        pilt.StartTime = lpatternStartTime;
                        pilt.StartMultiplier = (double) PatternElementManager.SupportElementField(
                            "IdahoPattern_PatternStartingMultiplier").GetValue(lpatternId);
                        
                        for (int y = 0; y < times.Length; y++)
                        {
                            result[y] += pilt.CalculateLocalInfiltration(times[y]);
                        }
                    }
                    else
                    {
                        // A pattern with no time points acts as a constant, base flow × starting
                        // multiplier, at every time.
                        double lslMultiplier = (double) PatternElementManager.SupportElementField(
                            "IdahoPattern_PatternStartingMultiplier").GetValue(lpatternId);
                        
                        for (int y = 0; y < times.Length; y++)
                        {
                            result[y] += lobBaseFlow * lslMultiplier;    
                        }
                    }
                }
                else if (lobBaseFlow != 0)
                {
                    for (int y = 0; y < times.Length; y++)
                    {
                        result[y] += lobBaseFlow;
                    }
                }
            }

            return result;
        }

        private double[] GetPatternMultiplier(int aunitLoadId, double[] times)
        {
            double[] result = new double[times.Length];

            for (int x = 0; x < result.Length; x++)
            {
                // Every time starts at a factor of 1, so a unit load with no setup or no matching
                // pattern is left unscaled.
                result[x] = 1.0d;
            }

            HmiProductBeta lmp = (HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct;

            object lobSetupID = null;

            // The calculation option that holds the pattern setup ID depends on the product value;
            // any product value not listed leaves the setup ID null and all factors at 1.
            switch (lmp)
            {
                case (HmiProductBeta)2:
                case (HmiProductBeta)4:
                case (HmiProductBeta)16:
                    // The setup ID is read for the calculation options record this model was built
                    // with.
                    lobSetupID = CalculationOptionsManager.CalculationOptionsField("CivilStormDynamicEngine_PatternSetupID").GetValue(CalculationOptionsId);
                    break;
                case (HmiProductBeta)11:
                    lobSetupID = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_PatternSetupID").GetValue(CalculationOptionsId);
                    break;
            }

            if (lobSetupID is Int32)
            {
                int lslSetupID = (int)lobSetupID;

                IField ilf = m_PatternSetupElementManager.SupportElementField("PatternSetupCollection");

                // The setup's collection maps unit loads to patterns, one pair per row.
                ICollectionFieldListManager icflm = (ICollectionFieldListManager)ilf.GetValue(lslSetupID);

                System.Collections.IDictionary ht1 = icflm.Field("PatternSetupCollection_SetupUnitLoad").GetValues();
                System.Collections.IDictionary ht2 = icflm.Field("PatternSetupCollection_SetupPattern").GetValues();
                System.Collections.IDictionaryEnumerator ide1 = ht1.GetEnumerator();
                System.Collections.IDictionaryEnumerator ide2 = ht2.GetEnumerator();

                object lobPatternID = null;
                
                // Stops at the first entry whose unit load matches, with the two columns again
                // paired by enumeration position.
                while (ide1.MoveNext() && ide2.MoveNext())
                {
                    if ((int)ide1.Value == aunitLoadId)
                    {
                        lobPatternID = ide2.Value;
                        break;
                    }
                }

                if (lobPatternID is Int32)
                {
                    int lpatternId = (int)lobPatternID;

                    double[] lpaPatternHours = GetPatternTimes(lpatternId);

                    if (lpaPatternHours.Length > 0)
                    {
                        double[] lpaPatternFlows = GetPatternFlows(lpatternId);

                        bool lpatternRepeats = (PatternFormatEnum)PatternElementManager.SupportElementField("PatternFormat").GetValue(lpatternId) == PatternFormatEnum.Continuous;

                        PatternLoadInfiltrationLoadType pilt = new PatternLoadInfiltrationLoadType(lpaPatternHours, lpaPatternFlows, lpatternRepeats);

                        // With a base flow of 1 the calculated value carries only the pattern's
                        // scaling, which GetTotalUnitLoad then multiplies by count and unit load.
                        pilt.BaseFlow = FIXED_BASE_FLOW;

                        DateTime ldt = (DateTime)PatternElementManager.SupportElementField("IdahoPattern_PatternStartTime").GetValue(lpatternId);

                        double lpatternStartTime;

                        int lpatternStartHour = ldt.Hour;
                        int lpatternStartMinute = ldt.Minute;
                        double lpatternMinutePercent = lpatternStartMinute / 60.0;

                        lpatternStartTime = (lpatternStartHour + lpatternMinutePercent) * 3600;

                        pilt.StartTime = lpatternStartTime;

                        pilt.StartMultiplier = (double)PatternElementManager.SupportElementField("IdahoPattern_PatternStartingMultiplier").GetValue(lpatternId);

                        for (int x = 0; x < times.Length; x++)
                        {
                            // Values are assigned, not added, so each time holds the single factor
                            // for this unit load.
                            result[x] = pilt.CalculateLocalInfiltration(times[x]);
                        }
                    }
                    else
                    {
                        double lslMultiplier = (double)PatternElementManager.SupportElementField("IdahoPattern_PatternStartingMultiplier").GetValue(lpatternId);

                        for (int x = 0; x < result.Length; x++)
                        {
                            // A pattern without time points gives the same starting multiplier at
                            // every time.
                            result[x] = lslMultiplier;
                        }
                    }
                }
            }

            return result;
        }

        #region Properties
        private ISanitaryLoadsCollectionField SanitaryLoadsCollectionField
        {
            get
            {
                return m_sanitaryLoadsCollectionField;
            }
        }

        private int DomainElementID
        {
            // The same stored element ID both picks the hydrograph field and is the key passed to
            // that field's GetValue.
            get
            {
                return m_intElementID;
            }
        }
        #endregion

        #endregion
    }
}
