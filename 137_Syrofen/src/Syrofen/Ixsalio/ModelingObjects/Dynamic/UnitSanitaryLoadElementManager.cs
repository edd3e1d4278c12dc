/*
 * Exposes the edit fields of a unit sanitary load support element as properties. Each property
 * resolves its field by name through SupportElementField the first time it is read and caches it
 * in a backing member. The fields fall into groups by load basis: unit load, area based, count
 * based, discharge based and population based, plus the load type itself. Every property follows
 * the same lazy pattern, so a new field is added by copying one block and changing the name
 * string. The name strings must match the field names the support element defines.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic {
  /// <summary>
  /// Construction only passes the data set and data broker to SupportElementManagerBase. Field
  /// lookup is deferred to the property getters.
  /// </summary>
  public class UnitSanitaryLoadElementManager : SupportElementManagerBase {
    public UnitSanitaryLoadElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : 
      base(domainDataSet, supportElementManagerDataBroker) { }

    #region SupportElement Fields
    /// <summary>
    /// This is the cache behind UnitSanitaryLoad_UnitLoad. It stays null until the first read.
    /// </summary>
    Syrofen.Support.Support.IEditField m_UnitSanitaryLoad_UnitLoad;
    public IEditField UnitSanitaryLoad_UnitLoad { 
      get { 
        // The lookup only runs while the cache is null. Later reads return the same instance
        // without another SupportElementField call.
        if(m_UnitSanitaryLoad_UnitLoad == null) {
          // The result is cast explicitly, so a field that is not an IEditField throws an
          // InvalidCastException here instead of returning null.
          m_UnitSanitaryLoad_UnitLoad = (IEditField)SupportElementField("UnitSanitaryLoad_UnitLoad");
        }
        return m_UnitSanitaryLoad_UnitLoad;
      }
      // The setter replaces the cached field directly. Assigning null makes the next read look the
      // field up by name again.
      set { m_UnitSanitaryLoad_UnitLoad = value; }
    }
    /// <summary>
    /// The area based fields hold the area unit, its population equivalent and the reported
    /// population equivalent. Each is cached separately.
    /// </summary>
    Syrofen.Support.Support.IEditField m_AreaBasedType_AreaUnit;
    public IEditField AreaBasedType_AreaUnit {
      get {
        if(m_AreaBasedType_AreaUnit == null) {
          m_AreaBasedType_AreaUnit = (IEditField)SupportElementField("AreaBasedType_AreaUnit");
        }
        return m_AreaBasedType_AreaUnit;
      }
      set { m_AreaBasedType_AreaUnit = value; }
    }
    Syrofen.Support.Support.IEditField m_AreaBasedType_AreaPopulationEquivalent;
    public IEditField AreaBasedType_AreaPopulationEquivalent {
      get {
        if(m_AreaBasedType_AreaPopulationEquivalent == null) {
          m_AreaBasedType_AreaPopulationEquivalent = (IEditField)SupportElementField("AreaBasedType_AreaPopulationEquivalent");
        }
        return m_AreaBasedType_AreaPopulationEquivalent;
      }
      set { m_AreaBasedType_AreaPopulationEquivalent = value; }
    }
    Syrofen.Support.Support.IEditField m_AreaBasedType_AreaReportPopEquivalent;
    public IEditField AreaBasedType_AreaReportPopEquivalent {
      get {
        if(m_AreaBasedType_AreaReportPopEquivalent == null) {
          m_AreaBasedType_AreaReportPopEquivalent = (IEditField)SupportElementField("AreaBasedType_AreaReportPopEquivalent");
        }
        return m_AreaBasedType_AreaReportPopEquivalent;
      }
      set { m_AreaBasedType_AreaReportPopEquivalent = value; }
    }
    /// <summary>
    /// The count based fields cover the load unit, the population equivalent and the reported
    /// adjusted equivalent. The lazy lookup works the same way as above.
    /// </summary>
    Syrofen.Support.Support.IEditField m_CountBasedType_CountLoadUnit;
    public IEditField CountBasedType_CountLoadUnit {
      get {
        if(m_CountBasedType_CountLoadUnit == null) {
          m_CountBasedType_CountLoadUnit = (IEditField)SupportElementField("CountBasedType_CountLoadUnit");
        }
        return m_CountBasedType_CountLoadUnit;
      }
      set { m_CountBasedType_CountLoadUnit = value; }
    }
    Syrofen.Support.Support.IEditField m_CountBasedType_CountPopEquivalent;
    public IEditField CountBasedType_CountPopEquivalent {
      get {
        if(m_CountBasedType_CountPopEquivalent == null) {
          m_CountBasedType_CountPopEquivalent = (IEditField)SupportElementField("CountBasedType_CountPopEquivalent");
        }
        return m_CountBasedType_CountPopEquivalent;
      }
      set { m_CountBasedType_CountPopEquivalent = value; }
    }
    Syrofen.Support.Support.IEditField m_CountBasedType_CountReportAdjustedEquivalent;
    public IEditField CountBasedType_CountReportAdjustedEquivalent {
      get {
        if(m_CountBasedType_CountReportAdjustedEquivalent == null) {
          m_CountBasedType_CountReportAdjustedEquivalent = (IEditField)SupportElementField("CountBasedType_CountReportAdjustedEquivalent");
        }
        return m_CountBasedType_CountReportAdjustedEquivalent;
      }
      set { m_CountBasedType_CountReportAdjustedEquivalent = value; }
    }
    /// <summary>
    /// The discharge based group has two fields: the population equivalent and the reported
    /// adjusted population.
    /// </summary>
    Syrofen.Support.Support.IEditField m_DischargeBasedType_DischargePopEquivalent;
    public IEditField DischargeBasedType_DischargePopEquivalent {
      get {
        if(m_DischargeBasedType_DischargePopEquivalent == null) {
          m_DischargeBasedType_DischargePopEquivalent = (IEditField)SupportElementField("DischargeBasedType_DischargePopEquivalent");
        }
        return m_DischargeBasedType_DischargePopEquivalent;
      }
      set { m_DischargeBasedType_DischargePopEquivalent = value; }
    }
    Syrofen.Support.Support.IEditField m_DischargeBasedType_DischargeReportAdjustedPopulation;
    public IEditField DischargeBasedType_DischargeReportAdjustedPopulation {
      get {
        if(m_DischargeBasedType_DischargeReportAdjustedPopulation == null) {
          m_DischargeBasedType_DischargeReportAdjustedPopulation = (IEditField)SupportElementField("DischargeBasedType_DischargeReportAdjustedPopulation");
        }
        return m_DischargeBasedType_DischargeReportAdjustedPopulation;
      }
      set { m_DischargeBasedType_DischargeReportAdjustedPopulation = value; }
    }
    /// <summary>
    /// The population based group exposes only the unit load unit field.
    /// </summary>
    Syrofen.Support.Support.IEditField m_PopulationBasedType_PopSanitaryUnitLoadUnit;
    public IEditField PopulationBasedType_PopSanitaryUnitLoadUnit {
      get {
        if(m_PopulationBasedType_PopSanitaryUnitLoadUnit == null) {
          m_PopulationBasedType_PopSanitaryUnitLoadUnit = (IEditField)SupportElementField("PopulationBasedType_PopSanitaryUnitLoadUnit");
        }
        return m_PopulationBasedType_PopSanitaryUnitLoadUnit;
      }
      set { m_PopulationBasedType_PopSanitaryUnitLoadUnit = value; }
    }
    /// <summary>
    /// This property resolves the field that selects the load type. Like the others, it is read
    /// from the cache after the first access.
    /// </summary>
    Syrofen.Support.Support.IEditField m_UnitSanitaryLoadType;
    public IEditField UnitSanitaryLoadType {
      get {
        if(m_UnitSanitaryLoadType == null) {
          m_UnitSanitaryLoadType = (IEditField)SupportElementField("UnitSanitaryLoadType");
        }
        return m_UnitSanitaryLoadType;
      }
      set { m_UnitSanitaryLoadType = value; }
    }
    #endregion
  }
}
