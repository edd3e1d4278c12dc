/*
 * Manages ditch-inlet-on-grade worksheet elements by exposing thirty named support fields as
 * lazily resolved IEditField properties. The fields cover channel geometry, grate settings and
 * hydraulic results. The first time a property is read, it looks its field up by a string key
 * through the inherited SupportElementField and keeps the result in a private member. Copy runs
 * the base copy and then moves every one of these field values from a source ID to a destination
 * ID. The access methods return a field's full set of values through GetValues, and
 * NewModelingElement creates DitchInletOnGradeWorksheetElement instances bound to this manager and
 * its data broker.
 */
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;


namespace Syrofen.FlowMaster.Domain.Inlets
{
  /// <summary>
  /// Derives from WorksheetElementManager, so the data set and broker given to the constructor go
  /// to the base class, which supplies SupportElementField, SupportElementManagerDataBroker and the
  /// base Copy that this class builds on.
  /// </summary>
  public class DitchInletOnGradeWorksheetElementManager : WorksheetElementManager
  {
    #region Private Member Variables

    /// <summary>
    /// Cache for the RoughnessCoefficient field. This member and the twenty-nine below it start
    /// null and are filled on the first read of the matching property, so code in this class should
    /// go through the properties rather than read these members directly.
    /// </summary>
    private IEditField m_roughnesscoefficient;
    private IEditField m_slope;
    private IEditField m_leftsideslope;
    private IEditField m_rightsideslope;
    private IEditField m_bottomwidth;
    private IEditField m_discharge;
    private IEditField m_efficiency;
    private IEditField m_gratewidth;
    private IEditField m_gratelength;
    private IEditField m_gratetype;
    private IEditField m_grateflowoption;
    private IEditField m_clogging;
    private IEditField m_interceptedflow;
    private IEditField m_bypassflow;
    private IEditField m_flowarea;
    private IEditField m_wettedperimeter;
    private IEditField m_topwidth;
    private IEditField m_velocity;
    private IEditField m_splashovervelocity;
    private IEditField m_frontalflowfactor;
    private IEditField m_sideflowfactor;
    private IEditField m_grateflowratio;
    private IEditField m_activegratelength;
    private IEditField m_criticaldepth;
    private IEditField m_criticalslope;
    private IEditField m_froudenumber;
    private IEditField m_flowtype;
    private IEditField m_specificenergy;
    private IEditField m_velocityhead;
    private IEditField m_depth;

    #endregion

    #region Constructors

    /// <summary>
    /// The base constructor runs first with both arguments, so the inherited members that the field
    /// properties rely on exist before AssignFields is called.
    /// </summary>
    public DitchInletOnGradeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
      : base(domainDataSet, supportElementManagerDataBroker)
    {
      AssignFields();
    }
    #endregion

    #region Overridden Methods

    /// <summary>
    /// Copies a worksheet element's values by ID: the base copy runs first, then each of the thirty
    /// fields is read from sourceID and written to destinationID, one field at a time.
    /// </summary>
    public override void Copy(int destinationID, int sourceID)
    {
      // Runs ahead of the field copies, so whatever the base class copies is handled before the
      // fields this class adds.
      base.Copy(destinationID, sourceID);

      // Each line resolves its field through the lazy property, so a Copy call can be the first
      // code to look fields up. A field added to this class is not copied unless a matching line
      // is added here.
      ActiveGrateLengthField.SetValue(destinationID, ActiveGrateLengthField.GetValue(sourceID));
      BottomWidthField.SetValue(destinationID, BottomWidthField.GetValue(sourceID));
      BypassFlowField.SetValue(destinationID, BypassFlowField.GetValue(sourceID));
      CloggingField.SetValue(destinationID, CloggingField.GetValue(sourceID));
      CriticalDepthField.SetValue(destinationID, CriticalDepthField.GetValue(sourceID));
      CriticalSlopeField.SetValue(destinationID, CriticalSlopeField.GetValue(sourceID));
      DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
      DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
      EfficiencyField.SetValue(destinationID, EfficiencyField.GetValue(sourceID));
      FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
      FlowTypeField.SetValue(destinationID, FlowTypeField.GetValue(sourceID));
      FrontalFlowFactorField.SetValue(destinationID, FrontalFlowFactorField.GetValue(sourceID));
      GrateFlowOptionField.SetValue(destinationID, GrateFlowOptionField.GetValue(sourceID));
      FroudeNumberField.SetValue(destinationID, FroudeNumberField.GetValue(sourceID));
      GrateFlowRatioField.SetValue(destinationID, GrateFlowRatioField.GetValue(sourceID));
      GrateLengthField.SetValue(destinationID, GrateLengthField.GetValue(sourceID));
      GrateTypeField.SetValue(destinationID, GrateTypeField.GetValue(sourceID));
      GrateWidthField.SetValue(destinationID, GrateWidthField.GetValue(sourceID));
      InterceptedFlowField.SetValue(destinationID, InterceptedFlowField.GetValue(sourceID));
      LeftSideSlopeField.SetValue(destinationID, LeftSideSlopeField.GetValue(sourceID));
      RightSideSlopeField.SetValue(destinationID, RightSideSlopeField.GetValue(sourceID));
      RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
      SideFlowFactorField.SetValue(destinationID, SideFlowFactorField.GetValue(sourceID));
      SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
      SpecificEnergyField.SetValue(destinationID, SpecificEnergyField.GetValue(sourceID));
      SplashOverVelocityField.SetValue(destinationID, SplashOverVelocityField.GetValue(sourceID));
      TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
      VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
      VelocityHeadField.SetValue(destinationID, VelocityHeadField.GetValue(sourceID));
      WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
    }

