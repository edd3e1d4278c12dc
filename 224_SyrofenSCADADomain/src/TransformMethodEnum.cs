namespace Syrofen.SCADA.Domain
{
	/// <summary>
	/// Discribes how the data of computer should be calculated for an interpolation.
	/// </summary>
	public enum TransformMethodEnum
	{
		/// <summary>The interpolator should not be used, the data should be treated as it was configured in SCADA</summary>
		Override,
		/// <summary> Make a Min/Max interpolation between the settings</summary>
		Range,
		/// <summary>Make an y = mx+c type calculation.</summary>
		Formula
	}
}
