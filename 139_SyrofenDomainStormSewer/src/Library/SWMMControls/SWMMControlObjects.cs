/*
 * Converts the text of control rules from one flow unit setting to another, rewriting only the
 * condition lines whose numeric values carry units. ControlsParser reads lines one at a time and
 * keeps a current Rule and a current section (conditions, THEN actions or ELSE actions). Each
 * keyword line is routed to that Rule, which builds a predicate or action object. Every such
 * object derives from ControlsElementBase, which keeps the original line, splits it into tokens
 * and works out the source and target unit systems. ParseLine always appends exactly one output
 * line per input line: the converted line, or the original if it is a comment or conversion
 * throws.
 */
using System.Collections.Generic;
using Syrofen.Support.Units;
using System;
using System.Linq;
using System.Globalization;

namespace Syrofen.Domain.StormSewer.Library.SWMMControls
{
    /// <summary>
    /// Base for IF/AND/OR condition lines; the first token is the logic keyword that starts the
    /// line.
    /// </summary>
    public abstract class ControlPredicateBase : ControlsElementBase
    {
        public ControlPredicateBase(string sourceline, UnitConversionManager.UnitIndex flowUnitIndex, UnitConversionManager.UnitIndex targetFlowUnitIndex)
            : base(sourceline, flowUnitIndex, targetFlowUnitIndex)
        {
        }

        protected string Operator
        {
            get
            {
                return Tokens[0];
            }
        }
    }

    /// <summary>
    /// Condition on a named element, expected as six space-separated tokens: keyword, category,
    /// element, attribute, comparison, value (e.g. "IF NODE J1 DEPTH &gt; 5").
    /// </summary>
    public class ControlElementPredicate : ControlPredicateBase
    {
        #region Fields

        /// <summary>
        /// Set when the attribute is FLOW or INFLOW, so a change of flow unit alone is enough to
        /// convert the value.
        /// </summary>
        private bool _IsFlowAttribute;
        /// <summary>
        /// Set for FLOW, INFLOW, VOLUME, HEAD and DEPTH; any other attribute leaves it false and
        /// the line is never rewritten.
        /// </summary>
        private bool _IsUnitizedAttribute;
        private Unit _SourceValUnit = Unit.None;
        private Unit _TargetValUnit = Unit.None;

        const int LOGIC_OP_INDEX = 0;
        const int ELEMENT_CATEGORY_INDEX = 1;
        const int ELEMENT_INDEX = 2;
        const int ATT_INDEX = 3;
        const int COMPARE_OP_INDEX = 4;
        const int VALUE_INDEX = 5;
        #endregion

        #region Constructor
        public ControlElementPredicate(string sourceline, UnitConversionManager.UnitIndex flowUnitIndex,
            UnitConversionManager.UnitIndex targetFlowUnitIndex)
            : base(sourceline, flowUnitIndex, targetFlowUnitIndex)
        {
            // Runs after the base constructor, so Tokens is already filled; a line with fewer than
            // four tokens throws here, and ParseLine then keeps the line unchanged.
            FindValueUnit();
        }
        #endregion