    #endregion

    #region Overridden Protected Methods

    /// <summary>
    /// Called with an element ID; builds the typed element and passes it this manager and the
    /// inherited broker, so the element works against the same fields.
    /// </summary>
    protected override IModelingElement NewModelingElement(int aid)
    {
      return new DitchInletOnGradeWorksheetElement(aid, this, this.SupportElementManagerDataBroker);
    }
    #endregion

    #region Private Support Methods

    private void AssignFields()
    {
    }


    #endregion

    #region Properties

    /// <summary>
    /// Lazy getter pattern used by every field property: the first read calls SupportElementField
    /// with the field's key and casts the result to IEditField, and later reads return the cached
    /// member without another lookup.
    /// </summary>
    public IEditField RoughnessCoefficientField
    {
      get
      {
        // If the lookup returned null, the member stays null, so the next read tries the lookup
        // again instead of keeping a missing field.
        if (m_roughnesscoefficient == null)
        {
          // The explicit cast throws InvalidCastException when the looked-up object does not
          // implement IEditField, and the string key must match the field's name exactly for the
          // lookup to find it.
          m_roughnesscoefficient = (IEditField)SupportElementField("RoughnessCoefficient");
        }
        return m_roughnesscoefficient;
      }
    }

    public IEditField SlopeField
    {
      get
      {
        if (m_slope == null)
        {
          m_slope = (IEditField)SupportElementField("Slope");
        }
        return m_slope;
      }
    }

    public IEditField LeftSideSlopeField
    {
      get
      {
        if (m_leftsideslope == null)
        {
          m_leftsideslope = (IEditField)SupportElementField("LeftSideSlope");
        }
        return m_leftsideslope;
      }
    }

    public IEditField RightSideSlopeField
    {
      get
      {
        if (m_rightsideslope == null)
        {
          m_rightsideslope = (IEditField)SupportElementField("RightSideSlope");
        }
        return m_rightsideslope;
      }
    }

    public IEditField BottomWidthField
    {
      get
      {
        if (m_bottomwidth == null)
        {
          m_bottomwidth = (IEditField)SupportElementField("BottomWidth");
        }
        return m_bottomwidth;
      }
    }

    /// <summary>
    /// Every property here is read-only; callers change values through the returned IEditField, as
    /// Copy does with SetValue.
    /// </summary>
    public IEditField DischargeField
    {
      get
      {
        if (m_discharge == null)
        {
          m_discharge = (IEditField)SupportElementField("Discharge");
        }
        return m_discharge;
      }
    }

    public IEditField EfficiencyField
    {
      get
      {
        if (m_efficiency == null)
        {
          m_efficiency = (IEditField)SupportElementField("Efficiency");
        }
        return m_efficiency;
      }
    }

    public IEditField GrateWidthField
    {
      get
      {
        if (m_gratewidth == null)
        {
          m_gratewidth = (IEditField)SupportElementField("GrateWidth");
        }
        return m_gratewidth;
      }
    }

    public IEditField GrateLengthField
    {
      get
      {
        if (m_gratelength == null)
        {
          m_gratelength = (IEditField)SupportElementField("GrateLength");
        }
        return m_gratelength;
      }
    }

