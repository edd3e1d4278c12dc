/*
 * Adapts a choice field to IDomainFieldDefinition for the scenario creator and storm event profile
 * tables. Single-value reads and writes go straight to the AttributeModel. Bulk SetValues calls
 * are handed to whichever of the two table models owns the field. The SupportsSetValues setting
 * holds either a fixed bool or a ReadOnlyDelegate that is evaluated on each read. Typed text is
 * turned into a choice value by comparing it with each choice's value string.
 */
using System;
using System.Globalization;
using System.Reflection;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class ScenarioCreatorChoiceFieldDefinition : ChoiceFieldDefinition, IDomainFieldDefinition
  {
    #region Construction and Destruction

    public ScenarioCreatorChoiceFieldDefinition(IElementEditorModel aam, IField aad, string asName)
      : base(aam, aad, asName)
    {
      // Bulk setting is allowed until a SetSupportsSetValues overload changes it.
      m_supportsSetValues = true;
    }
    #endregion Construction and Destruction

    #region Overrides

    public void SetSupportsSetValues(bool supportsSetValues)
    {
      m_supportsSetValues = supportsSetValues;
    }

    public void SetSupportsSetValues(ReadOnlyDelegate readOnlyDelegate)
    {
      // The delegate shares the field with the bool form and is called again each time
      // SupportsSetValues is read.
      m_supportsSetValues = readOnlyDelegate;
    }

    public bool GetReadOnly(int aiId)
    {
      return GetReadOnlyAt(aiId);
    }

    public double[] GetStatistics(StatisticType[] types,
      int elementTypeID, FilterContextCollection activeFilterContext)
    {
      // Statistics are not available, which SupportsStatistics reports as false.
      throw new NotSupportedException();
    }

    public object GetValue(int aiId)
    {
      return AttributeModel.GetValue(aiId);
    }

    public System.Collections.IDictionary GetValues()
    {
      return AttributeModel.GetValues();
    }

    public void SetValue(int aiId, object aobject)
    {
      ((IEditField)AttributeModel).SetValue(aiId, aobject);
    }

    public void SetValues(SetValuesOperation operation, object newValue)
    {
      // For any other editor model type the call does nothing.
      if (EditorModel is ScenarioCreatorTableModel)
      {
        ((ScenarioCreatorTableModel)EditorModel).SetValues(AttributeModel as ISelectableField, operation, newValue);
      }
      else if (EditorModel is StormEventProfileTableModel)
      {
        ((StormEventProfileTableModel)EditorModel).SetValues(AttributeModel as ISelectableField, operation, newValue);
      }
    }

    public string Validate(int aiId, object aobject)
    {
      return string.Empty;
    }

    public int AttributeId
    {
      get { return AttributeModel.Id; }
    }

    public Syrofen.Support.Units.Unit StatisticsStorageUnit
    {
      get
      {
        return Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(((IUnitizedField)AttributeModel)
          .StorageUnitIndex);
      }
    }

    public bool SupportsSetValues
    {
      get 
      {
        if (m_supportsSetValues is ReadOnlyDelegate)
        {
          // Passes -1 as the position, since the question applies to the whole column rather than
          // to one row.
          return ((ReadOnlyDelegate)m_supportsSetValues)(this, -1);
        }
        else
        {
          // Unboxes the bool stored by the constructor or by SetSupportsSetValues(bool).
          return (bool)m_supportsSetValues;
        }
      }
    }

    public bool SupportsStatistics
    {
      get { return false; }
    }

    public override FieldDataType FieldDataType
    {
      get { return FieldDataType.Custom; }
    }

    protected override object ObjectFromString(int aintIdOrPosition, string astring)
    {
      // Each choice is matched on its value string, compared case-insensitively in the current
      // culture, and the first match returns that choice's value. For example, typing "abc"
      // matches a choice whose value is "ABC". If no choice matches, the result is null.
      if ((ChoiceDisplayMember != null) || (ChoiceValueMember != null))
      {
        object result = null;

        foreach (object choice in GetChoicesAt(aintIdOrPosition))
        {
          if (String.Compare(StringFromChoice(choice), astring, true,
            System.Globalization.CultureInfo.CurrentCulture) == 0)
          {
            return ValueFromChoice(choice);
          }
        }

        return result;
      }

      // When neither member name is set, the base class parses the text.
      return base.ObjectFromString(aintIdOrPosition, astring);
    }

    private string StringFromChoice(object achoice)
    {
      // Builds the string from the value member, not the display member, so typed text must match
      // the stored value.
      return ValueFromChoice(achoice).ToString();
    }

    private object ValueFromChoice(object achoice)
    {
      object result = null;

      if (ChoiceValueMember != null)
      {
        // Uses reflection to read the property, or call the method, named by ChoiceValueMember
        // with no arguments; for example, "Value" on a DictionaryEntryEx entry.
        result = achoice.GetType().InvokeMember(ChoiceValueMember,
          BindingFlags.InvokeMethod | BindingFlags.GetProperty, null, achoice,
          new object[] { }, CultureInfo.InvariantCulture);
      }
      else
      {
        result = achoice;
      }

      return result;
    }
    #endregion

    /// <summary>
    /// Holds either a boxed bool or a ReadOnlyDelegate, and SupportsSetValues checks which one it
    /// is.
    /// </summary>
    private object m_supportsSetValues;
  }

}
