/*
 * Graph field for profile attributes that reads values over time for a series and field and
 * exposes its internal field.
 */
namespace Syrofen.Framework.Adapting
{
	using Syrofen.Support.Support;

	public interface IProfileAttributeFieldDefinition : IGraphFieldDefinition, IFieldDefinition
	{
		double[] GetValuesOverTime(IProfileAttributeSeriesModel profileAttributeSeriesModel, IField field);
		IField InternalField {get;}
	}
}
