// The adapter's own SQL token types (Bentley.EC.SchemaMapping.SQLBuilder): a where clause kept as
// tokens (columns, property references, operators, values, brackets) so that property references can
// be resolved against a class mapping before it becomes SQL text with its values as parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Bentley.EC.SchemaMapping;

namespace Bentley.EC.SchemaMapping.SQLBuilder
{
    /// <summary>One token of a where clause.</summary>
    public abstract class Token
    {
    }

    /// <summary>A reference to a property ("Property" or "Schema:Class:Property"), resolved against a class mapping.</summary>
    public class PropertyMappingReferenceToken : Token
    {
        public PropertyMappingReferenceToken(string propertyName)
        {
            PropertyName = propertyName;
        }

        /// <summary>
        /// Stored exactly as given, either bare or in the three-part Schema:Class:Property form;
        /// ToSql refuses to emit this token, so it must be replaced before the sequence becomes
        /// SQL.
        /// </summary>
        public string PropertyName { get; private set; }

        public override string ToString()
        {
            return "[" + PropertyName + "]";
        }
    }

    /// <summary>A table column.</summary>
    public class TableColumnToken : Token
    {
        public TableColumnToken(TableColumn column)
        {
            Column = column;
        }

        /// <summary>
        /// ToSql writes this column through builder.QuoteColumn, while ToString writes the unquoted
        /// FullName.
        /// </summary>
        public TableColumn Column { get; private set; }

        public override string ToString()
        {
            return Column.FullName;
        }
    }

    /// <summary>A comparison operator.</summary>
    public class RelationalOperatorToken : Token
    {
        public RelationalOperatorToken(ValueComparisonOperation op)
        {
            Operator = op;
        }

        public ValueComparisonOperation Operator { get; private set; }

        /// <summary>
        /// Throws SQLStatementBuilderException for any operation outside the eleven listed, so a
        /// new ValueComparisonOperation member needs a case here before ToSql can emit it.
        /// </summary>
        public string Sql
        {
            get
            {
                switch (Operator)
                {
                    case ValueComparisonOperation.EqualsValue: return "=";
                    case ValueComparisonOperation.NotEqualsValue: return "<>";
                    case ValueComparisonOperation.EqualsValueList: return "IN";
                    case ValueComparisonOperation.NotEqualsValueList: return "NOT IN";
                    case ValueComparisonOperation.LessThan: return "<";
                    case ValueComparisonOperation.LessOrEqual: return "<=";
                    case ValueComparisonOperation.GreaterThan: return ">";
                    case ValueComparisonOperation.GreaterOrEqual: return ">=";
                    case ValueComparisonOperation.Like: return "LIKE";
                    // These two complete the comparison on their own; ToSql only adds a '?' where
                    // a values token actually follows.
                    case ValueComparisonOperation.IsNull: return "IS NULL";
                    case ValueComparisonOperation.IsNotNull: return "IS NOT NULL";
                    default: throw new SQLStatementBuilderException("Unknown comparison " + Operator);
                }
            }
        }

        /// <summary>
        /// True only for the two list operations; ToSql uses it to choose between a bracketed list
        /// of placeholders and a single one for the next values token.
        /// </summary>
        public bool TakesList
        {
            get { return Operator == ValueComparisonOperation.EqualsValueList || Operator == ValueComparisonOperation.NotEqualsValueList; }
        }

        public override string ToString()
        {
            return Sql;
        }
    }

    /// <summary>The values an operator compares with (one, or a list for IN).</summary>
    public class ValuesListToken : Token
    {
        /// <summary>
        /// Holds one value for a plain comparison or every entry for IN / NOT IN; Values hands out
        /// this same list, so adding through it changes the token.
        /// </summary>
        private readonly List<object> m_values = new List<object>();

        public ValuesListToken()
        {
        }

        public ValuesListToken(IEnumerable values)
        {
            // Copies each element into the token's own list, so later changes to the source
            // collection don't reach the token.
            foreach (object value in values)
                m_values.Add(value);
        }

        public List<object> Values
        {
            get { return m_values; }
        }

        public override string ToString()
        {
            List<string> texts = new List<string>();
            foreach (object value in m_values)
                texts.Add(value is string ? "'" + value + "'" : Convert.ToString(value, CultureInfo.InvariantCulture));
            return "(" + string.Join(", ", texts.ToArray()) + ")";
        }
    }

    /// <summary>A parameter that takes the value of a column from the instance being written.</summary>
    public class ColumnValueReferenceToken : Token
    {
        public ColumnValueReferenceToken(TableColumn referencedColumn)
        {
            ReferencedColumn = referencedColumn;
        }

        public TableColumn ReferencedColumn { get; private set; }

        public override string ToString()
        {
            // Gives {FullName}, or {} when no column is set; ToSql has no branch of its own for
            // this token, so this same text goes into the SQL.
            return "{" + (ReferencedColumn == null ? string.Empty : ReferencedColumn.FullName) + "}";
        }
    }

    /// <summary>AND, OR or NOT.</summary>
    public class LogicalOperatorToken : Token
    {
        public LogicalOperatorToken(string op)
        {
            // Any string is accepted and written verbatim by both ToSql and ToString.
            Operator = op;
        }

        public string Operator { get; private set; }

        public override string ToString()
        {
            return Operator;
        }
    }

    /// <summary>An opening or closing bracket.</summary>
    public class BracketToken : Token
    {
        public BracketToken(bool open)
        {
            Open = open;
        }

        public bool Open { get; private set; }

