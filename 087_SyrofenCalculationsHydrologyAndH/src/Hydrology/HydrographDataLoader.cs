using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology
{
	/// <summary>
	/// Loads a hydrograph and exposes its time/flow values as a table.
	/// </summary>
	public class HydrographDataLoader : HHDomainElementLoaderBase, ITxyTable 
	{
		#region Constructors

		public HydrographDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) 
		{
		}

		#endregion // Constructors

        /// <summary>
        /// Return's the calculation type for the specific calculation.
        /// </summary>
        /// <returns>CalculationType</returns>
        public override CalculationType GetCalculationType()
        { 
            return CalculationType.Hydrograph;
        }

        /// <summary>
        /// Increments the calculation count for the calculation engine.
        /// </summary>
        /// <param name="configuration">Configuration to increment</param>
        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Hydrograph);
        }

		#region ITxyTable Members

        private const Int32 COLUMN1 = 1;
        private const Int32 COLUMN2 = 2;

        private const int HydrographElementTypeId = 113;

        /// <summary>
        /// Copies the values from the Hydrograph table to the Txy array passed as an argument.
        /// </summary>
        /// <param name="Txy">TXY input arrary for the Hydrographs table</param>
        /// <param name="TblCount">Total valid catchments(Hydrographs table rows)</param>
        /// <param name="AddConst">Additive constants to be added for column values(if any)</param>
        /// <param name="MinVal">Minimum value array for each column</param>
        /// <param name="MaxVal">Maximum value array for each column</param>
        public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
        {
            if (!HasData)
            {
                ReadData();
            }

            // Element is null when ReadDataImpl returned nothing (ID not positive or not a valid
            // hydrograph), so this loop would throw; callers must only ask for rows of a valid
            // hydrograph.
            IHydrograph hydrograph = this.Element as IHydrograph;

            //For each hydrograph entry, copy the Time and Flow values in to the Txy array.
            for (int TblRow = 1; TblRow <= hydrograph.Series.Count; TblRow++)
            {
                double nextTime = hydrograph.Series[TblRow-1].Time;
                double nextFlow = hydrograph.Series[TblRow-1].Flow;

                //If additive constnts are available, then it will be added to the respective column values. 
                Txy[TblCount, TblRow, COLUMN1] = Unit.Hours.ConvertFrom(nextTime, Unit.Seconds) + AddConst[1]; // convert to hours
                Txy[TblCount, TblRow, COLUMN2] = nextFlow + AddConst[2];

                // MinVal and MaxVal accumulate across every table written, so the caller must seed
                // them before the first call; they are only widened here, never reset.
                CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, TblRow, COLUMN1);
                CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, TblRow, COLUMN2);
            }
        }

        private static void CheckMinMaxValues(double[,,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int TblRow, int column)
        {
            if (Txy[TblCount, TblRow, column] < MinVal[column])
            {
                MinVal[column] = Txy[TblCount, TblRow, column];
            }
            if (Txy[TblCount, TblRow, column] > MaxVal[column])
            {
                MaxVal[column] = Txy[TblCount, TblRow, column];
            }
        }

        /// <summary>
        /// The dimensions(rows) of the Hydrograph table
        /// </summary>
        public int nRows
        {
            get
            {
                if (!HasData)
                {
                    ReadData();
                }

                // The row count equals the number of series points, one per flow row read, not a
                // count derived from start, end and increment.
                return (this.Element as IHydrograph).Series.Count;
            }
        }

        /// <summary>
        /// The dimensions(columns) of the Hydrograph table
        /// </summary>
        public int nCols
        {
            get
            {
                // The table always has two columns: time and flow.
                return 2;
            }
        }

        #endregion //// ITxyTable Members

		#region HHDomainElementLoaderBase Members

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            IHydrograph hydrograph = null;
            const string HYDROGRAPHS_COLLECTION = "HydrographCollection";

            if ((ID > 0) && EngineInput.IsValidElementID(ModelingElementType.SupportElement, ID))
            {
                ICollectionFieldListManager hydrographsCollectionFieldList = (ICollectionFieldListManager)EngineInput.GetSupportElementValue("Hydrographs", HYDROGRAPHS_COLLECTION, ID);
                IUnitizedField flowField = hydrographsCollectionFieldList.Field("HydrographCollection_Flow") as IUnitizedField;
                // Flows are read in the continuous discharge unit so every hydrograph enters the
                // engine in one unit whatever the stored unit is.
                flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                // Times are rounded to whole units, halves away from zero, so 12.5 becomes 13
                // before the series is stepped.
                double startTime = Math.Round((double)EngineInput.GetSupportElementValue("Hydrographs", "Hydrographs_StartTime", ID, UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);
                double timeIncrement = Math.Round((double)EngineInput.GetSupportElementValue("Hydrographs", "Hydrographs_Increment", ID, UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);
                double endTime = Math.Round((double)EngineInput.GetSupportElementValue("Hydrographs", "Hydrographs_EndTime", ID, UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);
                String hydrographTag = (string)EngineInput.GetSupportElementValue("Hydrographs", "Hydrographs_Tag", ID);

                // Each flow row is placed at startTime plus i increments, e.g. start 0 and
                // increment 300 gives 0, 300, 600; the stored end time does not limit the count.
                double nextTime = startTime;

                hydrograph = new Hydrograph(ID, ID, startTime, timeIncrement, endTime, hydrographTag);

                for (int i = 0; i < hydrographsCollectionFieldList.Count; i++)
                {
                    double nextFlow = flowField.GetDoubleValue(i);
                    hydrograph.Series.Add(nextTime, nextFlow);
                    nextTime += timeIncrement;
                }

                // While validating, ValidateImpl checks the times itself after ReadData returns,
                // so skipping here stops the same errors being added twice.
                if (!IsValidating)
                {
                    ValidateCriticalData(hydrograph);
                }
            }
            return hydrograph;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            // A missing or invalid hydrograph yields null, so nothing is validated for it.
            if (ReadData() is IHydrograph hg)
            {
                ValidateCriticalData(hg);
            }
        }

        #region Validation
        /// <summary>
        /// Validates the critical data that is required to make the engine compute correctly.
        /// </summary>
        private void ValidateCriticalData(IHydrograph hydrograph)
        {
            ((List<IUserNotification>)FatalErrorMessages).AddRange(ValidationLibrary.ValidateTimes(HydrographElementTypeId, ID, EngineInput.ActiveScenario, hydrograph.StartTime, hydrograph.Increment, hydrograph.EndTime));
        }
        #endregion Validation


		#endregion // HHDomainElementLoaderBase Members
	}
}
