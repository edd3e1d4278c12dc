/*
 * Extends active-topology selection so that associated elements follow one another in and out of
 * the selection. Adding a node also adds the SCADA elements that target it, adding a link also
 * adds the taps that reference it, removing a SCADA element removes its target, and removing a tap
 * removes its reference link. The associations are filled only in the constructor into four maps,
 * so later edits to SCADA targets or tap references are not seen by an existing instance.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Drawing;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
  public class StormSewerProductActiveTopologyMultipleSelect : ActiveTopologyMultipleSelect
  {
    /// <summary>
    /// Two-way SCADA maps: element ID to the list of SCADA IDs targeting it, and SCADA ID to its
    /// single target element ID.
    /// </summary>
    IHmIDToObjectDictionary m_elementToAttachedScadasMap = new HmIDToObjectHashtable();
    IHmIDToObjectDictionary m_scadaToReferencedElementMap = new HmIDToObjectHashtable();
    /// <summary>
    /// Two-way tap maps: link ID to the list of tap IDs referencing it, and tap ID to its single
    /// reference link ID.
    /// </summary>
    IHmIDToObjectDictionary m_linkToTapMap = new HmIDToObjectHashtable();
    IHmIDToObjectDictionary m_tapToLinkMap = new HmIDToObjectHashtable();

    public StormSewerProductActiveTopologyMultipleSelect(IDomainDataSet domainDataSet,  SelectionSetItemCollection currentSelection, 
                                          DomainSelectionEventChannel domainSelectionEventChannel) : 
      base(domainDataSet, currentSelection, domainSelectionEventChannel)
    {
      // Both caches are filled here from the current field values; the add and remove overrides
      // look associations up only in these maps.
      CacheScadaAssociatedElements();
      CacheTapsAttachedToLinks();
    }

    protected IHmIDToObjectDictionary ElementToAttachedScadasMap
    {
      get
      {
        return m_elementToAttachedScadasMap;
      }
    }

    protected IHmIDToObjectDictionary ScadaToReferencedElementMap
    {
      get
      {
        return m_scadaToReferencedElementMap;
      }
    }

    protected override void AddNode(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
    {
      // The selected state is read before the base call so an element already in the selection
      // skips the associate step; this guard also ends the recursion if associations lead back to
      // an element already added.
      bool isAlreadySelected = IsSelected(elementTypeId, id);

      base.AddNode(elementTypeId, id, ref ssitemCollection);

      // no need to attempt to add associates if we didn't add anything.
      if (isAlreadySelected)
      {
        return;
      }

      HmIDCollection attachedScadas = ElementToAttachedScadasMap[id] as HmIDCollection;
      if(attachedScadas != null)
      {
        for(int i = 0; i < attachedScadas.Count; i++)
        {
          // Each SCADA element is added through this same override, so anything attached to it is
          // added in turn.
          AddNode((int)DomainElementType.ScadaElementManager, attachedScadas[i], ref ssitemCollection);
        }
      }
    }

    protected override void AddLink(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
    {
      bool isAlreadySelected = IsSelected(elementTypeId, id);

      base.AddLink(elementTypeId, id, ref ssitemCollection);

      // no need to attempt to add associates if we didn't add anything.
      if(isAlreadySelected)
      {
        return;
      }

      // Taps are added as nodes through AddNode, so SCADA elements targeting each tap are pulled
      // in too.
      HmIDCollection tapsAttachedToLink = m_linkToTapMap[id] as HmIDCollection;
      if (tapsAttachedToLink != null)
      {
        for (int i = 0; i < tapsAttachedToLink.Count; i++)
        {
          AddNode((int)DomainElementType.TapNodeElementManager, tapsAttachedToLink[i], ref ssitemCollection);
        }
      }
    }

    protected override void RemoveNode(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
    {
      bool isAlreadySelected = IsSelected(elementTypeId, id);

      base.RemoveNode(elementTypeId, id, ref ssitemCollection);

      // no need to attempt to remove associates if we didn't already have it selected.
      if (!isAlreadySelected)
      {
        return;
      }

      // Removal runs from a SCADA element to its target and from a tap to its link, the reverse of
      // the add direction; the target's type comes from ElementIDToElementTypeIDMap and it is
      // removed through RemoveNode.
      if(elementTypeId == (int)DomainElementType.ScadaElementManager)
      {
        if (ScadaToReferencedElementMap.Contains(id))
        {
          int attachedElementId = (int)ScadaToReferencedElementMap[id];
          int attachedElementTypeId = (int)ElementIDToElementTypeIDMap[attachedElementId];
          RemoveNode(attachedElementTypeId, attachedElementId, ref ssitemCollection);
        }
      }

      // A removed tap takes its reference link out via RemoveLink, which this class does not
      // override.
      if (elementTypeId == (int)DomainElementType.TapNodeElementManager)
      {
        if (m_tapToLinkMap.Contains(id))
        {
          int linkId = (int)m_tapToLinkMap[id];
          int linkTypeId = (int)ElementIDToElementTypeIDMap[linkId];
          RemoveLink(linkTypeId, linkId, ref ssitemCollection);
        }
      }
    }

    /// <summary>
    /// Entries with a null target are skipped; e.g. SCADA 5 and 6 both targeting node 20 give
    /// ScadaToReferencedElementMap 5→20 and 6→20 and ElementToAttachedScadasMap 20→[5, 6].
    /// </summary>
    private void CacheScadaAssociatedElements()
    {
      IField scadaTargetField = DomainDataSet.FieldManager.DomainElementField("Scada_TargetElement", (int)AlternativeType.ScadaAlternative, (int)DomainElementType.ScadaElementManager);
      IHmIDToObjectDictionary scadaTargetValues = (IHmIDToObjectDictionary)scadaTargetField.GetValues();

      IHmIDToObjectDictionaryEnumerator targetElementScadaEnumerator = scadaTargetValues.GetEnumerator();
      while (targetElementScadaEnumerator.MoveNext())
      {
        if (targetElementScadaEnumerator.Value != null)
        {
          int id = targetElementScadaEnumerator.Int32Key;
          int targetElementId = (int)targetElementScadaEnumerator.Value;
          ScadaToReferencedElementMap[id] = targetElementId;

          if (ElementToAttachedScadasMap.Contains(targetElementId) == false)
          {
            ElementToAttachedScadasMap[targetElementId] = new HmIDCollection();
          }

          ((HmIDCollection)ElementToAttachedScadasMap[targetElementId]).Add(id);
        }
      }      
    }

    /// <summary>
    /// Builds the tap maps from each tap's reference-link field in the same way; e.g. taps 8 and 9
    /// referencing link 30 give m_tapToLinkMap 8→30, 9→30 and m_linkToTapMap 30→[8, 9]. Taps with
    /// no reference are skipped.
    /// </summary>
    private void CacheTapsAttachedToLinks()
    {
      IField tapField = DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 
        (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
      IHmIDToObjectDictionary linkTapValues = (IHmIDToObjectDictionary)tapField.GetValues();

      IHmIDToObjectDictionaryEnumerator linkTapEnumerator = linkTapValues.GetEnumerator();
      while(linkTapEnumerator.MoveNext())
      {
        if(linkTapEnumerator.Value != null)
        {
          int tapId = linkTapEnumerator.Int32Key;
          int linkId = (int)linkTapEnumerator.Value;

          m_tapToLinkMap[tapId] = linkId;

          if(m_linkToTapMap.Contains(linkId) == false)
          {
            m_linkToTapMap[linkId] = new HmIDCollection();
          }

          ((HmIDCollection)m_linkToTapMap[linkId]).Add(tapId);
        }
      }
    }
  }
}
