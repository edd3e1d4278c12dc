using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bentley.EC.SQLAdapter
{
    /// <summary>
    /// Gets enumerator that enumerates command parameters in the given SQL text
    /// </summary>
    [System.CLSCompliant(false)]
    public class CommandParametersEnumerator : IEnumerable
    {
        /// <summary>
        /// Names are collected in order of appearance, and a name that repeats is listed once for
        /// each occurrence, matching the positional markers.
        /// </summary>
        private readonly List<string> _parNames = new List<string>();

        /// <summary>
        /// Initializes enumerator
        /// </summary>
        /// <param name="sqlCommand">SQL Command to enumerate parameters in</param>
        public CommandParametersEnumerator(string sqlCommand)
        {
            // Replace is used only to walk the matches; the rewritten text is discarded, and the
            // method collects the names. For example, "a=@p.x" yields "p.x".
            Regex.Replace(sqlCommand, @"@(?<name>\w[\.\w]*)", ParamMatched);
        }

        /// <summary>
        /// Initializes enumerator and formats parameters to SQLAdapter format
        /// </summary>
        /// <param name="sqlCommand">Reference to SQl Command to enumerate parameters and format parameter names in</param>
        public CommandParametersEnumerator(ref string sqlCommand)
        {
            // This rewrites each @name into a positional '?' and records the names in the same
            // order, so values must be supplied in that order.
            sqlCommand = Regex.Replace(sqlCommand, @"@(?<name>\w[\.\w]*)", ParamMatched);
        }

        private string ParamMatched(Match m)
        {
            _parNames.Add(m.Groups["name"].Value);
            return "?";
        }

        /// <summary>
        /// Returns enumerator for command parameters
        /// </summary>
        /// <returns>Enumerator that can be used in Foreach statement</returns>
        public IEnumerator GetEnumerator()
        {
            return _parNames.GetEnumerator();
        }
    }
}
