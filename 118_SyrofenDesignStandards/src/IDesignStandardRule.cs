/*
 * The contract for a rule that turns a design standard into messages for a domain data set. It
 * exposes the same targeting and criterion members as a definition.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;


namespace Syrofen.DesignStandards
{
  public interface IDesignStandardRule
  {
    bool IsEnabled { get; set; }
    string StandardLabel { get; set; }
    NotificationLevel MessageLevel { get; set; }
    int ElementTypeID { get; set; }
    IField CriterionField { get; set; }
    int CriterionComparisonOperator { get; set; }
    Unit CriterionUnit { get; set; }
    string CriterionValue { get; set; }
    
    List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int index);
    /// <summary>
    /// Takes the element type id and the target field and alternative names as arguments, next to
    /// the index.
    /// </summary>
    List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName, int index);
  }
}
