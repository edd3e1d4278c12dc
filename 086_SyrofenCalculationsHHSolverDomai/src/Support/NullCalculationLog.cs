namespace Syrofen.Calculations.HHSolver.Domain.Support
{
	using Syrofen.Support.Support;

	/// <summary>
	/// Stands in for a real log: writes are discarded, it is never in error, and there is nothing
	/// to dispose.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class NullCalculationLog : CalculationLogBase
	{
		#region Public Methods (2)
		/// <summary>
		/// Flush calculation log file stream.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// Write a string to calculation log file.
		/// </summary>
		/// <param name="astring">Line to write to calculation log.</param>
		public override void Write(string astring)
		{
		}
		#endregion

		#region Properties (1)
		/// <summary>
		/// Whether calculation log file is in an error state.
		/// </summary>
		public override bool InError
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Protected Methods (1)
		protected override void Dispose(bool aboolDisposeManaged)
		{
		}
		#endregion
	}
}
