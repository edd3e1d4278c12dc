/*
 * Manages hydrant elements and exposes six fire flow edit fields as properties. Each property
 * looks its field up by name under "FireFlow" on first read and caches it in a private field. The
 * matching plural methods go through those properties, so calling any of them also resolves and
 * caches its field. The manager creates IdahoHydrantElement instances for ids and supplies a
 * dedicated cross-element list manager for the unit demand load collection.
 */
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
  public class IdahoHydrantElementManager : DomainElementManagerBase
  {


    public IdahoHydrantElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
    {
      AssignFields();
    }

    /// <summary>
    /// Lazy lookup: the first get calls DomainElementField with the field name and "FireFlow", and
    /// later gets return the cached object. A set replaces the cached object, and setting null
    /// makes the next get look the field up again.
    /// </summary>
    public IEditField FireFlow_FireFlowUpperLimitField
    {
      set
      {
        this.fireflow_fireflowupperlimitfield = (IEditField)value;
      }

      get
      {
        if (this.fireflow_fireflowupperlimitfield == null)
        {
          this.fireflow_fireflowupperlimitfield = (IEditField)DomainElementField("FireFlow_FireFlowUpperLimit", "FireFlow");
        }
        return this.fireflow_fireflowupperlimitfield;
      }
    }
    public IEditField FireFlow_HasLocalFireFlowConstraintsField
    {
      set
      {
        this.fireflow_haslocalfireflowconstraintsfield = value;
      }

      get
      {
        if (this.fireflow_haslocalfireflowconstraintsfield == null)
        {
          this.fireflow_haslocalfireflowconstraintsfield = (IEditField)DomainElementField("FireFlow_HasLocalFireFlowConstraints", "FireFlow");
        }
        return this.fireflow_haslocalfireflowconstraintsfield;
      }
    }
    public IEditField FireFlow_MinimumSystemPressureField
    {
      set
      {
        this.fireflow_minimumsystempressurefield = value;
      }

      get
      {
        if (this.fireflow_minimumsystempressurefield == null)
        {
          this.fireflow_minimumsystempressurefield = (IEditField)DomainElementField("FireFlow_MinimumSystemPressure", "FireFlow");
        }
        return this.fireflow_minimumsystempressurefield;
      }
    }

    public IEditField FireFlow_MinimumZonePressureField
    {
      set
      {
        this.fireflow_minimumzonepressurefield = value;
      }

      get
      {
        if (this.fireflow_minimumzonepressurefield == null)
        {
          this.fireflow_minimumzonepressurefield = (IEditField)DomainElementField("FireFlow_MinimumZonePressure", "FireFlow");
        }
        return this.fireflow_minimumzonepressurefield;
      }
    }

    public IEditField FireFlow_NeededFireFlowField
    {
      set
      {
        this.fireflow_neededfireflowfield = value;
      }

      get
      {
        if (this.fireflow_neededfireflowfield == null)
        {
          this.fireflow_neededfireflowfield = (IEditField)DomainElementField("FireFlow_NeededFireFlow", "FireFlow");
        }
        return this.fireflow_neededfireflowfield;
      }
    }

    public IEditField FireFlow_ResidualPressureField
    {
      set
      {
        this.fireflow_residualpressurefield = value;
      }

      get
      {
        if (this.fireflow_residualpressurefield == null)
        {
          this.fireflow_residualpressurefield = (IEditField)DomainElementField("FireFlow_ResidualPressure", "FireFlow");
        }
        return this.fireflow_residualpressurefield;
      }
    }


    /// <summary>
    /// Each created hydrant element is given this manager and the manager's data broker.
    /// </summary>
    protected override IModelingElement NewModelingElement(int aid)
    {
      return new IdahoHydrantElement(aid, this, DomainElementManagerDataBroker);
    }

    /// <summary>
    /// For the "UnitDemandLoadCollection" field type, the list manager also receives the field type
    /// of the "ElementID" modeling-element field, looked up for ModelingElementType.All with 0.
    /// Every other field type uses the base list manager.
    /// </summary>
    protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
    {
      if (fieldType.Name == "UnitDemandLoadCollection")
      {
        return new UnitDemandCrossElementFieldListManager(DomainDataSet, fieldType,
          ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker);
      }
      return base.NewCrossElementFieldListManager(fieldType, broker);
    }

    private void AssignFields()
    {
    }

    /// <summary>
    /// Resolves the field through its property on first use and returns its GetValues result. The
    /// five methods below follow the same pattern for their own fields.
    /// </summary>
    public System.Collections.IDictionary FireFlow_FireFlowUpperLimits()
    {
      return FireFlow_FireFlowUpperLimitField.GetValues();
    }

    public System.Collections.IDictionary FireFlow_HasLocalFireFlowConstraintss()
    {
      return FireFlow_HasLocalFireFlowConstraintsField.GetValues();
    }

    public System.Collections.IDictionary FireFlow_MinimumSystemPressures()
    {
      return FireFlow_MinimumSystemPressureField.GetValues();
    }

    public System.Collections.IDictionary FireFlow_MinimumZonePressures()
    {
      return FireFlow_MinimumZonePressureField.GetValues();
    }

    public System.Collections.IDictionary FireFlow_NeededFireFlows()
    {
      return FireFlow_NeededFireFlowField.GetValues();
    }

    public System.Collections.IDictionary FireFlow_ResidualPressures()
    {
      return FireFlow_ResidualPressureField.GetValues();
    }

    /// <summary>
    /// Backing caches for the lazy field properties above; each stays null until its property is
    /// first read or set.
    /// </summary>
    private IEditField fireflow_fireflowupperlimitfield;
    private IEditField fireflow_haslocalfireflowconstraintsfield;
    private IEditField fireflow_minimumsystempressurefield;

    private IEditField fireflow_minimumzonepressurefield;
    private IEditField fireflow_neededfireflowfield;
    private IEditField fireflow_residualpressurefield;
  }
}
