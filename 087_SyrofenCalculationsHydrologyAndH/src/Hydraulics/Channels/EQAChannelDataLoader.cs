using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels
{
  /// <summary>
  /// Loads an elevation-flow-area table into an EQA channel, either from a conduit, a composite
  /// outlet structure or a dedicated conduit curve, depending on the tag.
  /// </summary>
  public class EQAChannelDataLoader : HHDomainElementLoaderBase
  {
    #region Constructors
    public EQAChannelDataLoader(int ownerId, int id, 
                                                    IDomainDataSet domainDataSet, 
                                                    INumericalEngineInput engineInput,
                                                    string tag, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
    {
      // The tag picks both the source collection and the field names in ReadDataImpl; null, blank
      // and "OVRFLW" all take the same branch.
      Tag = tag;
    }
    #endregion

    #region HHDomainElementLoaderBase Overrides
    public override CalculationType GetCalculationType()
    {
      return CalculationType.Channel;
    }

    public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
    {
      configuration.IncrementCountFor(CalculationType.Channel);
    }

    public override bool GetTableOutput()
    {
      return true;
    }

    /// <summary>
    /// Reads every row of the chosen table in order. Empty or unsorted tables only raise
    /// notifications, so the channel is still returned, possibly with no points.
    /// </summary>
    protected override IHHElement ReadDataImpl(params object[] args)
    {
      IChannelEQA channel = new EQAChannel(OwnerID, ID);
      channel.Label = Label;

      ICollectionFieldListManager collectionFieldListManager = null;
      string label = String.Empty;

      // ovrflw
      if (Tag == null || Tag.Trim() == string.Empty || (Tag != null && Tag == "OVRFLW"))
      {
        // Only a conduit owner reads the conduit curve; any other owner type is read from the
        // composite outlet structure support data.
        if (DomainDataSet.ModelingElementType(OwnerID) == ModelingElementType.Conduit)
        {
          collectionFieldListManager = EngineInput.GetDomainElementValue("Physical", "Conduit", "EQAChannelCurve", ID) as ICollectionFieldListManager;
          label = Syrofen.Support.Support.TextManager.Current["EQAChannelCurve"];
        }
        else
        {
          collectionFieldListManager = EngineInput.GetSupportElementValue("CompositeOutletStructure", "EQAChannelCurve", ID) as ICollectionFieldListManager;
          label = Syrofen.Support.Support.TextManager.Current["ElevationFlowAreaCurve"];
        }
      }
      // eqa curve
      else if (Tag.Trim() == "EQA")
      {
        collectionFieldListManager = EngineInput.GetDomainElementValue("Physical", "Conduit", "ElevationFlowAreaCurve", ID) as ICollectionFieldListManager;
        label = Syrofen.Support.Support.TextManager.Current["ElevationFlowAreaCurve"];
      }

      // These stay null if the tag matches neither branch, so any other tag value fails when the
      // working units are set below.
      IUnitizedField eqaCurveElevationField = null;
      IUnitizedField eqaCurveFlowField = null;
      IUnitizedField eqaCurveAreaField = null;

      // ovrflw
      if (Tag == null || Tag.Trim() == string.Empty || (Tag != null && Tag == "OVRFLW"))
      {
        eqaCurveElevationField = collectionFieldListManager.Field("EQAChannelCurve_Elevation") as IUnitizedField;
        eqaCurveFlowField = collectionFieldListManager.Field("EQAChannelCurve_Flow") as IUnitizedField;
        eqaCurveAreaField = collectionFieldListManager.Field("EQAChannelCurve_Area") as IUnitizedField;
      }
      // eqa curve
      else if (Tag.Trim() == "EQA")
      {
        eqaCurveElevationField = collectionFieldListManager.Field("ElevationFlowAreaCurve_Elevation") as IUnitizedField;
        eqaCurveFlowField = collectionFieldListManager.Field("ElevationFlowAreaCurve_Flow") as IUnitizedField;
        eqaCurveAreaField = collectionFieldListManager.Field("ElevationFlowAreaCurve_Area") as IUnitizedField;
      }

      // Working units are set before any value is read so elevation comes back in feet, flow in
      // cfs and area in square feet.
      eqaCurveElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      eqaCurveFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
      eqaCurveAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

      // An empty table is reported but not rejected; the loop below then adds nothing.
      if (collectionFieldListManager.Count == 0)
      {
        AddUserNotification(
          (int)ModelingElementType.Conduit,
          NotificationLevel.Error,
          "TableNoItems",
          PreCalculationSource,
          ID,
          DomainDataSet.ScenarioManager.ActiveScenarioID,
          new object[] { (int)ModelingElementType.Conduit, label.ToLower() }, new[] { Unit.None, Unit.None},
          new string[2], -1);
      }

      // ensure the table is sorted
      if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldsCollectionSortOrder(
        collectionFieldListManager, eqaCurveElevationField, eqaCurveFlowField, eqaCurveAreaField))
      {
        AddUserNotification(
          (int)ModelingElementType.Conduit,
          NotificationLevel.Error,
          "ChannelElevFlowAreaOrderInvalid",
          PreCalculationSource,
          ID,
          DomainDataSet.ScenarioManager.ActiveScenarioID,
          new object[] { label.ToLower(), eqaCurveElevationField.Label.ToLower(), eqaCurveFlowField.Label.ToLower(), eqaCurveAreaField.Label.ToLower() },
          new Unit[] { Unit.None, Unit.None, Unit.None, Unit.None},
          new string[4], -1);
      }

      for (int i = 0; i < collectionFieldListManager.Count; i++)
      {
        double elevation = eqaCurveElevationField.GetDoubleValue(i);
        double flow      = eqaCurveFlowField.GetDoubleValue(i);
        double area      = eqaCurveAreaField.GetDoubleValue(i);
        channel.EQACollection.Add(elevation, flow, area); 
      }

      return channel;
    }

    /// <summary>
    /// Validation is just a read, because every check is raised while reading.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {
      ReadData();
    }
    #endregion

    #region Helper Properties
    private string Tag {get; set;}
    #endregion
  }
}
