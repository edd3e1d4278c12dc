/*
 * Collection field definition that gives the total count, the count at an index, and the value for
 * an id.
 */
namespace Syrofen.Framework.Adapting
{
	public interface ICollectionFieldDefinition : IFieldDefinition
	{
		int CollectionCount {get;}	
		int CollectionCountAt ( int aintIndex );
		object GetValue(int aid);
	}
}
