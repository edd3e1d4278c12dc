/*
 * Two kinds of expression: None, the zero default, and Expression.
 */
namespace Syrofen.Domain
{
    public enum ExpressionType
    {
        None = 0,
        Expression = 1,
	}
}
