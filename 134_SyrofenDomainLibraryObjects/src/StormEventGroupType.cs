using System.Linq;

namespace Syrofen.Domain.LibraryObjects
{
	/// <summary>
	/// StormEventGroupType.
	/// </summary>
	public enum StormEventGroupType
	{
      /// <summary>
      /// Use Hydro-35 method to create group
      /// </summary>
		Hydro35,

      /// <summary>
      /// Use Intensity-Frequency Duration table to create group
      /// </summary>
      IdfTable,

      /// <summary>
      /// Use table method to create group
      /// </summary>
      TableEquation,

      /// <summary>
      /// Use IDF Curve equation method to create group
      /// </summary>
		IdfCurveEquation,

      /// <summary>
      /// Use IDF polynomial equation method to create group
      /// </summary>
		IdfLogPolynomial,

      /// <summary>
      /// Create new group to be populated with user depth storm event data
      /// </summary>
		Depth,

      /// <summary>
      /// Create a new group to be populated with user intensity storm event data
      /// </summary>
		Intensity,

      /// <summary>
      /// Create new group to be populated with user imported rainfile  data
      /// </summary>
		RainFile,

      /// <summary>
      /// Create new group to be imported from the UK SuDS guide
      /// </summary>
		UKStandard = 100,

      /// <summary>
      /// Create a new group to be populated with storms imported from Australian Rainfall and Runoff
      /// </summary>
		AustralianRainfall,

      /// <summary>
      /// Create a new group to be populated with storms imported from United Kingdom Flood Methods
      /// </summary>
		FloodEstimationUK,

      /// <summary>
      /// A group of storms from a user-defined IDF table of the UK flood estimation methods (202's
      /// storm event group library property grid)
      /// </summary>
		FloodEstimationHandbookUKIDFType,
	}
}
