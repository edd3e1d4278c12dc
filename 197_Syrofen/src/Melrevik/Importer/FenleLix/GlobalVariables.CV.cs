using System.Globalization;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public partial class GlobalVariables
	{
		/// <summary>
		/// A CV coefficient is a percentage, 0 to 100 (the volumetric runoff coefficient, which
		/// FenleLixCVTransformation turns into a fraction).
		/// </summary>
		private static bool IsValidCVField(string field)
		{
			double cv;
			return double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out cv) && cv >= 0 && cv <= 100;
		}
	}
}
