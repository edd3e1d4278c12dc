using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Syrofen.SCADA.Domain.Resources;

namespace Syrofen.SCADA.Domain
{
    /// <summary>
    /// Computes a derived signal from its formula, written in the expression syntax of a
    /// <see cref="DataColumn"/>: each formula parameter is a column of a one-row table, and the
    /// formula is the expression of the table's result column.
    /// </summary>
    public class DerivedFormulaHandler : IDerivedFormulaHandler
    {
        private const string ResultColumnName = "DerivedSignalValue";

        /// <summary>
        /// Quoted text, dates and numbers are matched only to be passed over; a name is a word that
        /// is not followed by an opening bracket (a function), or a name in [] or ``.
        /// </summary>
        private static readonly Regex ExpressionTokens = new Regex(
            @"'(?:[^']|'')*'|#[^#]*#|\[(?<name>(?:\\.|[^\]\\])*)\]|`(?<name>[^`]*)`|" +
            @"\d+(?:\.\d*)?(?:[eE][+-]?\d+)?|\.\d+(?:[eE][+-]?\d+)?|(?<name>(?>[\p{L}_][\p{L}\p{Nd}_]*))(?!\s*\()");

        private static readonly string[] ExpressionKeywords = { "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "TRUE", "FALSE" };

        private IFormulaExpressionData m_formulaExpressionData;
        private DataTable m_formulaTable;

        /// <param name="formulaExpressionData">The expression metadata of the derived signal, which
        /// is compiled on the first calculation unless CompileFormula is called first.</param>
        public DerivedFormulaHandler(IFormulaExpressionData formulaExpressionData)
        {
            m_formulaExpressionData = formulaExpressionData;
        }

        public void CompileFormula(IFormulaExpressionData data)
        {
            DataTable formulaTable = new DataTable();
            formulaTable.Locale = CultureInfo.InvariantCulture;
            foreach (IDerivedSignalFormulaParameter parameter in data.Parameters)
            {
                formulaTable.Columns.Add(parameter.ParameterName, typeof(double));
            }

            // A formula that does not parse, or names a column that is no parameter, throws here
            // (SyntaxErrorException, EvaluateException: both are DataExceptions).
            formulaTable.Columns.Add(ResultColumnName, typeof(double), data.Expression);
            formulaTable.Rows.Add(formulaTable.NewRow());

            m_formulaExpressionData = data;
            m_formulaTable = formulaTable;
        }

        public double CalculateSignalValue(IList<IDerivedSignalFormulaParameterValue> pVals)
        {
            if (m_formulaTable == null)
            {
                CompileFormula(m_formulaExpressionData);
            }

            DataRow formulaRow = m_formulaTable.Rows[0];

            // A parameter given no value is null, and so is a result that uses it (NaN).
            foreach (IDerivedSignalFormulaParameter parameter in m_formulaExpressionData.Parameters)
            {
                formulaRow[parameter.ParameterName] = DBNull.Value;
            }
            foreach (IDerivedSignalFormulaParameterValue parameterValue in pVals)
            {
                formulaRow[parameterValue.Parameter] = parameterValue.Value;
            }

            object result = formulaRow[ResultColumnName];
            return result is DBNull ? double.NaN : (double)result;
        }

        public bool Validate(out string message, Func<string, bool> signalChecker)
        {
            IList<IDerivedSignalFormulaParameter> parameters = m_formulaExpressionData.Parameters;
            List<string> namesInFormula = GetNamesInFormula(m_formulaExpressionData.Expression);

            List<string> usedParameters = parameters.Select(parameter => parameter.ParameterName)
                .Where(parameterName => namesInFormula.Contains(parameterName, StringComparer.OrdinalIgnoreCase)).ToList();

            // Wrong are the names the formula uses that are no parameter, the parameters it does
            // not use and the parameters whose signal does not exist.
            List<string> wrongParameters = namesInFormula
                .Where(name => !parameters.Any(parameter => string.Equals(parameter.ParameterName, name, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            wrongParameters.AddRange(parameters
                .Where(parameter => !usedParameters.Contains(parameter.ParameterName) || !signalChecker(parameter.SignalName))
                .Select(parameter => parameter.ParameterName));

            string formulaError = string.Empty;
            try
            {
                CompileFormula(m_formulaExpressionData);
            }
            catch (DataException e)
            {
                formulaError = e.Message + " ";
            }

            if (formulaError.Length == 0 && wrongParameters.Count == 0)
            {
                message = string.Empty;
                return true;
            }

            message = string.Format(CultureInfo.CurrentCulture, SyrofenStrings.DerivedFormulaHandler_Invalid, formulaError,
                "{" + string.Join(", ", usedParameters) + "}", string.Join(";", wrongParameters.Distinct()));
            return false;
        }

        /// <summary>
        /// The column names the expression refers to, each once, in the order they first appear.
        /// </summary>
        private static List<string> GetNamesInFormula(string expression)
        {
            return ExpressionTokens.Matches(expression).Cast<Match>()
                .Where(token => token.Groups["name"].Success)
                .Select(token => Regex.Replace(token.Groups["name"].Value, @"\\(.)", "$1"))
                .Where(name => !ExpressionKeywords.Contains(name, StringComparer.OrdinalIgnoreCase))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
