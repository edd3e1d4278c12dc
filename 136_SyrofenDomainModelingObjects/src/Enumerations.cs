namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Container for enumerations shared by modeling objects.
	/// </summary>
	public class Enumerations
	{
		#region Public Attributes
		/// <summary>
		/// Specifies the method used to calculate weighted roughness for the downstream pipe in a junction.
		/// </summary>
		public enum WeightingRoughnessMethod
		{
			/// <summary>
			/// Member order fixes the underlying integer values; reordering changes any stored
			/// value.
			/// </summary>
			PavlovskiiMethod,
			HortonMethod,
			ColebatchMethod,
			CoxMethod,
			LotterMethod,
			ImprovedLotterMethod
		}
		#endregion
	}
}
