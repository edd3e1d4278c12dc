using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Support
{
    /// <summary>
    /// The expression text of a comparison operator, as the change log's filter text writes it.
    /// </summary>
    public static class ComparisonOperatorExtensions
    {
        public static string ComparisonOperatorText(this ComparisonOperator op)
        {
            return Syrofen.Domain.DataObjects.DataLibrary.ComparisonOperatorText(op);
        }
    }
}
