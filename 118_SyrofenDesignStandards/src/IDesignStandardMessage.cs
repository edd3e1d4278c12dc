/*
 * The contract for a notification raised by a design standard. It records the element type, target
 * field and alternative, operator, unit, found value and standard type. It can also be flattened
 * to an array.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
namespace Syrofen.DesignStandards
{
  public interface IDesignStandardMessage : IUserNotification, ILabeled
  {
    string DomainElementTypeIDString { get; set; }
    string StandardLabel { get; set; }
    string TargetFieldName { get; set; }
    string TargetAlternativeName { get; set; }
    string TargetFieldDisplayLabel { get; set; }
    /// <summary>
    /// Unlike the definition, which stores the operator as an int, this uses the ComparisonOperator
    /// enum.
    /// </summary>
    ComparisonOperator CriterionComparisonOperator { get; set; }
    Unit CriterionUnit { get; set; }
    object ElementPropertyValue { get; set; }
    DesignStandardType Type { get; set; }
    string TimeStepIndex { get; }
    
    object[] ToArray();
    void UpdateTargetFieldName(IField field);
  }
}
