using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Collections;

namespace Syrofen.InRoads.Import
{
  /// <summary>
  ///    The Syrofen InRoads import headwall tool class used to 
  ///    import InRoads headwalls.
  /// </summary>
  public class SyrofenInRoadsHeadwallImporter
    : InRoadsHeadwallImporter
  {
    // InRoadsImporter builds this one with the import
    // project and its headwall processor.
    public SyrofenInRoadsHeadwallImporter(InRoadsImportProject pProj, Syrofen.StormSewer.Support.InRoads.InRoadsElementProcessor processorData)
      : base(pProj, processorData)
    {
    }

    #region Methods

    /// <summary>
    /// Base values are written first, then the headwall-specific values for the same CurrentId.
    /// </summary>
    protected override void SetData(InRoadsElement pElement)
    {
      base.SetData(pElement);

      InRoadsHeadwall pIR = pElement as InRoadsHeadwall;
      IDomainElementManager pManager = ImportProject.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);

      // Sanitary and storm inflows are each added as a separate fixed-load row. Zero or negative
      // values add no row.
      if (pIR.InjSanitaryFlow > 0)
      {
        ImportProject.AddInjStormFlow(pIR.InjSanitaryFlow, pManager, CurrentId);
      }
      if (pIR.InjStormFlow > 0)
      {
        ImportProject.AddInjStormFlow(pIR.InjStormFlow, pManager, CurrentId);
      }

      SetValue("Physical_GroundElevation", CurrentId, pIR.Elevation);
      // The processor must be an SyrofenHeadwallProcessor. Otherwise the cast gives null and the
      // field access throws.
      SetValue((Processor as SyrofenHeadwallProcessor).m_invertHeadwallField, CurrentId, pIR.InvertOut);
      
      // A link id of zero or below means no culvert reference is written. Ids above zero replace
      // any reference set earlier.
      if (pIR.LinkId > 0)
      {
        SetValue((Processor as SyrofenHeadwallProcessor).m_referencedCulvertField, pIR.HMId, pIR.LinkId);
      }
    }

    protected override IDictionaryEnumerator GetEnumerator()
    {
      return ImportProject.HeadwallMap.GetEnumerator();
    }
    #endregion

    #region Properties

    /// <summary>
    /// The imported design flag is written to this field through SetStatusFieldValue. Headwalls
    /// skip that call in SetData(InRoadsElement), though.
    /// </summary>
    protected override string StatusFieldName
    {
      get { return "Design_DesignStructureElevation"; }
    }

    #endregion
  }
}
