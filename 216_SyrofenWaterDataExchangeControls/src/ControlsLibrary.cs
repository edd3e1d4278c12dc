/*
 * Shared helpers for reading and writing EPANET-style logical control text: converting between
 * element-type keywords and domain element types, formatting and parsing clock and elapsed times,
 * quoting and unquoting labels, and mapping comparison operators to their symbols.
 * IsActionValidForComposite loads the parent-child links between composite actions from the domain
 * data set and hands them to IsCircularReference, which walks ancestors breadth first. Small
 * classes at the end hold the edge type and the section names, reference prefixes and keywords
 * used in that text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.DataExchange.Controls
{
   /// <summary>
   /// Contains "static" utility functions that don't belong in another class.
   /// </summary>
   public class ControlsLibrary
   {
      #region Constant Strings

      /// <summary>
      /// Escaping pairs used by GetEscapedString and GetUnescapedString: a backslash becomes two
      /// backslashes and a quote becomes backslash-quote.
      /// </summary>
      private const string SPACE = " ";
      private const string QUOTE = "\"";
      private const string BACKSLASH = "\\";
      private const string ESCAPED_BACKSLASH = @"\\";
      private const string ESCAPED_QUOTE = @"\""";

      #endregion

      #region Public Methods
      
      /// <summary>
      /// Determines if:  Adding <paramref name="childActionID"/>
      /// to the list of child actions of <paramref name="compositeActionID"/>
      /// would result in a circular reference (i.e. a cycle).
      /// 
      /// Precondition:  There are no cycles in the DomainDataSet
      /// </summary>
      /// <param name="domainDataSet"></param>
      /// <param name="compositeActionID">Domain ID of parent action</param>
      /// <param name="childActionID">Domain ID of child action</param>
      /// <returns></returns>
      public static bool IsActionValidForComposite(IDomainDataSet domainDataSet, int compositeActionID, int childActionID)
      {
         List<ParentChildEdge> edges;

         SortContextCollection sortFields = new SortContextCollection();
         // The filter starts with one condition, ControlActionType equal to composite, so the
         // first selection yields the IDs of every composite action.
         FilterContextCollection filterFields = new FilterContextCollection(3);
         ISupportElementManager supportManagers = domainDataSet.SupportElementManager(
            (int) SupportElementType.IdahoControlActionElementManager);
         IField actionType = supportManagers.SupportElementField("ControlActionType");
         filterFields.Add(new FilterContext(actionType, ComparisonOperator.EqualTo, (int) ControlActionTypeEnum.CompositeActionType));

         using (IHmIDDelayedCollection compositeActions = supportManagers.SelectElementIDs(sortFields, filterFields))
         {
            string csvCompositeActions = StringLibrary.ToCsv(compositeActions);

            // Restricts the cross-element list to rows whose child is itself a composite action,
            // so each edge links two composites.
            StringBuilder sqlFilter = new StringBuilder();
            sqlFilter.Append("ActionCollection_ControlAction");
            sqlFilter.Append(" IN (");
            sqlFilter.Append(StringLibrary.ToCsv(compositeActions));
            sqlFilter.Append(")");

            ICrossElementFieldListManager list = supportManagers.CrossElementFieldListManager(
               "ActionCollection", new SortContextCollection(), new FilterContextCollection());

            IField parentField = list.Field("ElementID");
            IField childField = list.Field("ActionCollection_ControlAction");

            // Child values are references, so they are read through a ReferenceField to get the
            // referenced action's ID.
            ReferenceField referenceField = new ReferenceField(childField as IEditField);

            // The same filter collection is reused: cleared, then limited to rows whose parent is
            // in the composite set plus the SQL condition on the child column, whose name is
            // mapped to its field so the filter text can be resolved.
            filterFields.Clear();
            filterFields.IdsToFilter = (HmIDCollection) compositeActions;
            filterFields.AdditionalFilterSQL = sqlFilter.ToString();
            filterFields.AdditionalFilterStringToFieldsMap.Add(childField.Name, childField);

            list.Reload(sortFields, filterFields);

            edges = new List<ParentChildEdge>(compositeActions.Count);

            // Reads rows by index until the parent field returns DBNull, which marks the end of
            // the loaded list; each row becomes one parent-to-child edge.
            for (int index = 0; parentField.GetValue(index) != DBNull.Value; index++)
            {
               int parent = (int) parentField.GetValue(index);
               int child = (int) referenceField.GetValue(index);
               ParentChildEdge edge = new ParentChildEdge(parent, child);

               edges.Add(edge);
            }
         }

         return !IsCircularReference(edges, compositeActionID, childActionID);
      }

      /// <summary>
      /// Walks upward from parent through its ancestors, breadth first, starting from the proposed
      /// edge parent-&gt;suggestedChild; finding suggestedChild as parent or any ancestor means the
      /// new edge would close a cycle, and a parent equal to suggestedChild returns true at once.
      /// Example: with edges A-&gt;B and B-&gt;C, adding A under C visits C, then B through
      /// B-&gt;C, then A through A-&gt;B, and returns true. No visited set is kept, so the walk
      /// relies on the existing edges being acyclic.
      /// </summary>
      internal static bool IsCircularReference(IEnumerable<ParentChildEdge> edges, int parent, int suggestedChild)
      {
         Queue<ParentChildEdge> toBreadthSearch = new Queue<ParentChildEdge>();
         toBreadthSearch.Enqueue(new ParentChildEdge(parent, suggestedChild));

         while (toBreadthSearch.Count > 0)
         {
            int currParent = toBreadthSearch.Dequeue().Parent;

            if (currParent == suggestedChild)
            {
               return true;
            }

            // Enqueues each edge whose child is the current node, that is, each of its parents;
            // all edges are scanned again for every node visited.
            foreach (ParentChildEdge edge in edges.Where(s => s.Child == currParent))
            {
               toBreadthSearch.Enqueue(edge);
            }
         }

         return false;
      }

      /// <summary>
      /// Truncates to whole seconds, splits off whole hours and rounds the remainder to minutes.
      /// Example: 5430.7 s becomes 5430, giving 1 hour and 1830 s, which is 30.5 minutes;
      /// Math.Round rounds half to even, so the result is 1:30.
      /// </summary>
      internal static string FormatTimeInSeconds(double seconds)
      {
         int totalSeconds = (int) seconds;
         int hours = totalSeconds / StandardConversionFactor.SecondsPerHour;
         int minutes = (int) Math.Round((totalSeconds - hours * StandardConversionFactor.SecondsPerHour)/(double) StandardConversionFactor.SecondsPerMinute);

         return string.Format(CultureInfo.InvariantCulture, "{0}:{1:D2}", hours, minutes);
      }

      /// <summary>
      /// The hour has no leading zero and the minutes two digits, so 14:05 becomes "2:05 PM".
      /// </summary>
      internal static string FormatClockTime(DateTime clockTime)
      {
         // Uses the invariant culture, so the AM/PM designator is always AM or PM.
         return clockTime.ToString("h:mm tt", CultureInfo.InvariantCulture); // returns AM or PM
      }
      
      /// <summary>
      /// Translates a CompareOperatorEnum value into its operator text; any other value throws
      /// IndexOutOfRangeException with the value in the message.
      /// </summary>
      internal static string GetLogicalConditionComparisonOperator(int comparisonOperator)
      {
         switch (comparisonOperator)
         {
            case (int) CompareOperatorEnum.EqualsType:
               return "=";
            case (int) CompareOperatorEnum.GreaterThanType:
               return ">";
            case (int) CompareOperatorEnum.GreaterThanEqualType:
               return ">=";
            case (int) CompareOperatorEnum.LessThanType:
               return "<";
            case (int) CompareOperatorEnum.LessThanEqualType:
               return "<=";
            case (int) CompareOperatorEnum.NotEqualType:
               return "<>";
            default:
               throw new IndexOutOfRangeException(
                  string.Format(SyrofenStrings.UnassignedOrInvalidComparisonOperatorError, comparisonOperator));
         }
      }

      /// <summary>
      /// Gets the name of the INP section that the DomainType should be written to.
      /// i.e. for control objects returns "LOGICALCONTROLS"
      /// </summary>
      /// <param name="type">Domain element type</param>
      /// <param name="subType"></param>
      /// <returns></returns>
      internal static string GetSectionNameForSupportElementType(SupportElementType type, string subType)
      {
         // All three control element types share the one LOGICALCONTROLS section; any other type
         // throws IndexOutOfRangeException.
         if (type == SupportElementType.IdahoControlActionElementManager ||
            type == SupportElementType.IdahoControlConditionElementManager || type == SupportElementType.IdahoLogicalControlSetElementManager)
         {
            return StandardSectionName.LogicalControls;
         }

         throw new IndexOutOfRangeException();
      }

      /// <summary>
      /// Parses a time into hours, accepting h:mm, h:mm:ss or a whole or decimal number, each
      /// optionally followed by one space and AM or PM; the text is upper-cased first, so am and pm
      /// match too. Example: "2:30 PM" gives hours 2 and minutes 30, PM adds 12, and the result is
      /// 14.5; "1:02:30" gives 1 + 2/60 + 30/3600, about 1.0417.
      /// </summary>
      internal static double GetTimeInHours(string timeInEpanetFormat)
      {
         string upperTimeStr = timeInEpanetFormat.ToUpper();

         // Index of the first colon; when present, the text before it must be an integer, or
         // int.Parse throws FormatException.
         int startHours = upperTimeStr.IndexOf(':');
         int hours = 0;
         int minutes = 0;
         // Marks where the numeric part ends; the AM/PM check after the branches reads whatever
         // starts one position past it.
         int endTimeStringIndex = upperTimeStr.Length;
         int seconds = 0;

         if (startHours > -1)
         {
            hours = int.Parse(upperTimeStr.Substring(0, startHours));

            //Look for ":" for seconds.
            int startMinutes = upperTimeStr.IndexOf(':', startHours + 1);

            if (startMinutes > -1)
            {
               //Found ":". Get Minutes & Seconds
               minutes =
                  int.Parse(upperTimeStr.Substring(startHours + 1, startMinutes - startHours - 1));

               //Check for Epanet Day parsing
               endTimeStringIndex = upperTimeStr.IndexOf(' ');
               // No space means the seconds run to the end of the string.
               endTimeStringIndex = endTimeStringIndex < 0 ? upperTimeStr.Length : endTimeStringIndex;

               seconds = int.Parse(upperTimeStr.Substring(startMinutes + 1, endTimeStringIndex - startMinutes - 1));
            }
            else
            {
               //No seconds,
               endTimeStringIndex = upperTimeStr.IndexOf(' ');
               endTimeStringIndex = endTimeStringIndex < 0 ? upperTimeStr.Length : endTimeStringIndex;

               // Minutes run from after the colon to the space or the string end, so "2:30 PM"
               // yields "30".
               minutes = int.Parse(upperTimeStr.Substring(startHours + 1, endTimeStringIndex - startHours - 1));
            }
         }
         else if (!int.TryParse(upperTimeStr, out hours))
         {
            // Reached only when the text has no colon and is not a bare integer; the failed
            // TryParse has set hours to 0.
            int offset = upperTimeStr.IndexOf(' ');

            // check for AM/PM
            if (offset > -1)
            {
               endTimeStringIndex = offset;

               string number = upperTimeStr.Substring(0, offset);
               double parsedDouble;
               // A decimal before the space, such as "7.5 PM", is returned here directly as 19.5,
               // bypassing the 12 o'clock handling below; a whole number such as "8 PM" fails this
               // test and falls through with hours set to 8, ending as 20.
               if (!int.TryParse(number, out hours) &&
                   double.TryParse(number, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedDouble))
               {
                  if (endTimeStringIndex < upperTimeStr.Length - 1)
                  {
                     if (upperTimeStr.Substring(endTimeStringIndex + 1).Equals("PM"))
                     {
                        parsedDouble += 12;
                     }
                  }

                  return parsedDouble;
               }
            }
            else
            {
               double parsedDayDouble;
               // A bare decimal such as "1.5" is returned unchanged.
               if (double.TryParse(upperTimeStr, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedDayDouble))
               {
                  return parsedDayDouble;
               }
            }
         }

         if (endTimeStringIndex < upperTimeStr.Length - 1) // if there's meat at the end, better check if it's AM or PM:
         {
            if (upperTimeStr.Substring(endTimeStringIndex + 1).Equals("PM"))
            {
               // PM adds 12 except at 12 PM, which stays 12; any other suffix, such as AM, turns
               // 12 into 0, so "12:15 AM" gives 0.25.
               hours += hours == 12 ? 0 : 12;
            }
            else if (hours == 12)
            {
               hours = 0;
            }
         }

         // Minutes divide by 60 and seconds by 3600 to turn both into hours. Text with no colon
         // that parses as no number arrives here with hours at 0, so it yields 0, or 12 with a PM
         // suffix.
         double epanetDay = (hours) + ((double) minutes/StandardConversionFactor.SecondsPerMinute)
            + ((double) seconds/StandardConversionFactor.SecondsPerHour);

         // Do not convert Epanet Day to Hours
         return epanetDay;
      }
      
      /// <summary>
      /// Maps an upper-case type keyword to its domain element type; LINK and PIPE both give pipes,
      /// and matching is exact, so lower-case or unknown keywords throw ArgumentException.
      /// </summary>
      internal static DomainElementType GetActionDomainElementType(string upperTypeName)
      {
         switch (upperTypeName)
         {
            case "NODE":
               return DomainElementType.BaseIdahoNodeElementManager;

            case "JUNCTION":
               return DomainElementType.IdahoJunctionElementManager;

            case "HYDRANT":
               return DomainElementType.IdahoHydrantElementManager;

            case "TANK":
               return DomainElementType.IdahoTankElementManager;

            case "LINK":
            case "PIPE":
               return DomainElementType.IdahoPipeElementManager;

            case "PUMP":
               return DomainElementType.BasePump;

            case "VALVE":
               return DomainElementType.BaseValveElementManager;

            case "RESERVOIR":
               return DomainElementType.IdahoReservoirElementManager;

            default:
               throw new ArgumentException();
         }
      }

      /// <summary>
      /// Same mapping as for actions: PUMP resolves to the base pump type of the water model.
      /// </summary>
      internal static DomainElementType GetConditionDomainElementType(string upperTypeName)
      {
         switch (upperTypeName)
         {
            case "NODE":
               return DomainElementType.BaseIdahoNodeElementManager;

            case "JUNCTION":
               return DomainElementType.IdahoJunctionElementManager;

            case "HYDRANT":
               return DomainElementType.IdahoHydrantElementManager;

            case "TANK":
               return DomainElementType.IdahoTankElementManager;

            case "LINK":
            case "PIPE":
               return DomainElementType.IdahoPipeElementManager;

            case "PUMP":
               return DomainElementType.BasePump;

            case "VALVE":
               return DomainElementType.BaseValveElementManager;

            case "RESERVOIR":
               return DomainElementType.IdahoReservoirElementManager;

            default:
               throw new ArgumentException();
         }
      }

      /// <summary>
      /// Reverse of the keyword maps, collapsing subtypes: both pump types give PUMP, the five
      /// valve types VALVE and the three tank types TANK. Parsing the keyword back gives the base
      /// type, not the original subtype.
      /// </summary>
      internal static string GetDomainElementTypeName(int elementType)
      {
         switch ((DomainElementType) elementType)
         {
            case DomainElementType.IdahoJunctionElementManager:
               return "JUNCTION";

            case DomainElementType.IdahoHydrantElementManager:
               return "HYDRANT";

            case DomainElementType.IdahoPipeElementManager:
               return "PIPE";

            case DomainElementType.PumpElementManager:
            case DomainElementType.PumpStationElementManager:
               return "PUMP";

            case DomainElementType.PRVElementManager:
            case DomainElementType.PSVElementManager:
            case DomainElementType.PBVElementManager:
            case DomainElementType.FCVElementManager:
            case DomainElementType.TCVElementManager:
               return "VALVE";

            case DomainElementType.IdahoTankElementManager:
            case DomainElementType.NonCircularTank:
            case DomainElementType.VariableAreaTank:
               return "TANK";

            case DomainElementType.IdahoReservoirElementManager:
               return "RESERVOIR";

            case DomainElementType.BaseIdahoNodeElementManager:
               return "NODE";

            default:
               throw new ArgumentException();
         }
      }

      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
      Justification = "Tested")]
      internal static ControlConditionElementTypeEnum GetConditionElementType(int elementTypeID)
      {
         // Maps a domain element type to its control-condition category; hydrants, junctions and
         // reservoirs all become the node category, each tank kind keeps its own category, and
         // unlisted types throw InvalidOperationException.
         switch (elementTypeID)
         {
            case (int)DomainElementType.IdahoHydrantElementManager:
            case (int)DomainElementType.IdahoJunctionElementManager:
            case (int)DomainElementType.IdahoReservoirElementManager:
               return ControlConditionElementTypeEnum.ControlConditionNodeType; // WHY node here...I don't know...but not going to mess with it
            case (int)DomainElementType.StandardPumpElementManager:
            case (int)DomainElementType.PumpStationElementManager:
               return ControlConditionElementTypeEnum.ControlConditionPumpType;
            case (int)DomainElementType.PRVElementManager:
            case (int)DomainElementType.PSVElementManager:
            case (int)DomainElementType.PBVElementManager:
               return ControlConditionElementTypeEnum.ControlConditionPressureValveType;
            case (int)DomainElementType.ControlCondition:
               return ControlConditionElementTypeEnum.ControlConditionControlType;
            case (int)DomainElementType.FCVElementManager:
               return ControlConditionElementTypeEnum.ControlConditionFCVType;
            case (int)DomainElementType.NonCircularTank:
               return ControlConditionElementTypeEnum.ControlConditionNonCircularTankType;
            case (int)DomainElementType.IdahoPipeElementManager:
               return ControlConditionElementTypeEnum.ControlConditionPipeType;
            case (int)DomainElementType.IdahoTankElementManager:
               return ControlConditionElementTypeEnum.ControlConditionTankType;
            case (int)DomainElementType.VariableAreaTank:
               return ControlConditionElementTypeEnum.ControlConditionVariableAreaTankType;
            case (int)DomainElementType.TCVElementManager:
               return ControlConditionElementTypeEnum.ControlConditionTCVType;

            default:
               throw new InvalidOperationException("Unhandled case requesting domainElementType for control condition.");
         }
      }


      /// <summary>
      /// Narrower than the condition map: only pumps, pressure valves, FCVs, TCVs, control actions
      /// and pipes are accepted; nodes and tanks throw InvalidOperationException.
      /// </summary>
      internal static ElementTypeEnum GetActionElementType(int elementTypeID)
      {
         switch (elementTypeID)
         {
            case (int)DomainElementType.StandardPumpElementManager:
            case (int)DomainElementType.PumpStationElementManager:
               return ElementTypeEnum.ControlActionPumpType;
            case (int)DomainElementType.PRVElementManager:
            case (int)DomainElementType.PSVElementManager:
            case (int)DomainElementType.PBVElementManager:
               return ElementTypeEnum.ControlActionPressureValveType;
            case (int)DomainElementType.ControlAction:
               return ElementTypeEnum.ControlActionControlType;
            case (int)DomainElementType.FCVElementManager:
               return ElementTypeEnum.ControlActionFCVType;
            case (int)DomainElementType.TCVElementManager:
               return ElementTypeEnum.ControlActionTCVType;
            case (int)DomainElementType.IdahoPipeElementManager:
               return ElementTypeEnum.ControlActionPipeType;

            default:
               throw new InvalidOperationException("Unhandled case requesting domainElementType for control action.");
         }
      }


      /// <summary>
      /// Looks up the display name in the current text resources under the standard type name; the
      /// plural uses the same key with _Plural appended.
      /// </summary>
      internal static string GetDomainElementTypeNameSingular(int id)
      {
         return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(id)];
      }

      internal static string GetDomainElementTypeNamePlural(int id)
      {
         return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(id) + "_Plural"];
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Backslashes and quotes are escaped only when a quote is present, backslashes first so the
      /// backslash added before each quote is not doubled. The result is wrapped in quotes when it
      /// had a quote, contains a space or is empty. Example: 2" Main becomes "2\" Main", Tank A
      /// becomes "Tank A", and a label with a backslash but no quote stays unchanged.
      /// </summary>
      internal static string GetEscapedString(string label)
      {
         bool labelContainsQuote = label.Contains(QUOTE);

         if (labelContainsQuote)
         {
            label = label.Replace(BACKSLASH, ESCAPED_BACKSLASH);
            label = label.Replace(QUOTE, ESCAPED_QUOTE);
         }
         
         return (labelContainsQuote || label.Contains(SPACE) || (label == string.Empty)) ? '"' + label + '"' : label;
      }

      /// <summary>
      /// Undoes the escape pairs only when a quote is present, quotes first and then doubled
      /// backslashes; surrounding quotes are kept, so "2\" Main" becomes "2" Main".
      /// </summary>
      internal static string GetUnescapedString(string label)
      {
         if (!label.Contains(QUOTE))
         {
            return label;
         }

         label = label.Replace(ESCAPED_QUOTE, QUOTE);
         label = label.Replace(ESCAPED_BACKSLASH, BACKSLASH);

         return label;
      }
      #endregion
   }

   /// <summary>
   /// Immutable parent-to-child link used by the cycle check; ToString gives the form 3-&gt;7.
   /// </summary>
   internal class ParentChildEdge
   {
      private readonly int m_child;
      private readonly int m_parent;

      public ParentChildEdge(int parent, int child)
      {
         m_child = child;
         m_parent = parent;
      }

      public int Child { get { return m_child; }}

      public int Parent { get { return m_parent; }}

      public override string ToString()
      {
         return string.Format("{0}->{1}", Parent, Child);
      }
   }

   /// <summary>
   /// Section header names; LogicalControls is what GetSectionNameForSupportElementType returns.
   /// </summary>
   internal class StandardSectionName
   {
      public const string LogicalControls = "LOGICALCONTROLS";
      public const string ControlSets = "CONTROLSETS";
      public const string Units = "UNITS";
   }

   internal class ReferencePrefix
   {
      public const string Control = "LC";
      public const string Condition = "C";
      public const string Action = "A";
      public const string CompositeCondition = "CC";
      public const string CompositeAction = "AA";
   }

   /// <summary>
   /// Keywords and the brace delimiters of the control text syntax.
   /// </summary>
   internal class Keyword
   {
      public const string LOGICAL = "LOGICAL";
      public const string SIMPLE = "SIMPLE";
      public const string HASH = "#";
      public const string IF = "IF";
      public const string THEN = "THEN";
      public const string ELSE = "ELSE";
      public const string AND = "AND";
      public const string OR = "OR";
      public const string BEGIN = "{";
      public const string END = "}";
   }
}
