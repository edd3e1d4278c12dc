/*
 * Produces a one-line text summary of a single inflow row, chosen by that row's inflow type.
 * GetValue reads the type and the per-type values through named fields of the collection field
 * list manager. It then formats either a hydrograph curve count, a pattern ID with its label from
 * the pattern manager, or nothing. The bulk GetValues calls return null, so only per-row reads
 * yield text.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Domain
{
  public class SanitaryInflowCollectionDescriptionField : IField
  {
    #region Constants and Fields

    /// <summary>
    /// Each instance keeps the manager passed to its own constructor.
    /// </summary>
    private ICollectionFieldListManager m_CollectionFieldListManager;
    private IInflowListCollectionField         m_inflowListCollectionField;

    /// <summary>
    /// Per instance like the list manager; set once by the constructor.
    /// </summary>
    private IModelingElementManager m_PatternLoadManager;

    /// <summary>
    /// Invoked on each use rather than cached, so curve counts are read for whatever element the
    /// delegate returns at that moment.
    /// </summary>
    private ElementIDDelegate m_elementID;

    #endregion

    public SanitaryInflowCollectionDescriptionField(IInflowListCollectionField inflowListCollectionField,
                                                                    ICollectionFieldListManager acollectionFieldListManager,
                                                                    IModelingElementManager patternLoadManager,
                                                                    ElementIDDelegate elementID)
    {
      m_elementID = elementID;
      m_inflowListCollectionField = inflowListCollectionField;
      m_CollectionFieldListManager = acollectionFieldListManager;
      m_PatternLoadManager = patternLoadManager;
    }

    #region IField Members

    /// <summary>
    /// Example: a pattern-type row with pattern 7 whose label is Base gives "7:  Base"; a missing
    /// or non-integer pattern gives the localized FixedLoadPattern text; fixed-load rows and any
    /// unlisted inflow type give an empty string.
    /// </summary>
    public object GetValue(int id)
    {
      string result = string.Empty;

      InflowTypeEnum inflowType = GetInflowType(id);

      switch (inflowType)
      {
        case InflowTypeEnum.HydrographLoadType:

          result = TextManager.Current["CurveCount"] + ": " + GetHydrographCurveCount(id);

          break;
        case InflowTypeEnum.InflowPatternType:

          int patternID = GetPatternLoadId(id);

          result = (patternID < 0) ? TextManager.Current["FixedLoadPattern"] : GetPatternLoad(patternID);

          break;
        case InflowTypeEnum.FixedLoadType:
          // nothing for fixed load inflow, just return empty string

          break;

      }
      return result;
    }

    #endregion

    public IDictionary GetValues()
    {
      //there are no ids for description
      return null;
    }
    public IDictionary GetValues(HmIDCollection ids)
    {
      return null;
    }
    #region IField Members


    public int Id
    {
      get { return 0; }
    }

    public string Name
    {
      get
      {
        return "InflowDescription";
      }
    }

    public string Label
    {

      get
      {
        return TextManager.Current["InflowDescription"];
      }

      // Assignments are discarded; the label always comes from the localized text.
      set { /* Do nothing. */ }

    }

   public string Notes
    {
      get { return string.Empty; }
      set { /* Do nothing. */ }
    }

    public string Category
    {
      get { return string.Empty; }
      set { /* Do nothing. */ }
    }

    public FieldDataType FieldDataType
    {
      get { return FieldDataType.Text; }
    }

    #endregion

    /// <summary>
    /// Unboxing to the enum throws InvalidCastException if the InflowType field returns something
    /// other than that enum or its underlying integer type, and NullReferenceException if it
    /// returns null.
    /// </summary>
    private InflowTypeEnum GetInflowType(int id)
    {
      IField fieldLoadDefinition = m_CollectionFieldListManager.Field("InflowType");
      return (InflowTypeEnum)fieldLoadDefinition.GetValue(id);
    }

    /// <summary>
    /// The row's hydrograph index picks which count field the collection field returns for the
    /// current element; that count is then read by element ID, not by row ID.
    /// </summary>
    private string GetHydrographCurveCount(int id)
    {
      IField fieldHydrographIndex = m_CollectionFieldListManager.Field("HydrographLoadType_HydrographIndex");
      int sanitaryHydrographIndex = (int)fieldHydrographIndex.GetValue(id);

      IField fieldCurveCount = InflowListCollectionField.GetHydrographCountFieldFor(ElementID(), sanitaryHydrographIndex);
      return fieldCurveCount.GetValue(ElementID()).ToString();
    }

    private int GetPatternLoadId(int id)
    {

      object fieldValue = m_CollectionFieldListManager.Field("InflowPatternType_InflowPattern").GetValue(id);
      // Null or non-int values map to -1, which GetValue treats as no pattern selected.
      if ((fieldValue == null) || !(fieldValue is int)) return -1;
      return (int)fieldValue;
    }

    private string GetPatternLoad(int patternLoadId)
    {
      return patternLoadId + ":  " + m_PatternLoadManager.Element(patternLoadId).Label;
    }

    private int ElementID()
    {
      return m_elementID();
    }

    #region Accessors

    private IInflowListCollectionField InflowListCollectionField
    {
      get { return m_inflowListCollectionField; }
    }

    #endregion
  }
}