    public IEditField GrateTypeField
    {
      get
      {
        if (m_gratetype == null)
        {
          m_gratetype = (IEditField)SupportElementField("GrateType");
        }
        return m_gratetype;
      }
    }

    /// <summary>
    /// GrateFlowOption is reached only through this property, since the access section has no value
    /// method for it, but Copy still transfers it.
    /// </summary>
    public IEditField GrateFlowOptionField
    {
      get
      {
        if (m_grateflowoption == null)
        {
          m_grateflowoption = (IEditField)SupportElementField("GrateFlowOption");
        }
        return m_grateflowoption;
      }
    }

    public IEditField CloggingField
    {
      get
      {
        if (m_clogging == null)
        {
          m_clogging = (IEditField)SupportElementField("Clogging");
        }
        return m_clogging;
      }
    }

    public IEditField InterceptedFlowField
    {
      get
      {
        if (m_interceptedflow == null)
        {
          m_interceptedflow = (IEditField)SupportElementField("InterceptedFlow");
        }
        return m_interceptedflow;
      }
    }

    public IEditField BypassFlowField
    {
      get
      {
        if (m_bypassflow == null)
        {
          m_bypassflow = (IEditField)SupportElementField("BypassFlow");
        }
        return m_bypassflow;
      }
    }

    public IEditField FlowAreaField
    {
      get
      {
        if (m_flowarea == null)
        {
          m_flowarea = (IEditField)SupportElementField("FlowArea");
        }
        return m_flowarea;
      }
    }

    public IEditField WettedPerimeterField
    {
      get
      {
        if (m_wettedperimeter == null)
        {
          m_wettedperimeter = (IEditField)SupportElementField("WettedPerimeter");
        }
        return m_wettedperimeter;
      }
    }

    public IEditField TopWidthField
    {
      get
      {
        if (m_topwidth == null)
        {
          m_topwidth = (IEditField)SupportElementField("TopWidth");
        }
        return m_topwidth;
      }
    }

    public IEditField VelocityField
    {
      get
      {
        if (m_velocity == null)
        {
          m_velocity = (IEditField)SupportElementField("Velocity");
        }
        return m_velocity;
      }
    }

    public IEditField SplashOverVelocityField
    {
      get
      {
        if (m_splashovervelocity == null)
        {
          m_splashovervelocity = (IEditField)SupportElementField("SplashOverVelocity");
        }
        return m_splashovervelocity;
      }
    }

    public IEditField FrontalFlowFactorField
    {
      get
      {
        if (m_frontalflowfactor == null)
        {
          m_frontalflowfactor = (IEditField)SupportElementField("FrontalFlowFactor");
        }
        return m_frontalflowfactor;
      }
    }

    public IEditField SideFlowFactorField
    {
      get
      {
        if (m_sideflowfactor == null)
        {
          m_sideflowfactor = (IEditField)SupportElementField("SideFlowFactor");
        }
        return m_sideflowfactor;
      }
    }

    public IEditField GrateFlowRatioField
    {
      get
      {
        if (m_grateflowratio == null)
        {
          m_grateflowratio = (IEditField)SupportElementField("GrateFlowRatio");
        }
        return m_grateflowratio;
      }
    }

    public IEditField ActiveGrateLengthField
    {
      get
      {
        if (m_activegratelength == null)
        {
          m_activegratelength = (IEditField)SupportElementField("ActiveGrateLength");
        }
        return m_activegratelength;
      }
    }

    /// <summary>
    /// The properties differ only in their key and cache member. A new one needs its own member
    /// declared above, this same shape and a line in Copy.
    /// </summary>
    public IEditField CriticalDepthField
    {
      get
      {
        if (m_criticaldepth == null)
        {
          m_criticaldepth = (IEditField)SupportElementField("CriticalDepth");
        }
        return m_criticaldepth;
      }
    }

    public IEditField CriticalSlopeField
    {
      get
      {
        if (m_criticalslope == null)
        {
          m_criticalslope = (IEditField)SupportElementField("CriticalSlope");
        }
        return m_criticalslope;
      }
    }

    public IEditField FroudeNumberField
    {
      get
      {
        if (m_froudenumber == null)
        {
          m_froudenumber = (IEditField)SupportElementField("FroudeNumber");
        }
        return m_froudenumber;
      }
    }

