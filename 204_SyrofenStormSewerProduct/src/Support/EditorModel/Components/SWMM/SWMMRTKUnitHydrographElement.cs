/*
 * Wraps one unit hydrograph row, identified by an element id, as a set of properties over shared
 * field objects. Every value is read from or written to its field at that element id, so several
 * elements can share the same field instances and differ only by id. A setter does nothing when
 * its field is null. The month label comes from a choice list that is built from the month field
 * on first use and then cached.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
  using System;
  using System.Collections;
  using Syrofen.Domain;
  using Syrofen.Framework.Adapting;
  using Syrofen.Support.Support;

  /// <summary>
  /// Summary description for SWMMRTKUnitHydrographElement.
  /// </summary>
  public class SWMMRTKUnitHydrographElement
  {
    #region Fields
    /// <summary>
    /// The row index that is passed to every GetValue and SetValue call and used to pick the month
    /// from the choice list.
    /// </summary>
    private int m_elementId;
    private IField m_monthField;
    private IField m_overrideField;
    private IUnitizedField m_rField;
    private IUnitizedField m_tField;
    private IUnitizedField m_kField;
    private IUnitizedField m_dmaxField;
    private IUnitizedField m_drecField;
    private IUnitizedField m_doField;
    /// <summary>
    /// Cached choice list, filled on the first read of Month and reused on later reads.
    /// </summary>
    private IList          m_months;
    private IDictionary    m_fieldsDictionary;
    private int            m_swmmUnitHydrographId;

    #endregion
    public SWMMRTKUnitHydrographElement(IField monthField,
                              IField overrideField,
                              IUnitizedField rField,
                              IUnitizedField tField,
                              IUnitizedField kField,
                              IUnitizedField dmaxField,
                              IUnitizedField drecField,
                              IUnitizedField doField,
                              int elementId, 
                              IDictionary fieldsDictionary,
                              int aswmmUnitHydrographId)
    {
      m_monthField = monthField;
      m_overrideField = overrideField;
      m_dmaxField = dmaxField;
      m_doField = doField;
      m_drecField = drecField;
      m_kField = kField;
      m_rField = rField;
      m_tField = tField;
      m_elementId = elementId;
      m_fieldsDictionary = fieldsDictionary;
      m_swmmUnitHydrographId = aswmmUnitHydrographId;
    }

      /// <summary>
      /// Returns an empty string when there is no month field. Otherwise it takes the entry at
      /// position ElementId in the choice list and returns that entry's key as text, so element id
      /// 2 reads the third entry.
      /// </summary>
      public string Month
      {
          get
          {
              if (MonthEnumeratedField != null)
              {
                  if (m_months == null)
                  {
                      m_months = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(MonthEnumeratedField);
                  }
                  return ((DictionaryEntryEx)m_months[ElementId]).Key.ToString();
              }
              else
                  return String.Empty;
          }
      }

      /// <summary>
      /// Reads false when the field is null. The unboxing cast throws when the field holds no value
      /// for this id, and the setter throws if the field does not implement IEditField.
      /// </summary>
      public bool Override
      {
          get
          {
              return m_overrideField != null && (bool)m_overrideField.GetValue(ElementId);
          }
          set
          {
              if (m_overrideField != null)
              {
                  ((IEditField)m_overrideField).SetValue(ElementId, value);
              }
          }
      }

    /// <summary>
    /// Write-only. The value goes straight into the R field at this element id, and nothing happens
    /// when that field is null; the setters below follow the same pattern.
    /// </summary>
    public double R
    {
      set 
      {
        if ( m_rField != null ) 
        {
          ((IEditField)m_rField).SetValue(ElementId, value);
        }
      }
    }

    public double K
    {
      set 
      {
        if ( m_kField != null ) 
        {
          ((IEditField)m_kField).SetValue(ElementId, value);
        }
      }
    }

    public double T
    {
      set 
      {
        if ( m_tField != null ) 
        {
          ((IEditField)m_tField).SetValue(ElementId, value);
        }
      }
    }


    public double MaximumDepth
    {
      set 
      {
        if ( m_dmaxField != null ) 
        {
          ((IEditField)m_dmaxField).SetValue(ElementId, value);
        }
      }
    }


    public double RecoveryRate
    {
      set 
      {
        if ( m_drecField != null ) 
        {
          ((IEditField)m_drecField).SetValue(ElementId, value);
        }
      }
    }

    public double StartingDepth
    {
      set 
      {
        if ( m_doField != null ) 
        {
          ((IEditField)m_doField).SetValue(ElementId, value);
        }
      }
    }

      private int ElementId
      {
          get { return m_elementId; }
      }

      /// <summary>
      /// A hard cast, so a month field that is not enumerated makes Month throw
      /// InvalidCastException.
      /// </summary>
      private IEnumeratedField MonthEnumeratedField
      {
          get { return (IEnumeratedField)m_monthField; }
      }
  }
}
