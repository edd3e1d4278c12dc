/*
 * Holds one design standard definition: the element type and field it targets, a comparison
 * operator, and either one criterion value or a minimum/maximum range. IsValid and GetInvalidInput
 * both run IdentifyInvalidInput, which first resolves CriterionField from a domain data set and
 * then checks the stored values. Type is worked out from the operator and the resolved field's
 * data type. The CriterionValue, MinimumValue and MaximumValue setters all read Type, so what they
 * store depends on the operator being set and the field being resolved first. ToArray flattens the
 * stored state into a fixed positional array.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.DesignStandards.Calculations.Definitions
{
  public class DesignStandardDefinition : IDesignStandardDefinition
  {
    /// <summary>
    /// Pseudo element type ids that validation accepts even though they are not DomainElementType
    /// values.
    /// </summary>
    public const int NodeDomainElementTypeId = -1;
    public const int LinkDomainElementTypeId = -2;

    protected bool m_isEnabled = true;
    protected string m_standardLabel = string.Empty;
    protected NotificationLevel m_messageLevel = NotificationLevel.Error;
    protected int m_elementTypeID;
    protected string m_targetFieldName = string.Empty;
    protected string m_targetAlternativeName = string.Empty;
    /// <summary>
    /// Stays null until IdentifyInvalidInput resolves it, and is cleared again when TargetIDPair
    /// changes; while null, Type can only be Range or Undefined.
    /// </summary>
    protected IField m_criterionField;
    protected int m_criterionComparisonOperator;
    protected string m_criterionValue = string.Empty;
    protected Unit m_criterionUnit;
    protected Guid m_definitionGuid;
    protected double m_minimumValue;
    protected double m_maximumValue;
    protected int m_criterionEnumValue;
    
    /// <summary>
    /// Keeps only the field's names, not the field itself, so CriterionField is still null after
    /// this constructor.
    /// </summary>
    public DesignStandardDefinition(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int elementTypeID, IField field,
                                    int comparisonOperator, string criterionValue, Double minimumValue, Double maximumValue, 
                                    int enumValue, Unit unit, Guid guid)
    {
      m_isEnabled = isEnabled;
      m_standardLabel = standardLabel;
      m_messageLevel = messageLevel;
      m_elementTypeID = elementTypeID;
      m_targetFieldName = field.Name;
      // Only domain element fields carry an alternative type; for any other field the alternative
      // name stays empty.
      if (field is IDomainElementField)
      {
        m_targetAlternativeName = ((IDomainElementField)field).AlternativeType.Name;
      }
      m_criterionComparisonOperator = comparisonOperator;
      m_criterionUnit = unit;
      m_definitionGuid = guid;
      m_criterionValue = criterionValue;
      m_minimumValue = minimumValue;
      m_maximumValue = maximumValue;
      m_criterionEnumValue = enumValue;
    }

    public DesignStandardDefinition(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int elementTypeID, String targetFieldName, String targetAlternativeName,
                                    int comparisonOperator, string criterionValue, Double minimumValue, Double maximumValue,
                                    int enumValue, Unit unit, Guid guid)
    {
      m_isEnabled = isEnabled;
      m_standardLabel = standardLabel;
      m_messageLevel = messageLevel;
      m_elementTypeID = elementTypeID;
      m_targetFieldName = targetFieldName;
      m_targetAlternativeName = targetAlternativeName;
      m_criterionComparisonOperator = comparisonOperator;
      m_criterionUnit = unit;
      m_definitionGuid = guid;
      m_criterionValue = criterionValue;
      m_minimumValue = minimumValue;
      m_maximumValue = maximumValue;
      m_criterionEnumValue = enumValue;
    }

    #region IDesignStandard Members

    /// <summary>
    /// Runs a series of checks to determine whether the data in the properties of this design standard is valid.
    /// Includes checks contingent upon the comparison operator.
    /// </summary>
    public bool IsValid(IDomainDataSet DomainDataSet)
    {
      return IdentifyInvalidInput(DomainDataSet).Key;
    }

    public KeyValuePair<bool, List<string>> GetInvalidInput(IDomainDataSet domainDataSet)
    {
      return IdentifyInvalidInput(domainDataSet);
    }
    
    protected virtual KeyValuePair<bool, List<string>> IdentifyInvalidInput(IDomainDataSet domainDataSet)
    {
      // The field is resolved before the enabled check, so even a disabled definition leaves
      // CriterionField set for the later Type checks.
      CriterionField = DesignStandardLibrary.GetField(domainDataSet, m_elementTypeID, m_targetFieldName, m_targetAlternativeName);

      bool returnVal = true;
      List<String> invalidFields = new List<string>();

      // A disabled definition is always reported valid with an empty list, whatever its other
      // values are.
      if (!m_isEnabled)
      {
        return new KeyValuePair<bool, List<string>>(returnVal, invalidFields);
      }

      // Because && binds tighter than ||, 0 is always rejected; any other id passes if it is a
      // DomainElementType value or one of the two pseudo ids, so -1 passes while -3 fails unless
      // the enum defines it.
      if (m_elementTypeID == 0 || !Enum.IsDefined(typeof(DomainElementType), m_elementTypeID) && m_elementTypeID != NodeDomainElementTypeId && m_elementTypeID != LinkDomainElementTypeId)
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.ElementTypeID);
      }
      // The target is flagged only when both names are empty, so either name alone is enough.
      if (string.IsNullOrEmpty(m_targetFieldName) && string.IsNullOrEmpty(m_targetAlternativeName))
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.CriterionField);
      }
      // This is an else-if chain, so at most one ComparisonOperator entry is added. A range
      // definition must not use any of the six single-value operators.
      if (Type == DesignStandardType.Range && (m_criterionComparisonOperator == (int)ComparisonOperator.GreaterThan
          || m_criterionComparisonOperator == (int)ComparisonOperator.GreaterThanOrEqualTo
          || m_criterionComparisonOperator == (int)ComparisonOperator.LessThan
          || m_criterionComparisonOperator == (int)ComparisonOperator.LessThanOrEqualTo
          || m_criterionComparisonOperator == (int)ComparisonOperator.NotEqualTo
          || m_criterionComparisonOperator == (int)ComparisonOperator.EqualTo))
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.ComparisonOperator);
      }
      else if ((Type == DesignStandardType.Nonnumerical 
        || Type == DesignStandardType.Enumerated)
        && !(m_criterionComparisonOperator == (int)ComparisonOperator.EqualTo 
        || m_criterionComparisonOperator == (int)ComparisonOperator.NotEqualTo))
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.ComparisonOperator);
      }
      else if (m_criterionComparisonOperator < 0)
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.ComparisonOperator);
      }
      // A value is required for every type except Range and Enumerated, Undefined included; a
      // numerical value must also parse as a double, so "abc" fails and "12.5" passes.
      if ((Type != DesignStandardType.Range 
        && Type != DesignStandardType.Enumerated
        && (m_criterionValue == null || m_criterionValue.Equals(string.Empty))) ||
        (Type == DesignStandardType.Numerical && !double.TryParse(CriterionValue, out double temp))) 
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.CriterionValue);
      }
      // The range must be strictly increasing: min 5 and max 5 fail, min 10 and max 2 fail, min 2
      // and max 10 pass. On failure both bounds are listed.
      if (Type == DesignStandardType.Range
             && ((m_minimumValue == 0 && m_maximumValue == 0)
             || m_minimumValue == m_maximumValue || m_minimumValue > m_maximumValue))
      {
        returnVal = false;
        invalidFields.Add(DesignStandardsFieldName.MinimumValue);
        invalidFields.Add(DesignStandardsFieldName.MaximumValue);
      }
      return new KeyValuePair<bool, List<string>>(returnVal, invalidFields);
    }

    #endregion

    /// <summary>
    /// Localized text looked up from TextManager.Current by key.
    /// </summary>
    public static String AllElementsQueryString
    {
      get
      {
        return TextManager.Current["_allElements_"];
      }
    }
    #region IDesignStandard Members

    public KeyValuePair<string, string> TargetIDPair
    {
        get
        {
            return new KeyValuePair<string, string>(TargetFieldName, TargetAlternativeName);
        }
        // Setting new names drops the resolved field, so Type falls back to Undefined, unless the
        // operator is the range operator, until IdentifyInvalidInput resolves the field again.
        set
        {
            TargetFieldName = value.Key;
            TargetAlternativeName = value.Value;
            CriterionField = null;
        }
    }
    public IField CriterionField
    {
      get { return m_criterionField; }
      set { m_criterionField = value; }
    }

    public DesignStandardType Type
    {
      get
      {
        // The range operator is checked before the field, so a range definition reports Range even
        // when no field is resolved.
        if (this.CriterionComparisonOperator == RangeComparisonOperator)
        {
          return DesignStandardType.Range;
        }
        if (CriterionField == null)
        {
          return DesignStandardType.Undefined;
        }
        // Enumerated and text data types are checked before numeric ones, and any data type not
        // listed gives Undefined.
        if (CriterionField.FieldDataType == FieldDataType.Enumerated)
        {
          return DesignStandardType.Enumerated;
        }
        if ((CriterionField.FieldDataType == FieldDataType.LongText || CriterionField.FieldDataType == FieldDataType.Text))
        {
          return DesignStandardType.Nonnumerical;
        }
        if (((CriterionField.FieldDataType == FieldDataType.Integer || CriterionField.FieldDataType == FieldDataType.Real) 
          && CriterionComparisonOperator == RangeComparisonOperator))
        {
          return DesignStandardType.Range;
        }
        if ((CriterionField.FieldDataType == FieldDataType.Integer || CriterionField.FieldDataType == FieldDataType.Real)
            && CriterionComparisonOperator != RangeComparisonOperator)
        {
          return DesignStandardType.Numerical;
        }
        
        return DesignStandardType.Undefined;
      }
    }

    public bool IsEnabled
    {
      get { return m_isEnabled; }
      set { m_isEnabled = value; }
    }

    public string StandardLabel
    {
      get { return m_standardLabel; }
      set { m_standardLabel = value; }
    }

    public NotificationLevel MessageLevel
    {
      get { return m_messageLevel; }
      set { m_messageLevel = value; }
    }

    public int ElementTypeID
    {
      get { return m_elementTypeID; }
      set { m_elementTypeID = value; }
    }

    public string TargetFieldName
    {
      get { return m_targetFieldName; }
      set { m_targetFieldName = value; }
    }

    public string TargetAlternativeName
    {
      get { return m_targetAlternativeName; }
      set { m_targetAlternativeName = value; }
    }

    public int CriterionComparisonOperator
    {
      get { return m_criterionComparisonOperator; }
      // Switching to the range operator clears the single criterion value.
      set 
      { 
        m_criterionComparisonOperator = value;
        if (value == RangeComparisonOperator)
        {
          CriterionValue = string.Empty;
        }
        else
        {
          // Neither bound setter stores anything unless Type is Range and the text parses, so an
          // empty string leaves both stored bounds as they were.
          MinimumValue = MaximumValue = string.Empty;
        }
      }
    }

    public Unit CriterionUnit
    {
      get { return m_criterionUnit; }
      set { m_criterionUnit = value; }
    }

    public string CriterionValue
    {
      get { return m_criterionValue; }
      set
      {
        // For a numerical definition, a parseable value is also copied into the stored minimum;
        // for example, "12.5" sets m_minimumValue to 12.5. Type is read before the new value is
        // assigned.
        if (Type == DesignStandardType.Numerical && double.TryParse(value, out var temp))
        {
          m_minimumValue = temp;
        }
        m_criterionValue = value;
      }
    }
    
    public int CriterionEnumValue
    {
      get { return m_criterionEnumValue; }
      set { m_criterionEnumValue = value; }
    }

    public string MinimumValue
    {
      get
      {
        // Only a range definition exposes its stored bound; a numerical one always reports "0" and
        // any other type reports an empty string.
        if (Type == DesignStandardType.Range)
        {
          return m_minimumValue.ToString();
        }
        else if (Type == DesignStandardType.Numerical)
        {
          return "0";
        }
        return "";
      }
      set
      {
        // Text that does not parse, or any value set while Type is not Range, is silently ignored.
        if (Type == DesignStandardType.Range && Double.TryParse(value, out var temp))
        {
          m_minimumValue = temp;
        }
      }
    }

    public string MaximumValue
    {
      get
      {
        if (Type == DesignStandardType.Range)
        {
          return m_maximumValue.ToString();
        }
        else if (Type == DesignStandardType.Numerical)
        {
          return "0";
        }
        return "";
      }
      set
      {
        if (Type == DesignStandardType.Range && Double.TryParse(value, out var temp))
        {
          m_maximumValue = temp;
        }
      }
    }

    public Guid DefinitionGuid
    {
        get { return m_definitionGuid; }
        set { m_definitionGuid = value; }
    }

    /// <summary>
    /// Derived from the number of names in ComparisonOperator rather than from a member. For
    /// example, six names would give 7.
    /// </summary>
    public int RangeComparisonOperator { get { return Enum.GetNames(typeof(ComparisonOperator)).Length + 1; } }

    public void Write(IStorageWriteStream astream)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region IStorable Members

    public object[] ToArray()
    {
      // Positions are fixed and readers depend on them. Position 4 is always null, and both bounds
      // are stored as doubles whatever the type.
      return new object[] { m_isEnabled, m_standardLabel, m_messageLevel, m_elementTypeID, null, m_targetFieldName, m_targetAlternativeName,
                            m_criterionComparisonOperator, m_criterionValue, m_minimumValue, m_maximumValue, m_criterionEnumValue, m_criterionUnit, m_definitionGuid };
    }

    #endregion
  }
}