    /// <summary>
    /// Copy treats this field exactly like the numeric ones, passing whatever GetValue returns
    /// straight to SetValue with no conversion.
    /// </summary>
    public IEditField FlowTypeField
    {
      get
      {
        if (m_flowtype == null)
        {
          m_flowtype = (IEditField)SupportElementField("FlowType");
        }
        return m_flowtype;
      }
    }

    public IEditField SpecificEnergyField
    {
      get
      {
        if (m_specificenergy == null)
        {
          m_specificenergy = (IEditField)SupportElementField("SpecificEnergy");
        }
        return m_specificenergy;
      }
    }

    public IEditField VelocityHeadField
    {
      get
      {
        if (m_velocityhead == null)
        {
          m_velocityhead = (IEditField)SupportElementField("VelocityHead");
        }
        return m_velocityhead;
      }
    }

    public IEditField DepthField
    {
      get
      {
        if (m_depth == null)
        {
          m_depth = (IEditField)SupportElementField("Depth");
        }
        return m_depth;
      }
    }


    #endregion

    #region Public Access Methods

    /// <summary>
    /// Access methods: each returns the IDictionary produced by GetValues on its field property,
    /// resolving the field first if no earlier call has done so.
    /// </summary>
    public IDictionary RoughnessCoefficient()
    {
      return RoughnessCoefficientField.GetValues();
    }

    public IDictionary Slope()
    {
      return SlopeField.GetValues();
    }

    public IDictionary LeftSideSlope()
    {
      return LeftSideSlopeField.GetValues();
    }

    public IDictionary RightSideSlope()
    {
      return RightSideSlopeField.GetValues();
    }

    public IDictionary BottomWidth()
    {
      return BottomWidthField.GetValues();
    }

    public IDictionary Discharge()
    {
      return DischargeField.GetValues();
    }

    public IDictionary Efficiency()
    {
      return EfficiencyField.GetValues();
    }

    public IDictionary GrateWidth()
    {
      return GrateWidthField.GetValues();
    }

    public IDictionary GrateLength()
    {
      return GrateLengthField.GetValues();
    }

    public IDictionary GrateType()
    {
      return GrateTypeField.GetValues();
    }

    public IDictionary Clogging()
    {
      return CloggingField.GetValues();
    }

    public IDictionary InterceptedFlow()
    {
      return InterceptedFlowField.GetValues();
    }

    public IDictionary BypassFlow()
    {
      return BypassFlowField.GetValues();
    }

    public IDictionary FlowArea()
    {
      return FlowAreaField.GetValues();
    }

    public IDictionary WettedPerimeter()
    {
      return WettedPerimeterField.GetValues();
    }

    public IDictionary TopWidth()
    {
      return TopWidthField.GetValues();
    }

    public IDictionary Velocity()
    {
      return VelocityField.GetValues();
    }

    public IDictionary SplashOverVelocity()
    {
      return SplashOverVelocityField.GetValues();
    }

    public IDictionary FrontalFlowFactor()
    {
      return FrontalFlowFactorField.GetValues();
    }

    public IDictionary SideFlowFactor()
    {
      return SideFlowFactorField.GetValues();
    }

    public IDictionary GrateFlowFactor()
    {
      return GrateFlowRatioField.GetValues();
    }

    public IDictionary GrateFlowRatio()
    {
      return GrateFlowRatioField.GetValues();
    }

    public IDictionary ActiveGrateLength()
    {
      return ActiveGrateLengthField.GetValues();
    }

    public IDictionary CriticalDepth()
    {
      return CriticalDepthField.GetValues();
    }

    public IDictionary CriticalSlope()
    {
      return CriticalSlopeField.GetValues();
    }

    public IDictionary FroudeNumber()
    {
      return FroudeNumberField.GetValues();
    }

    public IDictionary FlowType()
    {
      return FlowTypeField.GetValues();
    }

    public IDictionary SpecificEnergy()
    {
      return SpecificEnergyField.GetValues();
    }


    /// <summary>
    /// As with every access method, the field is resolved through its property; if the lookup
    /// yields null, the GetValues call on it throws NullReferenceException.
    /// </summary>
    public IDictionary VelocityHead()
    {
      return VelocityHeadField.GetValues();
    }

    /// <summary>
    /// Like the other access methods, this adds no filtering or conversion, so callers get exactly
    /// what DepthField.GetValues returns.
    /// </summary>
    public IDictionary Depth()
    {
      return DepthField.GetValues();
    }

    #endregion

  }
}
