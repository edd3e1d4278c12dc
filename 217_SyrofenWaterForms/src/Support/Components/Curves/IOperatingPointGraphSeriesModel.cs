/*
 * Describes a labeled operating point series by the unitized field definitions that give its
 * vertical and horizontal values.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	#region Using Directives


	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;

	#endregion

	public interface IOperatingPointGraphSeriesModel : IGraphSeriesModel, ILabeled
	{
		IOperatingPointUnitizedGraphFieldDefinition VerticalAxisGraphFieldDefinition { get; }
		IOperatingPointUnitizedGraphFieldDefinition HorizontalAxisGraphFieldDefinition { get; }
	}
}
