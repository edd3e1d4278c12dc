/*
 * Adds physical data for surface structures on top of the headloss reader: structure type, plan
 * dimensions, rim elevations and set-rim-to-ground flags. Each of these is read lazily and cached.
 * ReadGravityStructureDiameter turns the type and dimensions into an equivalent diameter and a
 * cross-sectional area, and reports zero or negative dimensions through the structure validation.
 * The rim data is loaded in a single reader call, guarded by RimElevationsInitialized so that
 * repeated requests reuse the first load.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections;

namespace Syrofen.Calculations.StormSewer
{
  public abstract class GravitySurfaceStructureDataReaderBase : GravityStructureDataReaderBase, IGravitySurfaceStructureDataReader, IGravityStructureDataReader, IGravityNodeDataReader, INodeDataReader, IElementDataReader, IDisposable
  {
    private IDictionary m_structureTypeMap;
    private IHmIDToDoubleDictionary m_structureDiameterMap;
    private IHmIDToDoubleDictionary m_structureLengthMap;
    private IHmIDToDoubleDictionary m_structureWidthMap;
    private IDictionary m_setRimToGroundElevMap;
    /// <summary>
    /// Set once both rim maps are stored. Derived readers can clear it through the protected
    /// RimElevationsInitialized setter to force a reload.
    /// </summary>
    private bool m_boolRimElevationsInitialized;

    public IDictionary StructureTypeMap
    {
      get
      {
        if (this.m_structureTypeMap == null)
        {
          // The type, diameter, length and width maps all read from
          // GravitySurfaceStructureElementManager, whatever this reader's ElementTypeId is. The
          // three dimension maps are read in feet.
          IField alternativeField = this.GetAlternativeField("GravityStructureType", AlternativeType.PhysicalAlternative, DomainElementType.GravitySurfaceStructureElementManager);
          this.m_structureTypeMap = alternativeField.GetValues();
        }
        return this.m_structureTypeMap;
      }
    }

    public IHmIDToDoubleDictionary StructureDiameterMap
    {
      get
      {
        if (this.m_structureDiameterMap == null)
        {
          IField alternativeField = this.GetAlternativeField("CircularStructureType_Diameter", AlternativeType.PhysicalAlternative, DomainElementType.GravitySurfaceStructureElementManager);
          ((IUnitizedField) alternativeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
          this.m_structureDiameterMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return this.m_structureDiameterMap;
      }
    }

    public IHmIDToDoubleDictionary StructureLengthMap
    {
      get
      {
        if (this.m_structureLengthMap == null)
        {
          IField alternativeField = this.GetAlternativeField("BoxStructureType_Length", AlternativeType.PhysicalAlternative, DomainElementType.GravitySurfaceStructureElementManager);
          ((IUnitizedField) alternativeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
          this.m_structureLengthMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return this.m_structureLengthMap;
      }
    }

    public IHmIDToDoubleDictionary StructureWidthMap
    {
      get
      {
        if (this.m_structureWidthMap == null)
        {
          IField alternativeField = this.GetAlternativeField("BoxStructureType_Width", AlternativeType.PhysicalAlternative, DomainElementType.GravitySurfaceStructureElementManager);
          ((IUnitizedField) alternativeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
          this.m_structureWidthMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return this.m_structureWidthMap;
      }
    }

    protected override void ReadRimElevationsAndSetRimToGroundData()
    {
      // This guard keeps the load to a single run; GravityStructureSetRimToGroundMap calls this
      // method on every access.
      if (this.RimElevationsInitialized)
        return;
      // Both fields come from one reader call on the Physical alternative. Rim elevation is
      // requested in feet, while the set-rim flags are read with no unit.
      IFieldCollectionDataReader collectionDataReader = this.EngineInput.GetDomainElementDataReader("Physical", "GravitySurfaceStructure", new string[2]
      {
        "Physical_RimElevation",
        "Physical_SetRimToGroundElevation"
      });
      this.ElementIdRimElevationMap = ((IHmIDToDoubleDictionary) collectionDataReader.GetValues("Physical_RimElevation", Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet));
      this.m_setRimToGroundElevMap = collectionDataReader.GetValues("Physical_SetRimToGroundElevation");
      // The flag is set only after both maps are stored, so if either read throws, the flag stays
      // false and the next call tries again.
      this.RimElevationsInitialized = true;
    }

    protected virtual double ReadGravityStructureDiameter(int id, bool isValidating, out double crossSectionalArea)
    {
      crossSectionalArea = 0.0;
      double num1;
      // Returns an equivalent diameter and sets crossSectionalArea through the out parameter. An
      // unrecognised type returns 0 with an area of 0.
      switch ((GravityStructureType) this.StructureTypeMap[id])
      {
        case GravityStructureType.Circular:
          double num2 = this.StructureDiameterMap[id];
          // The area is pi times the diameter squared over 4; for example, a 4 ft diameter gives
          // about 12.566 sq ft. A diameter below SMALLVALUE is returned as 0 with an error
          // notification, but the area keeps the value computed from the diameter as read.
          crossSectionalArea = 3.14159265358979*num2*num2/4.0;
          if (num2 < GravityStructureDataReaderBase.SMALLVALUE)
          {
            num2 = 0.0;
            this.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["CircularStructureType_Diameter"], isValidating);
          }
          return num2;
        case GravityStructureType.Box:
          double num3 = this.StructureLengthMap[id];
          double num4 = this.StructureWidthMap[id];
          // A length or width below SMALLVALUE raises an error notification, but the computation
          // still goes on with the values as read.
          if (num3 < GravityStructureDataReaderBase.SMALLVALUE)
            this.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["BoxStructureType_Length"], isValidating);
          if (num4 < GravityStructureDataReaderBase.SMALLVALUE)
            this.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["BoxStructureType_Width"], isValidating);
          // The plan area is clamped at 0, then turned into the diameter of a circle with the same
          // area, 2*sqrt(A/pi). Example: 4 ft by 3 ft gives 12 sq ft and a diameter of about 3.909
          // ft.
          double num5 = num3*num4;
          if (num5 < 0.0)
            num5 = 0.0;
          double num6 = num5;
          crossSectionalArea = num6;
          double num7 = 2.0*Math.Sqrt(num5/3.14159265358979);
          return num7;
        default:
          num1 = 0.0;
          break;
      }
      return num1;
    }

    public IDictionary GravityStructureSetRimToGroundMap
    {
      get
      {
        // Each access runs the rim load, which returns at once after its first successful run.
        this.ReadRimElevationsAndSetRimToGroundData();
        return this.m_setRimToGroundElevMap;
      }
    }

    protected IGravityStructureValidation GravityStructureValidation
    {
      get
      {
        // Forwards to the engine data loader's structure validation, which the dimension checks
        // use for notifications.
        return this.EngineDataReader.GravityStructureValidation;
      }
    }

    protected bool RimElevationsInitialized
    {
      get
      {
        return this.m_boolRimElevationsInitialized;
      }
      set
      {
        this.m_boolRimElevationsInitialized = value;
      }
    }

    public GravitySurfaceStructureDataReaderBase(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId)
      : base(engineDataReader, engineInput, elementTypeId)
    {
    }
  }
}
