/*
 * Builds SQL text for reading SCADA signals from database tables by concatenating keyword,
 * punctuation and placeholder strings into statement templates. The templates are not valid SQL as
 * they stand: identifiers sit between the %PREFIX% and %SUFFIX% markers, and table, column and
 * window slots are @-tokens that have to be replaced first. Two table layouts are covered: one row
 * per sample with name, value, time stamp and questionable columns, and an MVPR layout where the
 * requested signals are selected as columns. For each layout there are historical queries over a
 * time window and real-time queries that keep only the latest rows.
 */
namespace Syrofen.SCADA.Domain
{
    public class SQLConstants
    {
        // SQL KEYWORDS
        public static readonly string SELECT = "select";
        public static readonly string DISTINCT = "distinct";
        public static readonly string FROM = "from";
        public static readonly string MIN = "Min";
        public static readonly string MAX = "Max";
        public static readonly string AS = "as";
        public static readonly string GROUPBY = "group by";
        public static readonly string WHERE = "where";
        public static readonly string AND = "and";
        public static readonly string INNERJOIN = "inner join";
        public static readonly string IN = "in";
        public static readonly string ON = "on";
        public static readonly string OR = "or";
        public static readonly string ID = "ID";

        public static readonly string REAL_TIME_QUERY_WITH_PERIOD = "rtq.";
        public static readonly string REAL_TIME_QUERY = "rtq";
        public static readonly string REAL_TIME_QUERY_INNER_JOIN_LABEL = "groupedrtq";
        public static readonly string REAL_TIME_QUERY_INNER_JOIN_LABEL_WITH_PERIOD = "groupedrtq.";
        /// <summary>
        /// Names given to the computed Max columns so that a join condition can refer to them.
        /// </summary>
        public static readonly string MAX_DATE_TIME_LABEL = "rt_maxdatetime_";
        public static readonly string MAX_ID_COLUMN_LABEL = "rt_maxidcolumn_";

        public static readonly string COMMA = ",";
        public static readonly string EQUALS = "=";
        public static readonly string LESSOREQUAL = "<=";
        public static readonly string GREATEROREQUAL = ">=";
        public static readonly string SPACE = " ";
        public static readonly string OPEN_BRACKET = "(";
        public static readonly string CLOSE_BRACKET = ")";
        public static readonly string ASTERISK = "*";
        public static readonly string SINGLEQUOTE = "'";

        /// <summary>
        /// These @-tokens stand for the table and its column names and sit inside the identifier
        /// markers, unlike the window bounds further down.
        /// </summary>
        public static readonly string AMPERSAND = "@";
        public static readonly string TABLENAME = AMPERSAND + "tablename";
        public static readonly string NAME = AMPERSAND + "name";
        public static readonly string VALUE = AMPERSAND + "value";
        public static readonly string DATETIMESTAMP = AMPERSAND + "datetimestamp";
        public static readonly string QUESTIONABLE = AMPERSAND + "questionable";

        public static readonly string PREFIX = "%PREFIX%";
        public static readonly string SUFFIX = "%SUFFIX%";

        public static readonly string REQUESTED_SIGNALS_RAW = "requestedsignals";
        public static readonly string REQUESTED_SIGNALS_RAW_WITH_OR = REQUESTED_SIGNALS_RAW + "_or";
        public static readonly string REQUESTED_SIGNALS = AMPERSAND + REQUESTED_SIGNALS_RAW;
        public static readonly string REALTIME_REQUESTED_SIGNALS = AMPERSAND + REAL_TIME_QUERY_WITH_PERIOD + REQUESTED_SIGNALS_RAW;
        public static readonly string STARTDATETIMESTAMP = AMPERSAND + "startdatetime";
        public static readonly string ENDDATETIMESTAMP = AMPERSAND + "enddatetime";

        public static readonly string WHERE_CLAUSE_JOINER = SPACE + IN + SPACE + OPEN_BRACKET;
        public static readonly string WHERE_CLAUSE_END = CLOSE_BRACKET + SPACE;

        // SQL QUERIES AND STATEMENTS
        public static readonly string BASE_AVAILABLE_SIGNALS_STATEMENT = SELECT + SPACE + DISTINCT + SPACE + PREFIX + NAME + SUFFIX + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX;
        /// <summary>
        /// Reads every column, since in the MVPR layout the signals are columns rather than values
        /// of a name column.
        /// </summary>
        public static readonly string BASE_AVAILABLE_SIGNALS_STATEMENT_MVPR = SELECT + SPACE + ASTERISK + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX;

