/*
 * Builds four localized $(...) tokens for graph series labels from TextManager.Current once, when
 * the static fields are first initialized; a later change of language does not alter them.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public struct GraphSeriesLabelFormatParameterNames
    {
        public static string ScenarioLabel = "$(" + TextManager.Current["graphSeriesLabelFormatParameterNames.scenario"] + ")";
        public static string FieldLabel = "$(" + TextManager.Current["graphSeriesLabelFormatParameterNames.field"] + ")";
        public static string ElementLabel = "$(" + TextManager.Current["graphSeriesLabelFormatParameterNames.element"] + ")";
        public static string ResponseLabel = "$(" + TextManager.Current["graphSeriesLabelFormatParameterNames.response"] + ")";
    }
}
