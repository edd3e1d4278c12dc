/*
 * Lists five layer kinds, valued 0 to 4 in declaration order.
 */
namespace Syrofen.Drawing.Domain
{
    public enum LayerDefinitionType
    {
        Node,
        DirectedNode,
        Link,
        Polygon,
        NonDomain
    };
}
