/*
 * Builds the headwater record for the outlet solver from an IOutletHeadwater. The base constructor
 * creates the record and then calls InitializeImpl, which clones the header into the form fields,
 * sets both IDs to "HW" and copies the elevation range and the spot elevation list.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
	public class HeadwaterWrapper : OutletElementWrapper<IOutletHeadwater>
	{
		public HeadwaterWrapper(IDataHeader header, IOutletHeadwater hw) : base(header, hw)
		{
		}

		#region Protected Overrides

		protected override DataType OutletDataType
		{
			get { return DataType.OUTHeadwaterType; }
		}

		protected override void InitializeImpl()
		{
			OutletData.FormEQTW = Header.Clone();

			// ID of Headwater
			OutletData.ID = "HW";
			// ID of Outlet to which it is attached
			OutletData.IDOut = "HW";

			OutletData.FormCurrent = Header.Clone();
			OutletData.OutletCurveType = 0;
			OutletData.Emin = SourceStructure.Minimum;
			OutletData.Eincr = SourceStructure.Increment;
			OutletData.Emax = SourceStructure.Maximum;

			// Element 0 holds the count of spot elevations as a double, and entries 1 through that
			// count follow, so a count of 3 copies indices 0 to 3.
			OutletData.mSpotElev[0] = SourceStructure.SpotElevations[0];
			int numSpotElevations = (int) OutletData.mSpotElev[0];

			for (int i = 1; i <= numSpotElevations; ++i)
			{
				OutletData.mSpotElev[i] = SourceStructure.SpotElevations[i];
			}
		}

		#endregion
	}
}
