/*
 * Defines three worksheet classes, ScsCnVolumeWorksheet, Tr55GraphicalPeakAndStorage and
 * Tr55TabularHydrographWorksheet, each built on WorksheetHHElementBase. Each constructor hands the
 * base a fixed data type and worksheet type together with the caller's id, then creates its child
 * collections. Those collections have private setters, so callers add to them rather than swap
 * them out. The scalar inputs are plain settable properties with no validation.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
	using System.Diagnostics.CodeAnalysis;

	using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
	using Syrofen.Calculations.HHSolver.Domain.Support.Common;
	using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;

	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This coupling number will lower once the porting effort is complete.")]
	public class ScsCnVolumeWorksheet : WorksheetHHElementBase, IWorksheetScsCNVolume
	{
		public ScsCnVolumeWorksheet(int id)
			: base(DataType.FRMRNFVOLCN, WorksheetType.SCSCNVolume, id)
		{
			FrequencyDepthCollection = new FrequencyDepthCollection();
			// Only this collection receives the worksheet id; every other collection created in
			// these constructors is built without one.
			ScsCnCollection = new ScsCnCollection(id);
		}

		#region IWorksheetScsCNVolume Members

		public IFrequencyDepthCollection FrequencyDepthCollection { get; private set; }

		public IScsCnCollection ScsCnCollection { get; private set; }

		#endregion
	}

	public class Tr55GraphicalPeakAndStorage : WorksheetHHElementBase, ITr55GraphicalPeakAndStorage
	{
		public Tr55GraphicalPeakAndStorage(int id)
			: base(DataType.FRMTR55PEAK, WorksheetType.TR55GraphicalPeakAndStorage, id)
		{
			Tr55RainfallDepths = new Tr55StormCollection();
			UserDefinedOutflows = new Tr55UserDefinedOutflowCollection();
		}

		#region ITr55GraphicalPeakAndStorage Members

		/// <summary>
		/// The constructor sets none of these inflow and outflow values, so they start at 0, and
		/// the storm type and criteria start at their default enum values, until a caller assigns
		/// them.
		/// </summary>
		public double InflowCN { get; set; }

		public double InflowArea { get; set; }

		public double InflowTc { get; set; }

		public double InflowSwampFactor { get; set; }

		public double OutflowCN { get; set; }

		public double OutflowArea { get; set; }

		public double OutflowTc { get; set; }

		public double OutflowSwampFactor { get; set; }

		public SCSRainfallType Tr55StormType { get; set; }

		public ITr55StormCollection Tr55RainfallDepths { get; private set; }

		public Tr55OutflowCriteriaType Tr55OutflowCriteriaType { get; set; }

		public ITr55UserDefinedOutflowCollection UserDefinedOutflows { get; private set; }

		#endregion
	}

	public class Tr55TabularHydrographWorksheet : WorksheetHHElementBase, IWorksheetTr55TabularHydrograph
	{
		public Tr55TabularHydrographWorksheet(int id)
			: base(DataType.FRMHYDTR55, WorksheetType.TR55TabularHydrograph, id)
		{
			TR55SubareaCollection = new Tr55SubareaCollection();
			TR55Storms = new Tr55StormCollection();
		}

		#region IWorksheetTr55TabularHydrograph Members

		/// <summary>
		/// Both flags start false and the rainfall type at its default enum value, and nothing here
		/// checks them.
		/// </summary>
		public bool StoreHydrograph { get; set; }

		public bool InterpolateIaP { get; set; }

		public SCSRainfallType SCSRainfallType { get; set; }

		public ITr55SubareaCollection TR55SubareaCollection { get; private set; }

		public ITr55StormCollection TR55Storms { get; private set; }

		#endregion
	}
}
