/*
 * Produces a one-line text summary of a single sanitary load row, chosen by the row's load
 * definition type. GetValue reads the type and the per-type values through named fields of the
 * collection field list manager. It resolves IDs to labels through two element managers, one for
 * unit sanitary loads and one for patterns. Hydrograph rows show a curve count taken from the
 * sanitary loads collection field for the current element. The bulk GetValues calls return null,
 * so only per-row reads produce text.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.Domain
{
  public class SanitaryLoadsCollectionDescriptionField : IField
  {
    #region Constants and Fields

    /// <summary>
    /// Each instance keeps the managers passed to its own constructor.
    /// </summary>
    private ICollectionFieldListManager m_CollectionFieldListManager;
    private ISanitaryLoadsCollectionField      m_sanitaryLoadsCollectionField;

    /// <summary>
    /// Resolves unit sanitary load IDs to labels; the pattern manager below does the same for
    /// pattern IDs.
    /// </summary>
    private IModelingElementManager m_UnitSanitaryLoadManager;
    private IModelingElementManager m_PatternLoadManager;

    /// <summary>
    /// Called on each use, so hydrograph counts follow whatever element the delegate currently
    /// returns.
    /// </summary>
    private ElementIDDelegate m_elementID;

    #endregion

    public SanitaryLoadsCollectionDescriptionField(ISanitaryLoadsCollectionField sanitaryLoadsCollectionField,
                                                                    ICollectionFieldListManager acollectionFieldListManager,
                                                                    IModelingElementManager unitSanitaryLoadManager,
                                                                    IModelingElementManager patternLoadManager,
                                                                    ElementIDDelegate elementID)
    {
      m_elementID = elementID;
      m_sanitaryLoadsCollectionField = sanitaryLoadsCollectionField;
      m_CollectionFieldListManager = acollectionFieldListManager;
      m_UnitSanitaryLoadManager = unitSanitaryLoadManager;
      m_PatternLoadManager = patternLoadManager;
    }

    #region IField Members

    /// <summary>
    /// Example: a unit-load row with ID 3 labelled Residential gives just that label, with no ID
    /// prefix unlike patterns; a missing unit load gives the localized noneselected text; any
    /// definition type outside the three cases gives an empty string.
    /// </summary>
    public object GetValue(int id)
    {
      string result = string.Empty;

      LoadDefinitionEnum loadedDefinitionType = GetLoadDefinitionType(id);

      switch (loadedDefinitionType)
      {
        case LoadDefinitionEnum.SanitaryHydrographType:

          result = TextManager.Current["CurveCount"] + ": " + GetHydrographCurveCount(id);

          break;
        case LoadDefinitionEnum.SanitaryPatternLoadType:

          int patternID = GetPatternLoadId(id);

          result = (patternID < 0) ? TextManager.Current["FixedLoadPattern"] : GetPatternLoad(patternID);

          break;
        case LoadDefinitionEnum.SanitaryUnitLoadType:

          int loadingUnitID = GetUnitSanitaryLoadId(id);

            // Because result starts empty, += here yields the same text as a plain assignment.
            result+= (loadingUnitID < 0) ? TextManager.Current["noneselected"] : GetUnitSanitaryLoad(loadingUnitID);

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
        return "LoadDescription";
      }
    }

    public string Label
    {

      get
      {
        return TextManager.Current["LoadDescription"];
      }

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
    /// Unboxing throws if the LoadDefinition field returns null or a value that is not this enum or
    /// its underlying integer type.
    /// </summary>
    private LoadDefinitionEnum GetLoadDefinitionType(int id)
    {
      IField fieldLoadDefinition = CollectionFieldListManager.Field("LoadDefinition");
      return (LoadDefinitionEnum)fieldLoadDefinition.GetValue(id);
    }

    private string GetHydrographCurveCount(int id)
    {
      // The row's hydrograph index chooses the count field; the count itself is then read by
      // element ID rather than by row ID.
      IField fieldHydrographIndex = CollectionFieldListManager.Field("SanitaryHydrographType_HydrographIndex");
      int sanitaryHydrographIndex = (int)fieldHydrographIndex.GetValue(id);

      IField fieldCurveCount = SanitaryLoadsCollectionFIeld.GetHydrographCountFieldFor(ElementID(), sanitaryHydrographIndex);
      return fieldCurveCount.GetValue(ElementID()).ToString();
    }

    private string GetLoadingUnitNumber(int id)
    {
      return CollectionFieldListManager.Field("SanitaryUnitLoadType_LoadingUnitNumber").GetValue(id).ToString();
    }

    private int GetUnitSanitaryLoadId(int id)
    {
      // Null or non-int values become -1, which GetValue shows as the noneselected text.
      object fieldValue = CollectionFieldListManager.Field("SanitaryUnitLoadType_UnitSanitaryLoadId").GetValue(id);
      if ((fieldValue == null) || !(fieldValue is int)) return -1;
      return (int)fieldValue;
    }

    private string GetUnitSanitaryLoad(int unitSanitaryLoadId)
    {
      return UnitSanitaryLoadManager.Element(unitSanitaryLoadId).Label;
    }


    private string GetPatternBaseFlow(int id)
    {
      return CollectionFieldListManager.Field("SanitaryPatternLoadType_SanitaryBaseFlow").GetValue(id).ToString();
    }

    private int GetPatternLoadId(int id)
    {

      object fieldValue = CollectionFieldListManager.Field("SanitaryPatternLoadType_PatternID").GetValue(id);
      if ((fieldValue == null) || !(fieldValue is int)) return -1;
      return (int)fieldValue;
    }

    private string GetPatternLoad(int patternLoadId)
    {
      // Pattern text is the ID, a colon, two spaces and the label, e.g. "12:  Weekday".
      return patternLoadId + ":  " + PatternLoadManager.Element(patternLoadId).Label;
    }

    private int ElementID()
    {
      return m_elementID();
    }

    #region Accessors

    private ICollectionFieldListManager CollectionFieldListManager
    {
      get { return m_CollectionFieldListManager; }
    }

    private ISanitaryLoadsCollectionField SanitaryLoadsCollectionFIeld
    {
      get { return m_sanitaryLoadsCollectionField; }
    }

    private IModelingElementManager UnitSanitaryLoadManager
    {
      get { return m_UnitSanitaryLoadManager; }
    }

    private IModelingElementManager PatternLoadManager
    {
      get { return m_PatternLoadManager; }
    }

    #endregion
  }
}
