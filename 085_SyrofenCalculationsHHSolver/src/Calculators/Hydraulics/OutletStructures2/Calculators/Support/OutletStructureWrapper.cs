/*
 * Serves as the base for wrappers of single outlet structures. InitializeImpl copies the
 * elevations, the flow direction and the structure's own form header, assigns upper-cased IDs,
 * then calls InitializeOutletSpecific for the subclass's details.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
	public abstract class OutletStructureWrapper : OutletElementWrapper<IOutletStructure>
	{
		#region Protected Implementation

		protected abstract void InitializeOutletSpecific();

		#endregion

		#region Constructors

		public OutletStructureWrapper(IOutletStructure structure, IDataHeader header)
			: base(header, structure)
		{
		}

		protected override void InitializeImpl()
		{
			OutletData.E1 = SourceStructure.E1;
			OutletData.E2 = SourceStructure.E2;
			OutletData.FlowDir = SourceStructure.Direction;

			var structHeader = SourceStructure.GetHeader();

			OutletData.FormCurrent = structHeader.Clone();
			// This replaces the type set by the base with the structure header's form type, and
			// sType here is the plain enum name, without TrimX or upper-casing.
			OutletData.sType = structHeader.FormType.ToString();
			OutletData.fType = structHeader.FormType;

			AssignStructureID();
			InitializeOutletSpecific();
		}

		private void AssignStructureID()
		{
			// Both IDs are stored upper-case, matching the fixed upper-case IDs "HW" and "TW" used
			// for headwater and tailwater.
			OutletData.ID = SourceStructure.OutletID.ToUpperInvariant();
			OutletData.IDOut = SourceStructure.DownstreamOutletID.ToUpperInvariant();
		}

		#endregion
	}
}