        #region Private implementation
        /// <summary>
        /// Chooses source and target units from the attribute. Flow uses the exact flow units
        /// passed in; volume and length are chosen only by unit system (cubic meters or cubic feet,
        /// meters or feet).
        /// </summary>
        private void FindValueUnit()
        {
            switch (Attribute.ToUpper())
            {
                case "FLOW":
                case "INFLOW":
                    _SourceValUnit = FlowUnit;
                    _TargetValUnit = TargetFlowUnit;
                    _IsUnitizedAttribute = true;
                    _IsFlowAttribute = true;
                    break;
                case "VOLUME":
                    _IsUnitizedAttribute = true;
                    _IsFlowAttribute = false;
                    // The source volume unit follows the source unit system, which is derived from
                    // the source flow unit in the base constructor.
                    _SourceValUnit = UnitSystem == UnitConversionManager.UnitSystemIndex.Si ? Unit.CubicMeters : Unit.CubicFeet;
                    _TargetValUnit = TargetVolumeUnit;
                    break;
                case "HEAD":
                case "DEPTH":
                    _IsUnitizedAttribute = true;
                    _IsFlowAttribute = false;
                    _SourceValUnit = UnitSystem == UnitConversionManager.UnitSystemIndex.Si ? Unit.Meters : Unit.Feet;
                    _TargetValUnit = TargetLengthUnit;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Properties

        private string Element
        {
            get
            {
                return Tokens[ELEMENT_INDEX];
            }
        }

        private string ComparisonOperator
        {
            get
            {
                return Tokens[COMPARE_OP_INDEX];
            }
        }

        private string Attribute
        {
            get
            {
                return Tokens[ATT_INDEX].ToUpper();
            }
        }

        private string ElementCategory
        {
            get
            {
                return Tokens[ELEMENT_CATEGORY_INDEX].ToUpper();
            }
        }

        private string VALUE
        {
            get
            {
                return Tokens[ATT_INDEX];
            }
        }
        #endregion

        #region ControlsElementBase Overrides

        /// <summary>
        /// Full conversion (the unit systems differ) rewrites any unitized attribute. When only the
        /// flow unit differs within one system, only flow attributes qualify for the second branch.
        /// </summary>
        public override string GetConvertedLine()
        {
            if (ConversionRequired && _IsUnitizedAttribute)
            {
                return GetConvertedString();
            }
            else if (PerformOnlyFlowConversion && _IsFlowAttribute)
            {
                return GetConvertedString();
            }
            else
            {
                return ControlLine;
            }
        }

        /// <summary>
        /// Parses the value token with invariant culture, allowing thousands separators, so "1,500"
        /// reads as 1500. It converts the value and rebuilds the line from tokens 0–5 with six
        /// decimals, e.g. "IF NODE J1 DEPTH &gt; 5.000000". An unparsable value returns the
        /// original line.
        /// </summary>
        private string GetConvertedString()
        {
            double val = double.NaN;
            if (double.TryParse(Tokens[VALUE_INDEX], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val))
            {
                val = _TargetValUnit.ConvertFrom(val, _SourceValUnit);
                // The rebuilt line uses single spaces and upper-cased category and attribute, so
                // original spacing and letter case are not kept, and tokens after the sixth are
                // dropped.
                return string.Format(GetFormatPattern, 
                    Operator, ElementCategory, Element, Attribute, 
                    ComparisonOperator, val.ToString("F6", CultureInfo.InvariantCulture));
            }
            return ControlLine;
        }

        protected override string GetFormatPattern
        {
            get
            {
                return "{0} {1} {2} {3} {4} {5}";
            }
        }

        #endregion
    }

    /// <summary>
    /// Condition on the simulation itself; it adds no conversion, so the inherited GetConvertedLine
    /// returns the line as written.
    /// </summary>
    public class ControlSimulationPredicate : ControlPredicateBase
    {
        #region Constructor#
        public ControlSimulationPredicate(string sourceline, UnitConversionManager.UnitIndex flowUnitIndex,
            UnitConversionManager.UnitIndex targetFlowUnitIndex)
            : base(sourceline, flowUnitIndex, targetFlowUnitIndex)
        {
        }
        #endregion

        #region ControlsElementBase Overrides
        protected override string GetFormatPattern
        {
            get { return string.Empty; }
        }
        #endregion
    }

    /// <summary>
    /// Holds one control line, its tokens, and the source and target flow units from which the unit
    /// systems and target units are derived.
    /// </summary>
    public abstract class ControlsElementBase
    {
        private UnitConversionManager.UnitSystemIndex _UnitSystem;
        private UnitConversionManager.UnitIndex _FlowUnitIndex;
        private UnitConversionManager.UnitSystemIndex _TargetUnitSystem;
        private UnitConversionManager.UnitIndex _TargetFlowUnitIndex;

        private string[] _Tokens;
        private string _ControlLine;

        /// <summary>
        /// The unit systems are fixed here from the two flow units, and Parse runs last so derived
        /// constructors can read Tokens.
        /// </summary>
        public ControlsElementBase(string sourceLine, UnitConversionManager.UnitIndex flowUnitIndex, 
            UnitConversionManager.UnitIndex targetFlowUnitIndex)
        {
            _ControlLine = sourceLine;
            _FlowUnitIndex = flowUnitIndex;
            _UnitSystem = GetUnitSystemForFlowUnit(flowUnitIndex);
            _TargetFlowUnitIndex = targetFlowUnitIndex;
            _TargetUnitSystem = GetUnitSystemForFlowUnit(targetFlowUnitIndex);

            Parse();
        }

        /// <summary>
        /// Only the three metric flow units map to SI; every other flow unit index is treated as US
        /// customary.
        /// </summary>
        private UnitConversionManager.UnitSystemIndex GetUnitSystemForFlowUnit(UnitConversionManager.UnitIndex flowUnit)
        {
            switch (flowUnit)
            {
                case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
                case UnitConversionManager.UnitIndex.LitersPerSecond:
                case UnitConversionManager.UnitIndex.MillionLitersPerDay:
                    return UnitConversionManager.UnitSystemIndex.Si;
                default:
                    return UnitConversionManager.UnitSystemIndex.UsCustomary;
            }
        }

        public virtual string GetConvertedLine()
        {
            return ControlLine;
        }
        /// <summary>
        /// Splits on single spaces only and drops empty entries, so repeated spaces collapse but
        /// tabs stay inside tokens.
        /// </summary>
        private void Parse()
        {
            _Tokens = _ControlLine.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        protected string[] Tokens
        {
            get
            {
                return _Tokens;
            }
        }

        protected abstract string GetFormatPattern
        {
            get;
        }

        /// <summary>
        /// True when source and target unit systems differ, e.g. liters per second converted to
        /// cubic feet per second.
        /// </summary>
        protected bool PerformFullConvesion
        {
            get
            {
                return _TargetUnitSystem != _UnitSystem;
            }
        }

        /// <summary>
        /// True only within one unit system when the flow unit itself changes, e.g. liters per
        /// second to cubic meters per second.
        /// </summary>
        protected bool PerformOnlyFlowConversion
        {
            get
            {
                return !PerformFullConvesion && _TargetFlowUnitIndex != _FlowUnitIndex;
            }
        }

        protected bool ConversionRequired
        {
            get
            {
                return PerformFullConvesion || PerformOnlyFlowConversion;
            }
        }

        protected UnitConversionManager.UnitSystemIndex UnitSystem
        {
            get
            {
                return _UnitSystem;
            }
        }

        protected UnitConversionManager.UnitIndex FlowUnitIndex
        {
            get
            {
                return _FlowUnitIndex;
            }
        }

        protected UnitConversionManager.UnitIndex TargetFlowUnitIndex
        {
            get
            {
                return _TargetFlowUnitIndex;
            }
        }

        protected Unit FlowUnit
        {
            get
            {
                return UnitConversionManager.Current.UnitAt(_FlowUnitIndex);
            }
        }

        protected Unit TargetVolumeUnit
        {
            get
            {
                // Volume and length targets depend only on the target unit system, never on the
                // specific target flow unit.
                return UnitGivenSystem(_TargetUnitSystem, Unit.CubicMeters, Unit.CubicFeet);
            }
        }

        protected Unit TargetFlowUnit
        {
            get
            {
                return UnitConversionManager.Current.UnitAt(TargetFlowUnitIndex);
            }
        }

        protected Unit TargetLengthUnit
        {
            get
            {
                return UnitGivenSystem(_TargetUnitSystem, Unit.Meters, Unit.Feet);
            }
        }

        private Unit UnitGivenSystem(UnitConversionManager.UnitSystemIndex unitSystem, Unit siUnit, Unit usUnit)
        {
            switch (unitSystem)
            {
                case UnitConversionManager.UnitSystemIndex.Si:
                    return siUnit;
                case UnitConversionManager.UnitSystemIndex.UsCustomary:
                default:
                    return usUnit;
            }
        }

        public string ControlLine
        {
            get
            {
                return _ControlLine;
            }
        }
    }

    /// <summary>
    /// Stateful line-by-line converter: the current rule and section carry over between ParseLine
    /// calls, so lines must be fed in document order.
    /// </summary>
    public class ControlsParser
    {
        #region Types
        enum ControlLocation
        {
            RuleDefinition,
            Conditions,
            ThenActions,
            ElseActions,
            Priority
        }
        #endregion
        #region Fields
        private Rule _CurrentRule;
        private ControlLocation _CurrentControlLocation;
        private List<string> _ConvertedControlLines = new List<string>();
        private List<Rule> _Rules = new List<Rule>();
        private UnitConversionManager.UnitIndex _flowUnit;
        private UnitConversionManager.UnitIndex _TargetFlowUnit;
        #endregion

        #region Constructor
        public ControlsParser(UnitConversionManager.UnitIndex flowUnit, UnitConversionManager.UnitIndex targetFlowUnit)
        {
            _flowUnit = flowUnit;
            _TargetFlowUnit = targetFlowUnit;
        }
        #endregion
        #region Public implementation
        /// <summary>
        /// Splits only on '\n', so any '\r' stays at the end of each line and ends up in the last
        /// token.
        /// </summary>
        public void ParseTextBlock(string controlText)
        {
            string[] lines = controlText.Split(new char[] {'\n'});
            foreach (string line in lines)
            {
                ParseLine(line);
            }
        }

        /// <summary>
        /// Exactly one entry is appended to ControlLines per call; on any exception, such as a
        /// condition line before any RULE line, the original text is kept.
        /// </summary>
        public void ParseLine(string controlLine)
        {
            if (IsComment(controlLine))
            {
                _ConvertedControlLines.Add(controlLine);
                return;
            }
            try
            {
                _ConvertedControlLines.Add(ConvertLine(controlLine));
            }
            catch
            {
                _ConvertedControlLines.Add(controlLine);
            }
        }

        private bool IsComment(string controlLine)
        {
            return controlLine.Trim().StartsWith(";");
        }

        public List<string> ControlLines
        {
            get
            {
                return _ConvertedControlLines;
            }
        }

        #endregion

        /// <summary>
        /// Keywords are matched upper-cased. RULE starts a new current rule; IF, OR, THEN and ELSE
        /// set the section and add to the current rule; any other first word, including an empty
        /// line, is returned unchanged.
        /// </summary>
        private string ConvertLine(string controlLine)
        {
            switch(GetFirstWord(controlLine))
            {
                case "RULE":
                    _CurrentControlLocation = ControlLocation.RuleDefinition;
                    _CurrentRule = new Rule(controlLine, _flowUnit, _TargetFlowUnit);
                    _Rules.Add(_CurrentRule);
                    return _CurrentRule.GetConvertedLine();
                case "IF":
                    _CurrentControlLocation = ControlLocation.Conditions;
                    return _CurrentRule.AddPredicate(controlLine).GetConvertedLine();
                // An AND outside the conditions section breaks out of the switch and is added as
                // an action to the section currently open.
                case "AND":
                    if (_CurrentControlLocation == ControlLocation.Conditions)
                    {
                        return _CurrentRule.AddPredicate(controlLine).GetConvertedLine();
                    }
                    break;
                case "OR":
                    // OR is always treated as a condition, whatever section is open.
                    return _CurrentRule.AddPredicate(controlLine).GetConvertedLine();
                case "THEN":
                    _CurrentControlLocation = ControlLocation.ThenActions;
                    return _CurrentRule.AddThenAction(controlLine).GetConvertedLine();
                case "ELSE":
                    _CurrentControlLocation = ControlLocation.ElseActions;
                    return _CurrentRule.AddElseAction(controlLine).GetConvertedLine();
                default:
                    return controlLine;
            }

            // Reached only by AND after THEN or ELSE: it joins the THEN list in the THEN section
            // and the ELSE list otherwise.
            if (_CurrentControlLocation == ControlLocation.ThenActions)
            {
                return _CurrentRule.AddThenAction(controlLine).GetConvertedLine();
            }
            else
            {
                return _CurrentRule.AddElseAction(controlLine).GetConvertedLine();
            }
        }

        private string GetFirstWord(string controlLine)
        {
            string[] words = controlLine.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }
            return words[0].ToUpper();
        }
    }

    /// <summary>
    /// One rule header plus its conditions and actions. The inherited GetConvertedLine returns the
    /// header line unchanged.
    /// </summary>
    public class Rule : ControlsElementBase
    {
        private int _Priority = -1;
        private const int PRIORITY_NOT_SPECIFIED = -1;
        private List<ControlPredicateBase> _ControlPredicates = new List<ControlPredicateBase>();
        private List<ControlAction> _ThenActions = new List<ControlAction>();
        private List<ControlAction> _ElseActions = new List<ControlAction>();

        public Rule(string sourceline, UnitConversionManager.UnitIndex flowUnitIndex, 
            UnitConversionManager.UnitIndex targetFlowUnitIndex)
            : base(sourceline, flowUnitIndex, targetFlowUnitIndex)
        {
        }

        /// <summary>
        /// Any line containing "SIMULATION" in any letter case becomes a simulation predicate;
        /// every other condition gets an element predicate. Both reuse the rule's units.
        /// </summary>
        public ControlPredicateBase AddPredicate(string sourceline)
        {
            ControlPredicateBase predicate = null;
            if (sourceline.ToUpper().Contains("SIMULATION"))
            {
                predicate = new ControlSimulationPredicate(sourceline, FlowUnitIndex, TargetFlowUnitIndex);
            }
            else
            {
                predicate = new ControlElementPredicate(sourceline, FlowUnitIndex, TargetFlowUnitIndex);
            }
            _ControlPredicates.Add(predicate);
            return predicate;
        }

        public ControlAction AddThenAction(string sourceline)
        {
            ControlAction action =  new ControlAction(sourceline, FlowUnitIndex, TargetFlowUnitIndex);
            _ThenActions.Add(action);
            return action;
        }

        public ControlAction AddElseAction(string sourceline)
        {
            ControlAction action =  new ControlAction(sourceline, FlowUnitIndex, TargetFlowUnitIndex);
            _ElseActions.Add(action);
            return action;
        }

        protected override string GetFormatPattern
        {
            get
            {
                return "RULE {0}";
            }
        }
        /// <summary>
        /// The second token of the RULE line; a header with no name throws here.
        /// </summary>
        public string Label
        {
            get
            {
                return Tokens[1];
            }
        }

        /// <summary>
        /// Nothing in this class assigns _Priority, so it stays PRIORITY_NOT_SPECIFIED (-1).
        /// </summary>
        public int Priority
        {
            get
            {
                return _Priority;
            }
        }
    }

    class RuleSet
    {
        public RuleSet()
        {
        }
    }

}
