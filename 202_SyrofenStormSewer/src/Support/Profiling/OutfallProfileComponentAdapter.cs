/*
 * Draws an outfall node in a profile. Station placement follows the node base, but the top is the
 * ground elevation and the base's sloped, direction-aware grade lines are replaced with flat ones.
 * A single RENDATIA-in value, and for four named engines a single EGL-in value, is raised to at
 * least the invert and spread from the left station to the right station. SignedLength returns
 * 0.01 ft converted to elevation units instead of zero. The annotation point sits at the center
 * station at ground elevation.
 */
namespace Syrofen.StormSewer.Support.Profiling
{
  using System.Collections.Generic;
  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Steema.TeeChart;
  using Steema.TeeChart.Drawing;
  using Steema.TeeChart.Styles;

  /// <summary>
  /// Outfall adapter: draws flat RENDATIA and EGL lines raised to the invert, and uses ground elevation
  /// as its top.
  /// </summary>
  public class OutfallProfileComponentAdapter : NodeProfileComponentAdapterBase
  {
    #region Constructors (2) 

    /// <summary>
    /// Forwards everything to the node base, which keeps the result adapter. When a previous
    /// element exists, the base also moves the left station to at least aleftStation.
    /// </summary>
    public OutfallProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, 
      int domainElementId,
      IDomainProject domainProject,
      INodeResultProfileAdapter resultProfileAdapter, 
      double aleftStation, 
      int apreviousElementId, 
      int anextElementId,
      Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
      Unit astationUnit,
      int astationDecimalDigits,
      Unit aelevationUnit,
      int aelevationDecimalDigits,
      Unit adischargeUnit,
      int adischargeDecimalDigits,
      Unit aslopeUnit,
      int aslopeDecimalDigits,
      Unit ariseUnit,
      int ariseDecimalDigits)
      : base(aprofileSettingsElement, 
      domainElementId,
      domainProject,
      resultProfileAdapter, 
      aleftStation, 
      apreviousElementId, 
      anextElementId,
      elementIdToStationDataMap,
      astationUnit,
      astationDecimalDigits,
      aelevationUnit,
      aelevationDecimalDigits,
      adischargeUnit,
      adischargeDecimalDigits,
      aslopeUnit,
      aslopeDecimalDigits,
      ariseUnit,
      ariseDecimalDigits) 
    {
    }

    /// <summary>
    /// Uses a null settings element with fixed units: feet, feet, CFS, foot per foot and feet, each
    /// with zero decimal digits.
    /// </summary>
    public OutfallProfileComponentAdapter(int domainElementId,
      IDomainProject domainProject,
      INodeResultProfileAdapter resultProfileAdapter,
      double aleftStation,
      int apreviousElementId,
      int anextElementId,
      Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
      : base(null,
      domainElementId,
      domainProject,
      resultProfileAdapter,
      aleftStation,
      apreviousElementId,
      anextElementId,
      elementIdToStationDataMap,
      //Unit values and index adhered to from 8.5 original code.
      Unit.Feet,
      0,
      Unit.Feet,
      0,
      Unit.CFS,
      0,
      Unit.FootPerFoot,
      0,
      Unit.Feet,
      0)
    {
    }

    #endregion Constructors 

    #region Methods (9) 

    // Public Methods (6) 
 
    public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
    {
      // Delegates with adaptersAreLeftToRight set to true, although the override below never reads
      // that flag.
      ApplyRendatiaPointsAtTime(atime, true, areaPointCollection, linePointCollection);
    }

    /// <summary>
    /// Unlike the base version, this reads no IsActive state and no flow direction, so neither
    /// orientation nor flow swaps the value.
    /// </summary>
    public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
    {
      // The single RENDATIA-in value is drawn flat across the whole outfall, with no orientation swap.
      IUnitizedField rendatiaField = ResultProfileAdapter.GetHydraulicGradeLineInField((IDomainElementManager)DomainElement.Manager);

      // Calls the result adapter directly rather than the virtual GetHydraulicGradeLineInField
      // hook, so overrides of that hook do not affect this method.
      double rendatiaValue =  this.GetUnitizedFieldValue(rendatiaField,
        DomainElement.Id, ProfileUnitType.Elevation);

      // A NaN result leaves both collections untouched.
      if (double.IsNaN(rendatiaValue))
      {
        return;
      }

      // For example, an invert of 100 and a RENDATIA of 98.5 plot at 100.
      rendatiaValue = CapAboveInvert(rendatiaValue);

      // RENDATIA should go from left to right.
      linePointCollection.Add(new GeometryPoint(ProfileComponent.LeftStation, rendatiaValue));
      // Two points at the same elevation give a horizontal line across the outfall.
      linePointCollection.Add(new GeometryPoint(ProfileComponent.RightStation, rendatiaValue));
      // The area receives the same two points, so the fill matches the line exactly.
      areaPointCollection.Add(new GeometryPoint(ProfileComponent.LeftStation, rendatiaValue));
      areaPointCollection.Add(new GeometryPoint(ProfileComponent.RightStation, rendatiaValue));
    }

    /// <summary>
    /// Copies the points into the chart series in the order given, with no capping or sorting.
    /// </summary>
    public override void ApplyRendatiaPoints(GeometryPoint[] areaPoints, GeometryPoint[] linePoints, ref Area rendatiaArea, ref Line rendatiaLine)
    {
      for (int i = 0; i < areaPoints.Length; i++)
      {
        rendatiaArea.Add(areaPoints[i].X, areaPoints[i].Y);
      }

      for (int i = 0; i < linePoints.Length; i++)
      {
        rendatiaLine.Add(linePoints[i].X, linePoints[i].Y);
      }
    }

    public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
    {
      // Delegates with adaptersAreLeftToRight set to true, which the override ignores.
      ApplyEglPointsAtTime(atime, true, ref pointCollection);
    }

    public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight, ref GeometryPointCollection pointCollection)
    {
      //these engines are known to have supporting egl results
      string engineName = NumericalEngineName;
      // Only these four engines read an EGL; any other engine adds no points.
      switch (engineName)
      {
        case "GVFEngine":
        case "GVFPressureEngine":
        case "CivilStormDynamicEngine":
        case "SwmmEngine":
          // Only the EGL-in value is read; this outfall never reads an EGL-out value.
          IUnitizedField eglField = ResultProfileAdapter.GetEnergyGradeLineInField((IDomainElementManager)DomainElement.Manager);
          double eglValue = this.GetUnitizedFieldValue(eglField, DomainElement.Id, ProfileUnitType.Elevation);

          //it's okay if the EGL is NaN - just don't draw it
          if (double.IsNaN(eglValue))
          {
            return;
          }

          // EGL should go from left to right.
          eglValue = CapAboveInvert(eglValue);
          // Capped exactly like the RENDATIA, then drawn flat from the left station to the right
          // station.
          pointCollection.Add(new GeometryPoint(ProfileComponent.LeftStation, eglValue));
          pointCollection.Add(new GeometryPoint(ProfileComponent.RightStation, eglValue));
          break;
        default:
          //do nothing
          break;
      }
    }

