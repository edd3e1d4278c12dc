/*
 * Declares the internal enumerations for rule keywords, comparison operators, element settings,
 * priorities, action joiners and control parts. ReferenceType is a flags set: each combined member
 * joins Condition or Action with Simple or Composite, so either part can be tested with a bitwise
 * AND.
 */
using System;
using System.Resources;

namespace Syrofen.Water.DataExchange.Controls
{
   internal enum RuleKeyword
   {
      IF = 0,
      AND,
      OR,
      THEN,
      ELSE,
      BEGIN,
      END,
      NONE
   };

   internal enum CompareOperator
   {
      Invalid = -1,
      Equals,
      Above,
      AboveOrEqual,
      Below,
      BelowOrEqual,
      Not
   };

   internal enum ElementSetting
   {
      Invalid = -1,
      Demand,
      Head,
      Pressure,
      Level,
      DrainTime,
      FillTime,
      PercentFull,
      /// <summary>
      /// Flow restarts the numbering at 10, so Status is 11 and Setting is 12, and the values 7 to
      /// 9 are not used.
      /// </summary>
      Flow = 10,
      Status,
      Setting
   };

   internal enum Priority
   {
      Default = 0,
      One,
      Two,
      Three,
      Four,
      Five
   };

   internal enum ActionOperator
   {
      THEN = 0,
      AND
   };

   internal enum ElseActionOperator
   {
      ELSE = 0,
      AND
   };


   internal enum ControlPart
   {
      LOGICAL = -1,
      SIMPLE = 0,
      IF,
      THEN,
      ELSE,
      PRIORITY
   };

   [Flags]
   internal enum ReferenceType
   {
      Control     = 1,
      Condition   = 2,
      Action      = 4,
      Simple      = 16,
      Composite   = 32,
      /// <summary>
      /// Condition | Simple is 2 | 16, which gives 18.
      /// </summary>
      SimpleCondition = Condition | Simple,
      CompositeCondition = Condition | Composite,
      SimpleAction    = Action | Simple,
      CompositeAction = Action | Composite
   };

}
