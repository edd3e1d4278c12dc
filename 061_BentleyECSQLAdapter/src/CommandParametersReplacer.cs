using System.Text.RegularExpressions;
namespace Bentley.EC.SQLAdapter
{
    /// <summary>
    /// Replaces command parameters with index parameters.
    /// </summary>
    internal class CommandParametersReplacer
    {
        private int _parNo;
        private string _parPrefix;
        /// <summary>
        /// Replaces parameters with index parameters
        /// </summary>
        /// <param name="sql">Sql to update</param>
        /// <param name="parNamePrefix">parNamePrefix</param>
        public string ReplaceParameters(string sql, string parNamePrefix)
        {
            // The counter restarts on each call, so numbering always starts at 1. Calls must not
            // run concurrently on one instance, because the counter is shared state.
            _parNo = 0;
            _parPrefix = parNamePrefix;
            return _parEx.Replace(sql, ParamMatched);
        }

        private string ParamMatched(Match m)
        {
            _parNo++;
            // For example, prefix "@p" turns "a=? and b=?" into "a=@p1 and b=@p2".
            return _parPrefix + _parNo;
        }

        /// <summary>
        /// Every '?' is replaced, including one inside a string literal.
        /// </summary>
        private readonly Regex _parEx = new Regex(@"\?");
    }
}
