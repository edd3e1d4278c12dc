using System;
using System.Diagnostics;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology
{
	/// <summary>
	/// Hydrograph whose flows are read by one-based time step; times before the start or after the
	/// end get edge values.
	/// </summary>
	[DebuggerDisplay("{OwnerID}; {ID}; {TimeSeriesType}; {StartTime}; {Increment}; {EndTime}")]
	public class OutputHydrograph
	{
		#region Constructor

		/// <summary>
		/// NaN marks the edge flows as not yet read; FlowAt fills them on first use.
		/// </summary>
		public OutputHydrograph()
		{
            FirstFlow = Double.NaN;
            LastFlow = Double.NaN;
		}

		public virtual float FlowAt(int timeStep)
		{
            // Flows must be set; an empty array reads as zero flow for every step.
            if(Flows.Length == 0)
            {
                return 0;
            }

            if(Double.IsNaN(FirstFlow))
            {
                // Index 1, not 0, is taken as the first flow, so an array of length 1 throws here.
                FirstFlow = Flows[1];
            }
           
			if(Double.IsNaN(LastFlow))
            {
                LastFlow = Flows[Flows.Length - 1];
            }

			// The TimeStep value depends on the number of filled time series records. It's equal to one based index of record to report 
			double dblActualTime = Math.Round((timeStep - 1) * Increment, 6, MidpointRounding.AwayFromZero);
            
            // If time is earlier than time series start, start returning the first flow value, which is in the beginning of the array
			if (dblActualTime < StartTime)
			{
				return this.GetFirstFlow();
			}

            // If time is later than time series end, start returning the last flow value, which is in the end of the array of values
			if (dblActualTime > EndTime)
			{
				return this.GetLastFlow();
			}

			// Step 5 with StartTime 0.2 and Increment 0.1 gives start index 2 and array index 3.
			int index = GetAdjustedIndex(timeStep);
            // A negative index means StartTime and Increment disagree with the step; the time
            // checks above are meant to prevent it.
            Debug.Assert(index >= 0);

            // return last flow if index is greater the the array size
            if (index >= Flows.Length)
            {
                return this.GetLastFlow();
            }
            
            return (float)Flows[index];
		}
        #endregion

		#region NameID
		public int OwnerID { get; set; }
		public int ID { get; set; }
        public TimeSeriesType TimeSeriesType { get; set; }
		#endregion

		#region TimeData
		public double StartTime { get; set; }
		public double Increment { get; set; }
		public double EndTime { get; set; }
		#endregion

		#region Flows
		public double[] Flows { get; set; }
        protected double FirstFlow { get; set; }
        protected double LastFlow { get; set; }
        #endregion

		#region Private Methods

		/// <summary>
		/// Inflow, outflow and invalid series read as zero outside their time range; other types
		/// hold their edge value.
		/// </summary>
		private float GetFirstFlow()
		{
			switch(TimeSeriesType)
			{
				case TimeSeriesType.InflowHydrograph:
				case TimeSeriesType.OutflowHydrograph:
				case TimeSeriesType.INVALID:
					return 0;

				default:
					return (float)FirstFlow;
			}
		}

		private float GetLastFlow()
		{
            
            switch (TimeSeriesType)
            {
                case TimeSeriesType.InflowHydrograph:
                case TimeSeriesType.OutflowHydrograph:
                case TimeSeriesType.INVALID:
                    return 0;

                default:
                    return (float)LastFlow;
            }

		}

        /// <summary>
        /// Calculates the index based on the TimeStep and Start time.
        /// </summary>
        /// <param name="timeStep">One based index, that matches the index of TimeSeries value to report.</param>
        /// <remarks>Output data hydrographs might have different values of start times.</remarks>
        /// <returns>Index into the flows array.</returns>
        private int GetAdjustedIndex(int timeStep)
        {
            // Rounded to six places first, so 0.3 / 0.1 gives 3, not 2; an Increment of 0 makes
            // this division undefined.
            int startIndex = (int)Math.Round(StartTime / Increment, 6, MidpointRounding.AwayFromZero);
            int index = timeStep - startIndex;
            return index;
        }
		#endregion
	}
}