        public static readonly string HISTORICAL_DATETIME_RANGE_CONDITION =
                OPEN_BRACKET + OPEN_BRACKET + PREFIX + DATETIMESTAMP + SUFFIX + GREATEROREQUAL + STARTDATETIMESTAMP + CLOSE_BRACKET + SPACE +
                    AND + SPACE + OPEN_BRACKET + PREFIX + DATETIMESTAMP + SUFFIX + LESSOREQUAL + ENDDATETIMESTAMP + CLOSE_BRACKET + CLOSE_BRACKET;

        /// <summary>
        /// Returns name, value, time stamp and questionable for the requested names inside the
        /// window; the text ends in a space, so a clause can be appended directly.
        /// </summary>
        public static readonly string BASE_SELECT_STATEMENT_HISTORICAL = SELECT + SPACE + PREFIX + NAME + SUFFIX + COMMA +
                                                                        PREFIX + VALUE + SUFFIX + COMMA + PREFIX + DATETIMESTAMP + SUFFIX + COMMA +
                                                                        PREFIX + QUESTIONABLE + SUFFIX + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX + SPACE + WHERE + SPACE +
                                                                        PREFIX + NAME + SUFFIX + WHERE_CLAUSE_JOINER + REQUESTED_SIGNALS + WHERE_CLAUSE_END + SPACE + AND + SPACE +
                                                                        HISTORICAL_DATETIME_RANGE_CONDITION + SPACE;

        /// <summary>
        /// No name filter here, because each MVPR row holds every signal column.
        /// </summary>
        public static readonly string BASE_SELECT_STATEMENT_MVPR = SELECT + SPACE + REQUESTED_SIGNALS + COMMA +
                                                                  PREFIX + DATETIMESTAMP + SUFFIX + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX + SPACE + WHERE + SPACE +
                                                                  HISTORICAL_DATETIME_RANGE_CONDITION;

        /// <summary>
        /// The leading comma lets this follow the name column directly in a select list.
        /// </summary>
        public static readonly string COMMA_MAX_DATETIME_AS_RTMAXDATETIME = COMMA + SPACE + MAX + OPEN_BRACKET + PREFIX + DATETIMESTAMP + SUFFIX +
                                                                           CLOSE_BRACKET + SPACE + AS + SPACE + MAX_DATE_TIME_LABEL + SPACE;

        private static readonly string BASE_SELECT_STATEMENT_REALTIME_INNER_JOIN = SELECT + SPACE + PREFIX + NAME + SUFFIX +
                                                                                  COMMA_MAX_DATETIME_AS_RTMAXDATETIME + FROM + SPACE + PREFIX + TABLENAME + SUFFIX + SPACE + GROUPBY + SPACE + PREFIX + NAME + SUFFIX;

        /// <summary>
        /// Keeps only the outer row whose time stamp equals its signal's maximum.
        /// </summary>
        public static readonly string INNER_JOIN_DATETIME_EQUALITY = AND + SPACE + REAL_TIME_QUERY_WITH_PERIOD + PREFIX + DATETIMESTAMP + SUFFIX + SPACE + EQUALS +
                                                                     SPACE + REAL_TIME_QUERY_INNER_JOIN_LABEL_WITH_PERIOD + PREFIX + MAX_DATE_TIME_LABEL + SUFFIX;

        /// <summary>
        /// Returns the latest row of each requested signal by joining the table to its per-name
        /// maximum on both name and time stamp. Example: rows A at 10:00, A at 10:05 and B at 10:00
        /// yield A at 10:05 and B at 10:00; two A rows sharing the latest time would both come
        /// back.
        /// </summary>
        public static readonly string BASE_SELECT_STATEMENT_REALTIME = SELECT + SPACE + REAL_TIME_QUERY_WITH_PERIOD + ASTERISK + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX +
                                                                      SPACE + REAL_TIME_QUERY + SPACE + INNERJOIN + SPACE + OPEN_BRACKET + BASE_SELECT_STATEMENT_REALTIME_INNER_JOIN + CLOSE_BRACKET + SPACE +
                                                                      REAL_TIME_QUERY_INNER_JOIN_LABEL + SPACE + ON + SPACE + REAL_TIME_QUERY_WITH_PERIOD + PREFIX + NAME + SUFFIX + SPACE + EQUALS + SPACE + REAL_TIME_QUERY_INNER_JOIN_LABEL_WITH_PERIOD + PREFIX + NAME + SUFFIX +
                                                                      SPACE + INNER_JOIN_DATETIME_EQUALITY + SPACE + WHERE + SPACE + REAL_TIME_QUERY_WITH_PERIOD + PREFIX + NAME + SUFFIX + WHERE_CLAUSE_JOINER + REALTIME_REQUESTED_SIGNALS + WHERE_CLAUSE_END;