        public override string ToString()
        {
            return Open ? "(" : ")";
        }
    }

    /// <summary>A where clause as a sequence of tokens.</summary>
    public class TokenSequence
    {
        /// <summary>
        /// The list order is the clause order, and ToSql walks it from first to last.
        /// </summary>
        private readonly List<Token> m_tokens = new List<Token>();

        public int Length
        {
            get { return m_tokens.Count; }
        }

        public Token this[int index]
        {
            get { return m_tokens[index]; }
        }

        public void AppendToken(Token token)
        {
            m_tokens.Add(token);
        }

        public void AppendSequence(TokenSequence sequence)
        {
            // A null sequence is ignored; the other sequence's token objects are added, not
            // copied, so both sequences then share them.
            if (sequence != null)
                m_tokens.AddRange(sequence.m_tokens);
        }

        public void AppendOpenBracket()
        {
            m_tokens.Add(new BracketToken(true));
        }

        public void AppendCloseBracket()
        {
            m_tokens.Add(new BracketToken(false));
        }

        public void AppendTableColumn(TableColumn column)
        {
            m_tokens.Add(new TableColumnToken(column));
        }

        public void AppendPropertyReference(string propertyName)
        {
            m_tokens.Add(new PropertyMappingReferenceToken(propertyName));
        }

        public void AppendRelationalOperator(ValueComparisonOperation op)
        {
            m_tokens.Add(new RelationalOperatorToken(op));
        }

        public void AppendValue(object value)
        {
            // Even a single value is wrapped in a ValuesListToken, and ToSql emits it as one '?'
            // unless the preceding operator takes a list.
            ValuesListToken token = new ValuesListToken();
            token.Values.Add(value);
            m_tokens.Add(token);
        }

        public void AppendValues(IEnumerator values)
        {
            ValuesListToken token = new ValuesListToken();
            // Reads from the enumerator's current position to its end without resetting it, so an
            // already advanced enumerator adds only the rest, and an empty one gives a token with
            // no values.
            while (values.MoveNext())
                token.Values.Add(values.Current);
            m_tokens.Add(token);
        }

        public void AppendLogicalOperator(string op)
        {
            m_tokens.Add(new LogicalOperatorToken(op));
        }

        /// <summary>ORs a bracketed condition onto the sequence.</summary>
        public void OrWhere(TokenSequence condition)
        {
            // A null or empty condition leaves the sequence unchanged, so no dangling OR or empty
            // brackets are written.
            if (condition == null || condition.Length == 0)
                return;
            // OR goes in only when something precedes it; the brackets stop an AND in the
            // condition from binding across the OR: a = ? plus b = ? AND c = ? reads a = ? OR (b =
            // ? AND c = ?).
            if (m_tokens.Count > 0)
                AppendLogicalOperator("OR");
            AppendOpenBracket();
            AppendSequence(condition);
            AppendCloseBracket();
        }

        /// <summary>
        /// The SQL text of the sequence, with each value as a '?' parameter added to parameters. Property
        /// references must have been resolved against a class mapping first.
        /// </summary>
        public string ToSql(SQLStatementBuilder builder, List<object> parameters)
        {
            // The text is built in one pass, and the first unresolved property reference aborts it
            // with SQLStatementBuilderException; parameters then still hold whatever values were
            // added before that token.
            StringBuilder sql = new StringBuilder();
            // The latest relational operator decides how each values token is written, and it
            // stays in effect across logical operators and brackets until another relational
            // operator replaces it.
            RelationalOperatorToken lastOperator = null;
            foreach (Token token in m_tokens)
            {
                // A space separates tokens except before a closing bracket and after an opening
                // one, so the output reads (a = ?) rather than ( a = ? ).
                if (sql.Length > 0 && !(token is BracketToken && !((BracketToken)token).Open) && sql[sql.Length - 1] != '(')
                    sql.Append(' ');
                if (token is TableColumnToken)
                    sql.Append(builder.QuoteColumn(((TableColumnToken)token).Column));
                else if (token is RelationalOperatorToken)
                {
                    lastOperator = (RelationalOperatorToken)token;
                    sql.Append(lastOperator.Sql);
                }
                else if (token is ValuesListToken)
                {
                    List<object> values = ((ValuesListToken)token).Values;
                    if (lastOperator != null && lastOperator.TakesList)
                    {
                        // For IN with three values this writes (?, ?, ?) and adds all three values
                        // to parameters in the same order, keeping placeholders and parameters
                        // aligned; an empty list writes ().
                        sql.Append('(');
                        for (int i = 0; i < values.Count; i++)
                            sql.Append(i == 0 ? "?" : ", ?");
                        sql.Append(')');
                        parameters.AddRange(values);
                    }
                    else
                    {
                        // Any other operator, or none before it, gets one '?' bound to the first
                        // value; an empty token binds null and any extra values are left out.
                        sql.Append('?');
                        parameters.Add(values.Count > 0 ? values[0] : null);
                    }
                }
                else if (token is PropertyMappingReferenceToken)
                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "The reference to the property {0} has not been resolved against a class mapping.", ((PropertyMappingReferenceToken)token).PropertyName));
                else
                    sql.Append(token.ToString());
            }
            return sql.ToString();
        }

        public override string ToString()
        {
            // Joins each token's own text with single spaces, with values inline instead of as
            // parameters, and accepts property references that are still unresolved.
            List<string> texts = new List<string>();
            foreach (Token token in m_tokens)
                texts.Add(token.ToString());
            return string.Join(" ", texts.ToArray());
        }
    }
}
