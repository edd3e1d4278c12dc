/*
 * Field names under which design standard definition values are looked up, used as the keys passed
 * to a manager's Field method. CriterionField maps to "TargetIDPair", the field whose values
 * GetDomainField reads as a pair of field name and alternative name.
 */
using System;

namespace Syrofen.DesignStandards
{
    public struct DesignStandardsFieldName
    {
        public static String Enabled { get { return "IsEnabled"; } }
        public static String StandardLabel { get { return "StandardLabel"; } }
        public static String MessageLevel { get { return "MessageLevel"; } }
        public static String ElementTypeID { get { return "ElementTypeID"; } }
        public static String QueryString { get { return "QueryString"; } }
        public static String Query { get { return "Query"; } }
        public static String CriterionField { get { return "TargetIDPair"; } }
        public static String ComparisonOperator { get { return "CriterionComparisonOperator"; } }
        public static String CriterionValue { get { return "CriterionValue"; } }
        public static String MinimumValue { get { return "MinimumValue"; } }
        public static String MaximumValue { get { return "MaximumValue"; } }
        public static String CriterionUnit { get { return "CriterionUnit"; } }
        public static String CriterionEnumValue { get { return "CriterionEnumValue"; } }
    }
}
