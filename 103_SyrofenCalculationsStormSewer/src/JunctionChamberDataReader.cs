/*
 * Builds one GVFManhole per junction chamber element and returns them as a single list keyed by
 * this reader's element type id. For each element, Load gathers the label, invert, ground and rim
 * elevations, and checks the elevations. It then applies the shared headloss loading, reads
 * coordinates, stores the transition length and sets local constraints. The elevation and length
 * fields are read once in feet before the loop, and each element is then looked up by id.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.Calculations.StormSewer
{
  public class JunctionChamberDataReader : GravityStructureDataReaderBase
  {
    public JunctionChamberDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput)
      : base(engineDataReader, engineInput, 15)
    {
    }

    public override IHmIDToObjectDictionary Load(bool isValidating)
    {
      IHmIDToObjectDictionary idToObjectDictionary1 = (IHmIDToObjectDictionary) this.ModelingElementManager.ModelingElementField("Label").GetValues();
      IField alternativeField1 = this.GetAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, this.ElementTypeId);
      ((IUnitizedField) alternativeField1).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      IHmIDToDoubleDictionary idToDoubleDictionary1 = (IHmIDToDoubleDictionary) alternativeField1.GetValues();
      IField alternativeField2 = this.GetAlternativeField("Physical_SetTopToGroundElevation", AlternativeType.PhysicalAlternative, this.ElementTypeId);
      IDictionary values = alternativeField2.GetValues();
      IField alternativeField3 = this.GetAlternativeField("Physical_TransitionLength", AlternativeType.PhysicalAlternative, this.ElementTypeId);
      ((IUnitizedField) alternativeField3).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      IHmIDToDoubleDictionary idToDoubleDictionary2 = (IHmIDToDoubleDictionary) alternativeField3.GetValues();
      HmIDCollection elementIds = this.EngineInput.GetElementIDs(ModelingElementType.DomainElement, this.ElementTypeId);
      IList idCollection = new ArrayList(elementIds.Count);
      for (int index = 0; index < elementIds.Count; ++index)
      {
        int id = elementIds[index];
        GVFManhole node = new GVFManhole();
        node.HmiID = id;
        node.Label = (string) idToObjectDictionary1[id];
        node.InvertElevation = this.PhysicalNodeInvertElevationMap[id];
        node.GroundElevation = this.GravityNodeGroundElevationMap[id];
        // When the set-top-to-ground flag is true, the rim follows the ground elevation; otherwise
        // the top elevation, read in feet, is used.
        if ((bool) values[id])
          node.RimElevation = node.GroundElevation;
        else
          node.RimElevation = idToDoubleDictionary1[id];
        this.EngineDataReader.GravityStructureValidation.ValidateElevations(id, node.InvertElevation, node.RimElevation, isValidating);
        node.BoltedCover = true;
        // Headloss settings come from the shared base method and may add notifications for this
        // id.
        this.LoadHeadlossData(node, id, isValidating);
        this.ReadCoordinates(node);
        double num = idToDoubleDictionary2[id];
        if (num < 0.0)
          this.EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error, id, TextManager.Current["Physical_TransitionLength"], isValidating);
        // The transition length is stored in Diameter even when it is negative; the notification
        // does not stop the load.
        node.Diameter = num;
        this.SetNodeLocalConstraint(node, isValidating);
        idCollection.Add(node);
      }
      // All nodes go into one list stored under this reader's element type id.
      IHmIDToObjectDictionary idToObjectDictionary2 = new HmIDToObjectHashtable(1);
      idToObjectDictionary2[this.ElementTypeId] = idCollection;
      return idToObjectDictionary2;
    }

    /// <summary>
    /// Left empty so no rim data is read through this hook; Load takes rim values from the
    /// top-elevation fields instead.
    /// </summary>
    protected override void ReadRimElevationsAndSetRimToGroundData()
    {
    }
  }
}
