/*
 * Adapts a plain field to IDomainFieldDefinition for the rows of a ScenarioCreatorTableModel.
 * Single-value reads and writes go straight to the AttributeModel. SetValues applies a bulk
 * operation to the element of every table row through a filter of their ids. SupportsSetValues is
 * a plain bool that is true unless it is changed, and statistics are not supported.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{

  public class ScenarioCreatorFieldDefinition : FieldDefinition, IDomainFieldDefinition
  {
    #region Construction and Destruction

    public ScenarioCreatorFieldDefinition(IElementEditorModel deemb,
      IField aad, string asName)
      : base(deemb, aad, asName)
    {
      m_supportsSetValues = true;
    }
    #endregion Construction and Destruction

    #region Overrides

    public void SetSupportsSetValues(bool supportsSetValues)
    {
      m_supportsSetValues = supportsSetValues;
    }

    public bool GetReadOnly(int aiId)
    {
      return GetReadOnlyAt(aiId);
    }

    public double[] GetStatistics(StatisticType[] types,
      int elementTypeID, FilterContextCollection activeFilterContext)
    {
      throw new NotSupportedException();
    }

    public object GetValue(int aiId)
    {
      return AttributeModel.GetValue(aiId);
    }

    public IDictionary GetValues()
    {
      return AttributeModel.GetValues();
    }

    public void SetValue(int aiId, object aobject)
    {
      ((IEditField)AttributeModel).SetValue(aiId, aobject);
    }

    public void SetValues(SetValuesOperation operation, object newValue)
    {
      // The capacity is set to the row count, because one id is collected for each row.
      HmIDCollection ids = new HmIDCollection(EditorModel.Count);

      for (int i = 0; i < EditorModel.Count; i++)
      {
        // Assumes the owning editor model is a ScenarioCreatorTableModel, and the cast throws
        // otherwise.
        ids.Add(((ScenarioCreatorTableModel)EditorModel).ElementIdAt(i));
      }

      // Limits the bulk operation to the table's rows; for example, a table with 3 rows passes 3
      // ids.
      FilterContextCollection fcc = new FilterContextCollection();
      fcc.IdsToFilter = ids;
      
      ((ISelectableField)AttributeModel).SetValues(operation, newValue, fcc);
    }

		public string Validate(int aiId, object aobject)
		{
			return string.Empty;
		}

    public int AttributeId
    {
      get { return AttributeModel.Id; }
    }

    public Unit StatisticsStorageUnit
    {
      get
      {
        return UnitConversionManager.Current.UnitAt(((IUnitizedField)AttributeModel)
          .StorageUnitIndex);
      }
    }

    /// <summary>
    /// Unlike the choice field definition, this is never a delegate. It is only the bool set in the
    /// constructor or by SetSupportsSetValues.
    /// </summary>
    public bool SupportsSetValues
    {
      get { return m_supportsSetValues; }
    }

    public bool SupportsStatistics
    {
      get { return false; }
    }
    #endregion Overrides

    private bool m_supportsSetValues;
  }

}