    // Protected Methods (3) 

    protected override void InitializeProfileComponent()
    {
      ProfileComponent.GroundSingleElevation = GroundElevation;
      // Unlike the base, which uses TopElevation, the tops are copied from the component's own
      // left and right ground elevations.
      ProfileComponent.LeftTopElevation = ProfileComponent.LeftGroundElevation;
      ProfileComponent.RightTopElevation = ProfileComponent.RightGroundElevation;
      ProfileComponent.RightInvert = InvertElevation;
      ProfileComponent.LeftInvert = InvertElevation;

      // A user-defined station marks the center. With Length 2, station 500 gives a left station
      // of 499 and a right station of 501.
      if (ElementIDToStationDataMap.ContainsKey(DomainElement.Id))
      {
        ProfileComponent.LeftStation = ElementIDToStationDataMap[DomainElement.Id].UserDefinedStation;
        ProfileComponent.LeftStation -= (Length/2);
      }
      else if (PreviousElementID <= 0)
      {
        // A first element with no user station is centered on the station it was given.
        ProfileComponent.LeftStation -= Length/2;
      }

      // The right station is always left plus Length, whichever branch ran.
      ProfileComponent.RightStation = ProfileComponent.LeftStation + Length;
    }

    /// <summary>
    /// Adds one annotation point at the center station at ground elevation.
    /// </summary>
    protected override void ApplyAnnotationPoints(Line aline)
    {
      double xCenter = (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2.0;

      double difflength = ProfileComponent.Length;
      if (difflength == 0)
      {
        difflength = 1;
      }

      double diffValue = ProfileComponent.LeftTopElevation - ProfileComponent.RightTopElevation;
      double m_Slope = (ProfileComponent.LeftTopElevation - ProfileComponent.RightTopElevation) / difflength;

      double yCenter = GroundElevation;
      aline.Add(xCenter, yCenter);
      // Overwrites the label of the point just added, at index Count - 1.
      aline.Labels[aline.Count - 1] = AnnotationString();
    }

    #endregion Methods 

    public override double SignedLength
    {
      get
      {
        //This is the "flowline offset" associated with outfall structures.
        //8.5 Code had this set to zero feet -> but our profile wants the node to remain visible.
        //Though an exact 0 flowline offset in outfall calculations would make it to where
        //it isn't draw anymore, we add this in here to make sure the profile node is drawn the way it was in 8.5
        return UnitConversionManager.Current.UnitAt(ElevationUnitIndex).ConvertFrom(0.01, Unit.Feet);
      }
    }

    public override double TopElevation
    {
      // With the top equal to ground, the outfall is drawn up to its ground elevation.
      get { return GroundElevation; }
    }

    public override double GroundElevation
    {
      get
      {
        // Unlike the base, this looks the field up on every call rather than caching it.
        IUnitizedField groundField = (IUnitizedField)DomainElementManager.DomainElementField("Physical_GroundElevation", "Physical");
        return GetUnitizedFieldValue(groundField, DomainElement.Id, ProfileUnitType.Elevation);
      }
    }

    private double CapAboveInvert(double inputGradeLine)
    {
      // Raises the value to the invert: 101 with an invert of 100 stays 101, and 99 becomes 100. A
      // NaN fails the comparison and is returned unchanged, but both callers have already returned
      // on NaN.
      if(inputGradeLine < InvertElevation)
      {
        inputGradeLine = InvertElevation;
      }

      return inputGradeLine;
    }
  }
}
