/*
 * Resolves the element type ID for a change log entry. A type ID with no sub-element types is
 * kept, and otherwise the element's own type is read from the data set. The concrete flags are
 * built once, from the first data set checked, and reused by later calls.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataObjects.Log
{
  class ChangeLogConcreteTypeIDRetriever
  {
    private IDictionary<int,bool> m_concreteElementTypeMap;

    internal ChangeLogConcreteTypeIDRetriever()
    {    }

    internal int GetConcreteDomainElementTypeID(IDomainDataSet domainDataSet, int domainElementId, int domainElementTypeID)
    {
      if (domainDataSet == null || IsConcrete(domainDataSet, domainElementTypeID))
      {
        return domainElementTypeID;
      }
      // An element ID of -1 skips the lookup and returns the given type ID unchanged.
      if (domainElementId == -1)
      {
        return domainElementTypeID;
      }
      if (domainDataSet == null)
      {
        return domainElementTypeID;
      }
      else
      {
        return domainDataSet.DomainElementTypeID(domainElementId);
      }
    }

    private bool IsConcrete(IDomainDataSet domainDataSet, int domainElementTypeID)
    {
      if (m_concreteElementTypeMap == null)
      {
        m_concreteElementTypeMap = NewConcreteElementTypeMap(domainDataSet);
      }

      bool isConcrete;
      if (m_concreteElementTypeMap.TryGetValue(domainElementTypeID, out isConcrete))
      {
        return isConcrete;
      }
      // Type IDs missing from the map count as non-concrete, so they fall through to the
      // per-element lookup.
      return false;
    }

    private IDictionary<int, bool> NewConcreteElementTypeMap(IDomainDataSet domainDataSet)
    {
      DomainElementTypeCollection domainElementTypeCollection = domainDataSet.DomainDataSetType().DomainElementTypes(true);
      IDictionary<int, bool> typeMap = DictionaryLibrary.NewDictionary<int, bool>(domainElementTypeCollection.Count);
      for (int i = 0; i < domainElementTypeCollection.Count; i++)
      {
        // A type with two sub-element types maps to false.
        typeMap[domainElementTypeCollection[i].Id] = domainElementTypeCollection[i].SubElementTypes().Count == 0;
      }

      return typeMap;
    }

  }
}
