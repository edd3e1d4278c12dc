/*
 * The contract for one design standard definition: what it targets, how it compares, and its
 * criterion value or range. It also offers validation against a domain data set and flattening to
 * an array.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.DesignStandards
{
  public interface IDesignStandardDefinition
  {
    bool IsEnabled { get; set; }
    string StandardLabel { get; set; }
    NotificationLevel MessageLevel { get; set; }
    int ElementTypeID { get; set; }
    /// <summary>
    /// Gets and sets the target field name and alternative name together as one pair.
    /// </summary>
    KeyValuePair<string, string> TargetIDPair { get; set; }
    IField CriterionField { get; set; }
    int CriterionComparisonOperator { get; set; }
    Unit CriterionUnit { get; set; }
    string CriterionValue { get; set; }
    string MinimumValue { get; set; }
    string MaximumValue { get; set; }
    Guid DefinitionGuid { get; set; }
    int CriterionEnumValue { get; set; }
    /// <summary>
    /// Read-only and derived from the other members rather than stored.
    /// </summary>
    DesignStandardType Type { get; }
    string TargetFieldName { get; }
    string TargetAlternativeName { get; }

    /// <summary>
    /// IsValid returns only the flag, while GetInvalidInput also returns the names of the fields
    /// that failed.
    /// </summary>
    bool IsValid(IDomainDataSet DomainDataSet);
    KeyValuePair<bool, List<string>> GetInvalidInput(IDomainDataSet DomainDataSet);
    void Write(IStorageWriteStream astream);
    object[] ToArray();
  }
}
