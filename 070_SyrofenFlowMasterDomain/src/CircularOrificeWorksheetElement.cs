/*
 * Exposes a circular orifice's hydraulic values as properties stored per element in fields owned
 * by CircularOrificeWorksheetElementManager, and computes whichever value WorksheetSolveFor picks
 * using a CircularOrificeElement. Each NaN-initialised cache field marks a value not yet computed
 * since the last Solve. A getter fills the cache, writes the result back to the manager's field
 * through the property setter, and skips the calculation on later reads. Solve clears the caches
 * for the chosen unknown and the derived values, runs the base solve, and then reads the derived
 * properties so their getters compute and store every result. Getters read each other for their
 * inputs, so reading one value may trigger the calculation of another.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.OrificeElements;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain
{
  public class CircularOrificeWorksheetElement : WorksheetElement
  {
    #region Fields
    /// <summary>
    /// Calculator holding the orifice formulas; every computing getter below routes through this
    /// single instance.
    /// </summary>
    private CircularOrificeElement m_CircularOrificeElement = new CircularOrificeElement();

    /// <summary>
    /// NaN means not computed since the last Solve; these caches are filled only by the getters and
    /// cleared only by Solve.
    /// </summary>
    private double m_Discharge = double.NaN;
    private double m_HeadwaterElevation = double.NaN;
    private double m_CentroidElevation = double.NaN;
    private double m_DischargeCoefficient = double.NaN;
    private double m_Diameter = double.NaN;
    private double m_HeadwaterHeightAboveCentroid = double.NaN;
    private double m_TailwaterHeightAboveCentroid = double.NaN;
    private double m_FlowArea = double.NaN;
    private double m_Velocity = double.NaN;

    /// <summary>
    /// Reused list instance: the RatingTableSetupCollection getter clears and refills it on each
    /// read, and the setter replaces it with the caller's list.
    /// </summary>
    private ArrayList m_RatingTableSetupCollection = new ArrayList();
    #endregion

    //**************************************
    // Constructors
    //**************************************
    #region Constructors
    public CircularOrificeWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)
    {
    }

    #endregion

    //**************************************
    // Properties
    //**************************************
    #region Public Properties
    public Double Discharge
    {
      get
      {
        // Calculates only when Discharge is the chosen unknown and its cache is NaN; in every
        // other case the value stored in the manager's field is returned as entered.
        if (Double.IsNaN(m_Discharge) && WorksheetSolveFor == WorksheetSolveFor.Discharge)
        {
          // Assigning through the property setter stores the result in the manager's field, and
          // the cache assignment prevents a recompute on the next read. The inputs come through
          // their own getters, which return stored values because none of them is the chosen
          // unknown.
          Discharge = m_Discharge = m_CircularOrificeElement.CalculateDischarge(
            DischargeCoefficient,
            FlowArea,
            HeadwaterElevation,
            TailwaterElevation,
            CentroidElevation);

        }

        // The field, not the cache, supplies the returned value, so the getter reports whatever
        // was last written to the field.
        return (Double)((CircularOrificeWorksheetElementManager)Manager).DischargeField.GetValue(Id);
      }
      set 
      {
        ((CircularOrificeWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
      }
    }

    public Double HeadwaterElevation
    {
      get
      {
        if (Double.IsNaN(m_HeadwaterElevation) && WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
        {
          // Discharge here is the stored input, since its getter calculates only when Discharge is
          // the unknown.
          HeadwaterElevation = m_HeadwaterElevation = m_CircularOrificeElement.CalculateHeadwaterElevation(
            Discharge,
            DischargeCoefficient,
            FlowArea,
            TailwaterElevation,
            CentroidElevation);
        }

        return (Double)((CircularOrificeWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id);
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value);
      }
    }

    public Double CentroidElevation
    {
      get
      {
        if (Double.IsNaN(m_CentroidElevation) && WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
        {
          CentroidElevation = m_CentroidElevation = m_CircularOrificeElement.CalculateCentroidElevation(
            Discharge,
            DischargeCoefficient,
            FlowArea,
            HeadwaterElevation,
            TailwaterElevation);

        }

        return (Double)((CircularOrificeWorksheetElementManager)Manager).CentroidElevationField.GetValue(Id);
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).CentroidElevationField.SetValue(Id, value);
      }
    }

    /// <summary>
    /// TailwaterElevation is always an input: it has no cache and is never computed, only read and
    /// written through the manager's field.
    /// </summary>
    public Double TailwaterElevation
    {
      get
      {
        return (Double)((CircularOrificeWorksheetElementManager)Manager).TailwaterElevationField.GetValue(Id);
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).TailwaterElevationField.SetValue(Id, value);
      }
    }

    public Double DischargeCoefficient
    {
      get
      {
        if (Double.IsNaN(m_DischargeCoefficient) && WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
        {
          DischargeCoefficient = m_DischargeCoefficient = m_CircularOrificeElement.CalculateDischargeCoefficient(
            Discharge,
            FlowArea,
            HeadwaterElevation,
            CentroidElevation,
            TailwaterElevation);
        }

        return (Double)((CircularOrificeWorksheetElementManager)Manager).DischargeCoefficientField.GetValue(Id);
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).DischargeCoefficientField.SetValue(Id, value);
      }
    }

    public Double Diameter
    {
      get
      {
        if (Double.IsNaN(m_Diameter) && WorksheetSolveFor == WorksheetSolveFor.Diameter)
        {
          // When Diameter is the unknown, it is derived from the flow area. The FlowArea getter
          // then takes the area from discharge, coefficient and elevations rather than from
          // Diameter, so the two getters do not call each other in a loop.
          Diameter = m_Diameter = m_CircularOrificeElement.CalculateDiameter(
            FlowArea);
        }

        return (Double)((CircularOrificeWorksheetElementManager)Manager).DiameterField.GetValue(Id);
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).DiameterField.SetValue(Id, value);
      }
    }

    public Double HeadwaterHeightAboveCentroid
    {
      get
      {
        // Derived value, computed whenever the cache is NaN regardless of the solve target;
        // reading the headwater and centroid elevations may itself trigger their calculation.
        if (Double.IsNaN(m_HeadwaterHeightAboveCentroid))
        {
          HeadwaterHeightAboveCentroid = m_HeadwaterHeightAboveCentroid = m_CircularOrificeElement.CalculateHeadwaterHeightAboveCentroid(HeadwaterElevation, CentroidElevation);
        }

        // Reads come from the cache; the setter writes only the manager's field, which this getter
        // does not read.
        return m_HeadwaterHeightAboveCentroid;
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).HeadwaterHeightAboveCentroidField.SetValue(Id, value);
      }
    }

    public Double TailwaterHeightAboveCentroid
    {
      get
      {
        if (Double.IsNaN(m_TailwaterHeightAboveCentroid))
        {
          TailwaterHeightAboveCentroid = m_TailwaterHeightAboveCentroid = m_CircularOrificeElement.CalculateTailwaterHeightAboveCentroid(TailwaterElevation, CentroidElevation);
        }
        return m_TailwaterHeightAboveCentroid;
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).TailwaterHeightAboveCentroidField.SetValue(Id, value);
      }
    }

    public Double FlowArea
    {
      get
      {
        if (Double.IsNaN(m_FlowArea))
        {
          // Normally the area follows from the diameter. When Diameter is the unknown, the area
          // must come from the hydraulic inputs instead, and Diameter is then computed from that
          // area.
          if (WorksheetSolveFor != WorksheetSolveFor.Diameter)
          {
            FlowArea = m_FlowArea = m_CircularOrificeElement.CalculateFlowArea(
              Diameter);
          }
          else
          {
            FlowArea = m_FlowArea = m_CircularOrificeElement.CalculateFlowArea(
              Discharge,
              DischargeCoefficient,
              HeadwaterElevation,
              TailwaterElevation,
              CentroidElevation);
          }
        }

        return m_FlowArea;
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
      }
    }

    public Double Velocity
    {
      get
      {
        if (Double.IsNaN(m_Velocity))
        {
          // Reading Discharge here triggers its calculation when Discharge is the chosen unknown,
          // so Velocity uses the solved discharge.
          Velocity = m_Velocity = m_CircularOrificeElement.CalculateVelocity(
            Discharge,
            FlowArea);
        }

        return m_Velocity;
      }
      set
      {
        ((CircularOrificeWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
      }
    }

    public override ArrayList RatingTableSetupCollection
    {
      get
      {
        // Rebuilt from the stored rows on every read, so the result reflects the current field
        // contents; a list returned earlier is this same object and gets refilled too.
        m_RatingTableSetupCollection.Clear();
        ICollectionFieldListManager tableList = (ICollectionFieldListManager)((CircularOrificeWorksheetElementManager)(Manager)).RatingTableSetupField.GetValue(this.Id);

        for (int i = 0; i < tableList.Count; i++)
        {
          RatingTableSetupElement element = new RatingTableSetupElement();
          // The four columns of each row are read by name and cast to Double, so all stored
          // values, FieldID included, must be doubles.
          element.FieldID = (Double)tableList.Field("FieldID").GetValue(i);
          element.Minimum = (Double)tableList.Field("Minimum").GetValue(i);
          element.Maximum = (Double)tableList.Field("Maximum").GetValue(i);
          element.Increment = (Double)tableList.Field("Increment").GetValue(i);
          m_RatingTableSetupCollection.Add(element);
        }

        return m_RatingTableSetupCollection;
      }
      set
      {
        // The caller's list becomes the cached instance, so a later getter call clears and refills
        // that same list.
        m_RatingTableSetupCollection = value;
        ICollectionFieldListManager tableList = (ICollectionFieldListManager)((CircularOrificeWorksheetElementManager)(Manager)).RatingTableSetupField.GetValue(this.Id);

        // Rows are removed from index 0 until none remain, emptying the stored table before new
        // rows are written; an empty list therefore leaves the table empty.
        while (tableList.Count != 0)
        {
          tableList.Delete(0);
        }

        IEditField FieldID = (IEditField)tableList.Field("FieldID");
        IEditField Minimum = (IEditField)tableList.Field("Minimum");
        IEditField Maximum = (IEditField)tableList.Field("Maximum");
        IEditField Increment = (IEditField)tableList.Field("Increment");

        for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
        {
          // Add returns the index of the new row, and the four columns of element i are written
          // there; each element must be a RatingTableSetupElement or the cast throws.
          Int32 row = tableList.Add();
          FieldID.SetValue(row, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
          Minimum.SetValue(row, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
          Maximum.SetValue(row, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
          Increment.SetValue(row, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
        }

        ((CircularOrificeWorksheetElementManager)(Manager)).RatingTableSetupField.SetValue(this.Id, tableList);
      }
    }

    public override SelectedFrictionMethod SelectedFrictionMethod
    {
        // This worksheet type reports Mannings in every case, and the setter discards any value
        // assigned.
        get { return SelectedFrictionMethod.Mannings; }
        set {  }
    }

    #endregion

    //**************************************
    // Methods
    //**************************************
    #region Public Methods
    public override void Solve()
    {
      // Only the cache of the chosen unknown is cleared. Input caches are left as they are, and
      // their getters ignore them because the solve target does not match.
      if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
      {
        m_Discharge = double.NaN;
      }

      if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
      {
        m_HeadwaterElevation = double.NaN;
      }

      if (WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
      {
        m_CentroidElevation = double.NaN;
      }

      if (WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
      {
        m_DischargeCoefficient = double.NaN;
      }

      if (WorksheetSolveFor == WorksheetSolveFor.Diameter)
      {
        m_Diameter = double.NaN;
      }

      // Derived values depend on whatever was solved, so their caches are cleared on every Solve.
      m_HeadwaterHeightAboveCentroid = double.NaN;
      m_TailwaterHeightAboveCentroid = double.NaN;
      m_FlowArea = double.NaN;
      m_Velocity = double.NaN;

      base.Solve();
      // These locals exist only to run each getter in this order. The height getters pull in a
      // solved headwater or centroid elevation. Velocity pulls in a solved discharge through
      // Discharge and FlowArea. DischargeCoefficient and Diameter are read last so they are
      // computed if chosen, and every getter writes its result to the manager's fields.
      double HeadwaterHeightAboveCentroid = this.HeadwaterHeightAboveCentroid;
      double TailwaterHeightAboveCentroid = this.TailwaterHeightAboveCentroid;
      double FlowArea = this.FlowArea;
      double Velocity = this.Velocity;
      double DischargeCoefficient = this.DischargeCoefficient;
      double Diameter = this.Diameter;
    }
    #endregion
  }
}
