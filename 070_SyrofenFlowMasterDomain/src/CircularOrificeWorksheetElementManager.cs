/*
 * Owns the per-element storage fields for circular orifice worksheets and creates
 * CircularOrificeWorksheetElement instances bound to itself, which is why those elements can cast
 * their Manager to this type. Each field is looked up by name through SupportElementField on first
 * access, and the IEditField is kept for later calls. Besides the field properties, the manager
 * offers bulk reads of each field through GetValues. Its Copy method duplicates all ten orifice
 * values from one element id to another after the base copy.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.FlowMaster.Domain
{
  public class CircularOrificeWorksheetElementManager : WorksheetElementManager
  {
    #region private variables
    /// <summary>
    /// Null until the matching property first runs; each then holds the field found under the name
    /// passed to SupportElementField.
    /// </summary>
    private IEditField m_discharge = null;
    private IEditField m_headwaterElevation = null;
    private IEditField m_centroidElevation = null;
    private IEditField m_tailwaterElevation = null;
    private IEditField m_dischargeCoefficient = null;
    private IEditField m_diameter = null;
    private IEditField m_headwaterHeightAboveCentroid = null;
    private IEditField m_tailwaterHeightAboveCentroid = null;
    private IEditField m_flowArea = null;
    private IEditField m_velocity = null;
    #endregion

    //**************************************
    // Constructors
    //**************************************
    #region Constructors
    public CircularOrificeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker)
    {
      // AssignFields has an empty body, so nothing is looked up here; the properties below resolve
      // the fields lazily.
      AssignFields();
    }
    #endregion

    protected override IModelingElement NewModelingElement(Int32 aid)
    {
      // Each id gets a CircularOrificeWorksheetElement bound to this manager and its data broker,
      // through which the element reads and writes its values.
      return new CircularOrificeWorksheetElement(aid, this, this.SupportElementManagerDataBroker);
    }

    private void AssignFields()
    { 
    }

    #region Public Properties
    /// <summary>
    /// Field holding the discharge of every element, addressed by element id in GetValue and
    /// SetValue.
    /// </summary>
    public IEditField DischargeField
    {
      get
      {
        // Looks up the field by this exact name on first use and caches it; the cast requires the
        // returned field to be editable. The other field properties follow the same pattern with
        // their own names.
        if (m_discharge == null)
        {
          m_discharge = (IEditField)SupportElementField("Discharge");
        }
        return m_discharge;
      }
    }

    public IEditField HeadwaterElevationField
    {
      get
      {
        if (m_headwaterElevation == null)
        {
          m_headwaterElevation = (IEditField)SupportElementField("HeadwaterElevation");
        }
        return m_headwaterElevation;
      }
    }

    public IEditField CentroidElevationField
    {
      get
      {
        if (m_centroidElevation == null)
        {
          m_centroidElevation = (IEditField)SupportElementField("CentroidElevation");
        }
        return m_centroidElevation;
      }
    }

    public IEditField TailwaterElevationField
    {
      get
      {
        if (m_tailwaterElevation == null)
        {
          m_tailwaterElevation = (IEditField)SupportElementField("TailwaterElevation");
        }
        return m_tailwaterElevation;
      }
    }

    public IEditField DischargeCoefficientField
    {
      get
      {
        if (m_dischargeCoefficient == null)
        {
          m_dischargeCoefficient = (IEditField)SupportElementField("DischargeCoefficient");
        }
        return m_dischargeCoefficient;
      }
    }

    public IEditField DiameterField
    {
      get
      {
        if (m_diameter == null)
        {
          m_diameter = (IEditField)SupportElementField("Diameter");
        }
        return m_diameter;
      }
    }

    public IEditField HeadwaterHeightAboveCentroidField
    {
      get
      {
        if (m_headwaterHeightAboveCentroid == null)
        {
          m_headwaterHeightAboveCentroid = (IEditField)SupportElementField("HeadwaterHeightAboveCentroid");
        }
        return m_headwaterHeightAboveCentroid;
      }
    }

    public IEditField TailwaterHeightAboveCentroidField
    {
      get
      {
        if (m_tailwaterHeightAboveCentroid == null)
        {
          m_tailwaterHeightAboveCentroid = (IEditField)SupportElementField("TailwaterHeightAboveCentroid");
        }
        return m_tailwaterHeightAboveCentroid;
      }
    }

    public IEditField FlowAreaField
    {
      get
      {
        if (m_flowArea == null)
        {
          m_flowArea = (IEditField)SupportElementField("FlowArea");
        }
        return m_flowArea;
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
    #endregion

    //**************************************
    // Methods
    //**************************************
    #region Public Methods

    public IDictionary Discharge()
    {
      // Returns all stored Discharge values at once, as the dictionary produced by GetValues. This
      // bypasses the element getters, so no solve-time calculation runs.
      return DischargeField.GetValues();
    }

    public IDictionary HeadwaterElevation()
    {
      return HeadwaterElevationField.GetValues();
    }

    public IDictionary CentroidElevation()
    {
      return CentroidElevationField.GetValues();
    }

    public IDictionary TailwaterElevation()
    {
      return TailwaterElevationField.GetValues();
    }

    public IDictionary DischargeCoefficient()
    {
      return DischargeCoefficientField.GetValues();
    }

    public IDictionary Diameter()
    {
      return DiameterField.GetValues();
    }

    public IDictionary HeadwaterHeightAboveCentroid()
    {
      return HeadwaterHeightAboveCentroidField.GetValues();
    }

    public IDictionary TailwaterHeightAboveCentroid()
    {
      return TailwaterHeightAboveCentroidField.GetValues();
    }

    /// <summary>
    /// FlowArea, like the other derived values, holds whatever an element's getter last wrote back
    /// during a solve.
    /// </summary>
    public IDictionary FlowArea()
    {
      return FlowAreaField.GetValues();
    }

    public IDictionary Velocity()
    {
      return VelocityField.GetValues();
    }

    public override void Copy(Int32 destinationID, Int32 sourceID)
    {
      // The base copy runs first; each orifice field is then copied from the source id to the
      // destination id.
      base.Copy(destinationID, sourceID);

      // These lines only write fields: solved and derived values are copied as stored, and nothing
      // here runs the element getters' calculations.
      CentroidElevationField.SetValue(destinationID, CentroidElevationField.GetValue(sourceID));
      DiameterField.SetValue(destinationID, DiameterField.GetValue(sourceID));
      DischargeCoefficientField.SetValue(destinationID, DischargeCoefficientField.GetValue(sourceID));
      DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
      FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
      HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
      HeadwaterHeightAboveCentroidField.SetValue(destinationID, HeadwaterHeightAboveCentroidField.GetValue(sourceID));
      TailwaterElevationField.SetValue(destinationID, TailwaterElevationField.GetValue(sourceID));
      TailwaterHeightAboveCentroidField.SetValue(destinationID, TailwaterHeightAboveCentroidField.GetValue(sourceID));
      VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
    }
    #endregion
  }
}
