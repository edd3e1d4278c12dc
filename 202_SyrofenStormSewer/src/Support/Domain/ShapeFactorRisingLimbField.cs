/*
 * Computed, unitless field that derives a rising-limb percentage from each element's shape factor.
 * Values are computed on every read and never stored. Id and Category come from the wrapped
 * shape-factor field, so this field is placed next to it.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.Domain;
  using System.Collections;
  
  /// <summary>
  /// Summary description for ShapeFactorRisingLimbField.
  /// </summary>
  public class ShapeFactorRisingLimbField : IUnitizedField {
    
    #region Construction
    public ShapeFactorRisingLimbField(IUnitizedField shapeFactorField) {
      m_fieldShapeFactor = shapeFactorField;
    }
    #endregion

    #region IField Members
    public double GetDoubleValue(int id) {
      return ComputeRisingLimb(id);
    }
    public object GetValue(int id) {
      return GetDoubleValue(id);
    }

    /// <summary>
    /// The ids are ignored, and both overloads return a new HmIDToDoubleHashtable created with size
    /// 0, so bulk reads carry no computed values.
    /// </summary>
    public IDictionary GetValues(HmIDCollection ids) {
      return GetValues();
    }

    public IDictionary GetValues() {
      return new HmIDToDoubleHashtable(0);
    }

    public UnitConversionManager.UnitIndex WorkingUnitIndex {
      get {
        return UnitConversionManager.UnitIndex.UnitlessUnit;
      }
      set {
      }
    }

    public UnitConversionManager.UnitIndex StorageUnitIndex {
      get {
        return UnitConversionManager.UnitIndex.UnitlessUnit;
      }
    }

    public string Name {
      get {
        return "ShapeFactorRisingLimbField";
      }
    }

    public FieldDataType FieldDataType {
      get {
        return FieldDataType.Real;
      }
    }

    public string Label {
      get {
        return TextManager.Current[Name];
      }
      set {
      }
    }

    public string Category {
      get {
        return m_fieldShapeFactor.Category;
      }
      set {
      }
    }

    /// <summary>
    /// Adding 1000 gives this field an Id derived from the shape-factor field's Id, so the two do
    /// not share one.
    /// </summary>
    public int Id {
      get {
        return m_fieldShapeFactor.Id + 1000;
      }
    }

    public string Notes {
      get {
        return null;
      }
      set {
      }
    }
    #endregion
    
    #region Implementation
    /// <summary>
    /// A non-positive shape factor returns 0. For example, a factor of 645.3333 gives a ratio of 1,
    /// a RisingLimb of 2/1 - 1 = 1, and 1/(1+1)*100 = 50 percent. A factor of 484 gives a ratio of
    /// 0.75, a RisingLimb of about 1.6667, and 37.5 percent.
    /// </summary>
    private double ComputeRisingLimb(int id) {
      
      double RisingLimb = 0.0d;
      double RisingLimbPct = 0.0d;
      double ShapeFactorValue = ShapeFactor(id);
      //Determine rational equation to compute Rising Limb
      if (ShapeFactorValue > 0.0d) {
        // This reduces to factor*100/(2*645.3333): the percentage grows in proportion to the shape
        // factor and reaches 100 at a factor of 1290.6666.
        RisingLimb = 2.0d / (ShapeFactorValue / 645.3333d) - 1;
        //Convert slope ratio to percent rising limb
        RisingLimbPct = 1 / (1 + RisingLimb) * 100;
      }
      else {
        RisingLimbPct = 0.0d;
      }
      return RisingLimbPct;
    }

    private double ShapeFactor(int id) {
     return m_fieldShapeFactor.GetDoubleValue(id);
    }
    #endregion     

    private IUnitizedField m_fieldShapeFactor;
  }
}
