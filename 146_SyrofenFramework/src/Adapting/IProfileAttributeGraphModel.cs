/*
 * Profile attribute graph that lists the fields to graph for a field definition and an element id.
 */
namespace Syrofen.Framework.Adapting
{
	using Syrofen.Support.Support;

	public interface IProfileAttributeGraphModel : IGraphModel
	{
		FieldCollection FieldsToGraph(IProfileAttributeFieldDefinition fieldDefinition, int elementId);
	}
}
