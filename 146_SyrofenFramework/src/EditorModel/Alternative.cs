/*
 * Four enums in the editor model. Two name image indices for alternatives and for calculation
 * options, and two name node kinds in the alternatives and calculation-options trees.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	public enum AlternativeImageIndexType
	{
		CurrentAlternative,
		LocalAlternative,
		InheritedAlternative,
		AlternativeType,

	}
	public enum CalculationOptionImageIndex
	{
		Active,
		NonActive,
		Folder
	}
	public enum AlternativesNodeType
	{
		AlternativeType,
		Alternative,

	}
	public enum CalculationOptionsNodeType
	{
		NumericalEngine,
		CalculationOptions,

	}
}
