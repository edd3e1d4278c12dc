/*
 * Node subtype that adds no members or behaviour to FenleLixNode.
 */
namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixOutfall : FenleLixNode
    {
    }
}
