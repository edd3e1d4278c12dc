/*
 * Extends the input adjustment base with a stored demand id, and leaves each subclass to decide
 * which demand ids fall within its scope.
 */
namespace Syrofen.Calculations.Support
{
	#region DemandAdjustmentBase class

	/// <summary>
	/// Base representation of a demand adjustment.
	/// </summary>
	public abstract class DemandAdjustmentBase : InputAdjustmentBase
	{
		#region Protected members

		protected int m_demandId;

		#endregion Protected members

		#region Constructors

		public DemandAdjustmentBase(INumericalEngineInput numericalEngineInput, int selectionSetId, int demandId, int adjustmentOperation, double adjustmentValue) : base(numericalEngineInput, selectionSetId, adjustmentOperation, adjustmentValue)
		{
			m_demandId = demandId;
		}

		#endregion Constructors

		#region Abstract members

		/// <summary>
		/// Subclasses decide whether a given demand id is covered; nothing here ties that test to
		/// the stored DemandId.
		/// </summary>
		public abstract bool IsDemandWithinAdjustmentScope(int demandId);

		#endregion Abstract members

		#region Public properties

		public int DemandId
		{
			get { return m_demandId; }
		}

		#endregion Public properties
	}

	#endregion DemandAdjustmentBase class
}
