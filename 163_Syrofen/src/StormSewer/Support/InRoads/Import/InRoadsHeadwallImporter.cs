using System;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
  public class InRoadsHeadwallImporter : InRoadsNodeImporter
  {
        // InRoadsImporter builds this one with the import
        // project and its headwall processor.
        public InRoadsHeadwallImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData, Syrofen.Domain.DomainElementType.Headwall)
        {
        }

    /// <summary>
    /// Determines a reference culvert for the headwall being imported
    /// by checking incoming and outgoing conduits for culverts.
    /// </summary>
    /// <param name="phw">
    /// InRoadsHeadwall to find a culvert reference for
    /// </param>
    public void SetCulvertIDForHeadwallElement(InRoadsHeadwall phw)
    {
      // Headwalls can have more that one attached culvert,
      // but HEC-22 only allows for one reference culvert,
      // so the first culvert that we encounter is used.
      int culvChecked = 0;
      while (culvChecked < phw.IncomingConduits.Count)
      {
        if (phw.IncomingConduits[culvChecked].IsChannel())
        {
          culvChecked++;
          continue;
        }
        SetValue("HMIDataSetTopology_ReferencedCulvert", phw.HMId, phw.IncomingConduits[culvChecked].HMId);
        // This return stops the outgoing search once an incoming culvert is found.
        return;
      }
 
      culvChecked = 0;
      while (culvChecked < phw.OutgoingConduits.Count)
      {
        if (phw.OutgoingConduits[culvChecked].IsChannel())
        {
          culvChecked++;
          continue;
        }
        SetValue("HMIDataSetTopology_ReferencedCulvert", phw.HMId, phw.OutgoingConduits[culvChecked].HMId);
        break;
      }
    }

    protected override void SetData(InRoadsElement pElement)
    {
      base.SetData(pElement);
    }
 
    protected override IDictionaryEnumerator GetEnumerator()
    {
      return ImportProject.HeadwallMap.GetEnumerator();
    }
  }
}
