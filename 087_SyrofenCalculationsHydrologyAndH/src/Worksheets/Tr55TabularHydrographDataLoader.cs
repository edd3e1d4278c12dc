/*
 * Builds a Tr55TabularHydrographWorksheet for one element from the domain data set. It copies the
 * label, the store-hydrograph and interpolation flags, every subarea row, every storm row and the
 * rainfall type, then validates the subareas and storms. Unlike the graphical peak loader, no row
 * cap is applied, so all table rows reach the worksheet. Problems are reported through
 * AddUserNotification rather than exceptions. The check for a storm table with no selected row
 * runs on every read, while the per-row checks run from ReadDataImpl outside a validation pass or
 * from ValidateImpl.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
    public class Tr55TabularHydrographDataLoader : HHDomainElementLoaderBase
    {
        #region Constructors

        public Tr55TabularHydrographDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Both the reported calculation type and the counter that IncrementCalculationCount bumps
        /// are CalculationType.Other.
        /// </summary>
        public override CalculationType GetCalculationType()
        {
            return CalculationType.Other;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Other);
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            Tr55TabularHydrographWorksheet workSheet = new Tr55TabularHydrographWorksheet(ID);

            workSheet.Label = Label;
            workSheet.StoreHydrograph = (bool)GetSupportElementValue("TR55TabularHydrograph", "TR55TabularHydrograph_StoreHydrograph", ID);
            workSheet.InterpolateIaP = (bool)GetSupportElementValue("TR55TabularHydrograph", "TR55TabularHydrograph_InterpolateIAP", ID);

            // Working units are set on the area, Tc and Tt fields before the loop, so those values
            // are read in acres and hours; CN and the description have no unit set here.
            ICollectionFieldListManager subareaCollection = (ICollectionFieldListManager)GetSupportElementValue("TR55TabularHydrograph", "TR55SubareaCollection", ID);
            IField nameField = subareaCollection.Field("TR55SubareaCollection_Description");
            IField areaField = subareaCollection.Field("TR55SubareaCollection_Area");
            IField cnField = subareaCollection.Field("TR55SubareaCollection_CN");
            IField tcField = subareaCollection.Field("TR55SubareaCollection_Tc");
            IField ttField = subareaCollection.Field("TR55SubareaCollection_Tt");
            ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            ((IUnitizedField)tcField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            ((IUnitizedField)ttField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            // Every row is copied, including rows that will later fail validation. The GetValue
            // results are unboxed directly, so each field must hold a boxed double, or a string
            // for the name, or the cast throws.
            for (int subareaIdx = 0; subareaIdx < subareaCollection.Count; subareaIdx++)
            {
                string name = (string)nameField.GetValue(subareaIdx);
                double area = (double)areaField.GetValue(subareaIdx);
                double cn = (double)cnField.GetValue(subareaIdx);
                double tc = (double)tcField.GetValue(subareaIdx);
                double tt = (double)ttField.GetValue(subareaIdx);

                workSheet.TR55SubareaCollection.Add(name, area, cn, tc, tt);
            }

            ICollectionFieldListManager stormCollection = (ICollectionFieldListManager)GetSupportElementValue("TR55TabularHydrograph", "TR55Storms", ID);
            IField useField = stormCollection.Field("TR55Storms_Use");
            IField frequencyField = stormCollection.Field("TR55Storms_Frequency");
            IField depthField = stormCollection.Field("TR55Storms_Depth");
            ((IUnitizedField)frequencyField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            ((IUnitizedField)depthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            // Tracks whether any storm row is marked for use; rows are stored either way so that
            // Use can be tested during validation.
            bool stormSelected = false;

            for (int stormIdx = 0; stormIdx < stormCollection.Count; stormIdx++)
            {
                bool use = (bool)useField.GetValue(stormIdx);
                double frequency = (double)frequencyField.GetValue(stormIdx);
                double depth = (double)depthField.GetValue(stormIdx);
                if (use)
                {
                    stormSelected = true;
                }
                workSheet.TR55Storms.Add(use, frequency, depth);
            }

            // Handles the case where rows exist but none is selected, reported with the same
            // TableNoItem message as an empty table. The Count > 0 test keeps this from repeating
            // the error ValidateTr55Storms raises for an empty table. This check runs whether or
            // not a validation pass is in progress.
            if (!stormSelected && workSheet.TR55Storms.Count > 0)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TableNoItem.ToString(), PreCalculationSourceString,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { 1, TextManager.Current["TR55Storms"].ToLower() },
                    new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            workSheet.SCSRainfallType = (SCSRainfallType)GetSupportElementValue("TR55TabularHydrograph", "SCSRainfallType", ID);

            // The per-row checks run here only outside a validation pass; ValidateImpl runs the
            // same two checks itself.
            if (!IsValidating)
            {
                ValidateTr55Subareas(workSheet.TR55SubareaCollection);
                ValidateTr55Storms(workSheet.TR55Storms);
            }

            return workSheet;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            IWorksheetTr55TabularHydrograph worksheetElement = ReadData() as IWorksheetTr55TabularHydrograph;

            ValidateTr55Subareas(worksheetElement.TR55SubareaCollection);
            ValidateTr55Storms(worksheetElement.TR55Storms);
        }

        #endregion

        #region Constants

        //Tr55 Subareas                
        private const double CNMINIMUM = 0;
        /// <summary>
        /// CN limits for subareas: the check rejects CN &lt;= CNMINIMUM and CN &gt; CNMAXIMUM, so 0
        /// fails and 100 passes.
        /// </summary>
        private const double CNMAXIMUM = 100;

        #endregion

        #region Validation

        private void ValidateTr55Subareas(ITr55SubareaCollection subareas)
        {            
            // An empty subarea table is an error, with the localized table name lowercased into
            // the message; the loop below then does nothing.
            if (subareas.Count == 0)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TableNoItem.ToString(), PreCalculationSourceString,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { 1, TextManager.Current["TR55SubareaCollection"].ToLower() },
                    new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            for (int tr55Subareaindex = 0; tr55Subareaindex < subareas.Count; tr55Subareaindex++)
            {
                double areaValue = subareas[tr55Subareaindex].Area;
                double cnValue = subareas[tr55Subareaindex].CN;
                double tcValue = subareas[tr55Subareaindex].Tc;
                double ttValue = subareas[tr55Subareaindex].Tt;

                // Each subarea can raise up to four independent errors. For example, area 0, CN
                // 105, Tc 0.5 and Tt 0 give area and CN errors only, since Tc just has to be
                // positive and Tt may be zero.
                if (areaValue <= 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55TabularHydrographAreaInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { areaValue, 0d },
                        new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1);
                }

                if ((cnValue <= CNMINIMUM) || (cnValue > CNMAXIMUM))
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                       DomainMessage.TR55TabularHydrographCNInvalid.ToString(), PreCalculationSourceString,
                       ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { cnValue, CNMINIMUM, CNMAXIMUM },
                       new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient", "coefficient" }, -1);
                }

                if (tcValue <= 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                       DomainMessage.TR55TabularHydrographTcInvalid.ToString(), PreCalculationSourceString,
                       ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tcValue, 0d },
                       new Unit[] { Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended" }, -1);
                }

                // Unlike Tc, Tt may be zero; only negative values fail.
                if (ttValue < 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                      DomainMessage.TR55TabularHydrographTtInvalid.ToString(), PreCalculationSourceString,
                      ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { ttValue, 0d },
                      new Unit[] { Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended" }, -1);
                }
            }
        }

        private void ValidateTr55Storms(ITr55StormCollection storms)
        {
            if (storms.Count == 0)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                     DomainMessage.TableNoItem.ToString(), PreCalculationSourceString,
                     ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { 1, TextManager.Current["TR55Storms"].ToLower() },
                     new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            for (int stormIndex = 0; stormIndex < storms.Count; stormIndex++)
            {
                // Only storms marked for use are checked, so an unused row with depth 0 raises
                // nothing. Whether any row is selected at all is checked in ReadDataImpl, not
                // here.
                if (storms[stormIndex].Use)
                {
                    double frequency = storms[stormIndex].Frequency;
                    double depth = storms[stormIndex].Depth;

                    if (frequency <= 0)
                    {
                        AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                            DomainMessage.TR55TabularHydrographStormFrequencyInvalid.ToString(), PreCalculationSourceString,
                            ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { frequency, 0d },
                            new Unit[] { Unit.Years, Unit.Years }, new string[] { "time_long", "time_long" }, -1);
                    }

                    if (depth <= 0)
                    {
                        AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                             DomainMessage.TR55TabularHydrographStormDepthInvalid.ToString(), PreCalculationSourceString,
                             ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { depth, 0d },
                             new Unit[] { Unit.Inches, Unit.Inches }, new string[] { "depth", "depth" }, -1);
                    }
                }
            }
        }
        #endregion


    }
}