        private static readonly string BASE_SELECT_STATEMENT_REALTIME_INNER_JOIN_MVPR = SELECT + SPACE + MAX + OPEN_BRACKET + PREFIX + DATETIMESTAMP + SUFFIX + CLOSE_BRACKET + SPACE + AS + SPACE +
                                                                                       MAX_DATE_TIME_LABEL + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX;

        /// <summary>
        /// Returns the row or rows carrying the table's single latest time stamp, across all
        /// signals.
        /// </summary>
        public static readonly string BASE_SELECT_STATEMENT_REALTIME_MVPR = SELECT + SPACE + REAL_TIME_QUERY_WITH_PERIOD + ASTERISK + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX +
                                                                           SPACE + REAL_TIME_QUERY + SPACE + INNERJOIN + SPACE + OPEN_BRACKET + BASE_SELECT_STATEMENT_REALTIME_INNER_JOIN_MVPR + CLOSE_BRACKET + SPACE +
                                                                           REAL_TIME_QUERY_INNER_JOIN_LABEL + SPACE + ON + SPACE + REAL_TIME_QUERY_WITH_PERIOD + PREFIX + DATETIMESTAMP + SUFFIX + SPACE + EQUALS + SPACE + REAL_TIME_QUERY_INNER_JOIN_LABEL_WITH_PERIOD + PREFIX + MAX_DATE_TIME_LABEL + SUFFIX;

        /// <summary>
        /// Maximum of a column literally named ID, which has no @ and so is not a token.
        /// </summary>
        private static readonly string BASE_SELECT_STATEMENT_REALTIME_INNER_JOIN_NOTIMESTAMP_MVPR = SELECT + SPACE + MAX + OPEN_BRACKET + PREFIX + ID + SUFFIX + CLOSE_BRACKET + SPACE + AS + SPACE +
                                                                                                   MAX_ID_COLUMN_LABEL + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX;

        /// <summary>
        /// Picks the row with the highest ID, for tables that have no time stamp to order by.
        /// </summary>
        public static readonly string BASE_SELECT_STATEMENT_REALTIME_NOTIMESTAMP_MVPR = SELECT + SPACE + REAL_TIME_QUERY_WITH_PERIOD + ASTERISK + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX +
                                                                                       SPACE + REAL_TIME_QUERY + SPACE + INNERJOIN + SPACE + OPEN_BRACKET + BASE_SELECT_STATEMENT_REALTIME_INNER_JOIN_NOTIMESTAMP_MVPR + CLOSE_BRACKET + SPACE +
                                                                                       REAL_TIME_QUERY_INNER_JOIN_LABEL + SPACE + ON + SPACE + REAL_TIME_QUERY_WITH_PERIOD + PREFIX + ID + SUFFIX + SPACE + EQUALS + SPACE + REAL_TIME_QUERY_INNER_JOIN_LABEL_WITH_PERIOD + PREFIX + MAX_ID_COLUMN_LABEL + SUFFIX;

        /// <summary>
        /// With neither time stamp nor ID, the whole table is read; the text equals
        /// BASE_AVAILABLE_SIGNALS_STATEMENT_MVPR.
        /// </summary>
        public static readonly string BASE_SELECT_STATEMENT_REALTIME_NOTIMESTAMP_NOID_MVPR = SELECT + SPACE + ASTERISK + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX;

        /// <summary>
        /// One row with the earliest and latest time stamp in the table.
        /// </summary>
        public static readonly string BASE_HISTORICALDATETIMERANGE_SELECT_STATEMENT = SELECT + SPACE + MIN + OPEN_BRACKET + PREFIX + DATETIMESTAMP + SUFFIX + CLOSE_BRACKET + COMMA +
                                                                                      MAX + OPEN_BRACKET + PREFIX + DATETIMESTAMP + SUFFIX + CLOSE_BRACKET + SPACE + FROM + SPACE + PREFIX + TABLENAME + SUFFIX;

        private SQLConstants()
        {
        }
    }
}
