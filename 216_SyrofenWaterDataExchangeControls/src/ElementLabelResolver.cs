/*
 * Resolves an element label to a domain element ID and type, accepting only elements of a
 * requested type or its subtypes, and tells whether an element's label is unique among those
 * types. Subtype lists are cached per requested type, and each requested type gets its own
 * RequestedTypeCache holding resolved labels and, once first needed, the set of IDs with
 * duplicated labels. These caches are never cleared, so answers reflect the data set as it was
 * when first queried; the hit and miss counts track label lookups.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.DataExchange.Controls
{  
   internal class ElementLabelResolver
   {
      #region Results of GetElementTypeAndID

      /// <summary>
      /// One element of an acceptable type has the label.
      /// </summary>
      public const int UniqueMatch = 1;

      /// <summary>
      /// No element has the label.
      /// </summary>
      public const int NoMatch = 0;

      /// <summary>
      /// Elements have the label, but none of an acceptable type.
      /// </summary>
      public const int NoElementWithLabelFound = -1;

      #endregion

      #region Class Variables

      /// <summary>
      /// Subtype IDs per base type ID, filled on first request by GetDerivedTypeIDs.
      /// </summary>
      private readonly IDictionary<int, HmIDCollection> m_baseTypeIDToSubTypeIDs = 
         new Dictionary<int, HmIDCollection>();
      private readonly IDictionary<DomainElementType, RequestedTypeCache> 
         m_requestedElementTypeToResolvedLabelsCache = new Dictionary<DomainElementType, RequestedTypeCache>(13);

      #endregion

      public ElementLabelResolver(IDomainDataSet domainDataSet)
      {
         DomainDataSet = domainDataSet;
         CacheHitCount = 0;
         CacheMissCount = 0;
      }

      /// <summary>
      /// Returns 1 from the cache, 0 when no element carries the label, -1 when some do but none is
      /// of an acceptable type, and otherwise the count of acceptable matches, which can exceed 1.
      /// The out values hold the first acceptable match, or 0 and 0.
      /// </summary>
      public int GetElementTypeAndID(DomainElementType requestedDomainElementTypeId, string elementLabel,
         out int resolvedElementType, out int resolvedElementId)
      {
         ElementIdentifier resolvedIdentifier;

         // First, check the cache.
         IDictionary<string, ElementIdentifier> resolvedLabelDict
            = GetCacheForRequestedType(requestedDomainElementTypeId).ResolvedLabelCache;

         // Only the first acceptable match is ever cached, so once a label is cached a repeat
         // lookup returns 1 with that element even if the first lookup found several.
         if (resolvedLabelDict.TryGetValue(elementLabel, out resolvedIdentifier))
         {
            CacheHitCount++;

            resolvedElementType = resolvedIdentifier.ElementTypeID;
            resolvedElementId = resolvedIdentifier.ID;

            return 1;
         }

         CacheMissCount++;

         // The data set must implement IDomainDataSetSearch, or this cast throws
         // InvalidCastException.
         HmIDCollection matchesForLabel = ((IDomainDataSetSearch) DomainDataSet).GetDomainElementIDsForLabel(elementLabel, false);

         resolvedElementType = 0;
         resolvedElementId = 0;

         if (matchesForLabel.Count == 0)
         {
            return 0;
         }

         HmIDCollection acceptableTypeIDs = GetDerivedTypeIDs((int) requestedDomainElementTypeId);

         int matchesFound = 0;

         foreach (int matchMde in matchesForLabel)
         {
            int matchElementType = DomainDataSet.DomainElementTypeID(matchMde);

            if (acceptableTypeIDs.Contains(matchElementType))
            {
               matchesFound++;

               // Later matches only raise the count; the first stays in the out values and the
               // cache.
               if (matchesFound == 1)
               {
                  resolvedElementType = matchElementType;
                  resolvedElementId = matchMde;

                  resolvedLabelDict.Add(elementLabel, new ElementIdentifier(matchElementType, matchMde));
               }
            }
         }

         if (matchesFound == 0)
         {
            return -1;
         }

         return matchesFound;
      }

      /// <summary>
      /// On first use per requested type, builds the set of IDs that
      /// GetElementIDsWithDuplicateLabels reports for the acceptable types; later calls only test
      /// membership, so any ID absent from that set counts as unique.
      /// </summary>
      public bool HasUniqueLabel(DomainElementType requestedDomainElementTypeId, int elementId)
      {
         IHmIDToObjectDictionary elementIdsWithDuplicateLabelsCache
            = GetCacheForRequestedType(requestedDomainElementTypeId).IdsWithDuplicateLabelsCache;

         if (elementIdsWithDuplicateLabelsCache == null)
         {
            IDomainDataSetSearch domainDataSetSearch = (IDomainDataSetSearch) DomainDataSet;
            HmIDCollection derivedTypeIDs = GetDerivedTypeIDs((int) requestedDomainElementTypeId);

            HmIDCollection elementIDsWithDuplicateLabels =
               domainDataSetSearch.GetElementIDsWithDuplicateLabels(ModelingElementType.DomainElement, derivedTypeIDs.ToArray(), true);

            elementIdsWithDuplicateLabelsCache =
               DictionaryLibrary.NewHmIDToObjectDictionary(elementIDsWithDuplicateLabels.Count);

            foreach (int id in elementIDsWithDuplicateLabels)
            {
               // Only the keys matter; the dictionary serves as an ID set.
               elementIdsWithDuplicateLabelsCache.Add(id, null);
            }

            GetCacheForRequestedType(requestedDomainElementTypeId).IdsWithDuplicateLabelsCache = elementIdsWithDuplicateLabelsCache;
         }

         return !elementIdsWithDuplicateLabelsCache.Contains(elementId);
      }

      private HmIDCollection GetDerivedTypeIDs(int domainElementTypeId)
      {
         HmIDCollection acceptableTypeIDs;

         if (!m_baseTypeIDToSubTypeIDs.TryGetValue(domainElementTypeId, out acceptableTypeIDs))
         {
            acceptableTypeIDs = DomainElementTypeLibrary.GetSubtypeIds(DomainDataSet, domainElementTypeId, false);

            m_baseTypeIDToSubTypeIDs.Add(domainElementTypeId, acceptableTypeIDs);
         }

         return acceptableTypeIDs;

      }

      /// <summary>
      /// Creates the per-type cache on first request, so each requested type maps to exactly one
      /// cache.
      /// </summary>
      private RequestedTypeCache GetCacheForRequestedType(DomainElementType typeId)
      {
         RequestedTypeCache labelsCache;

         if (!m_requestedElementTypeToResolvedLabelsCache.TryGetValue(typeId, out labelsCache))
         {
            labelsCache = new RequestedTypeCache();

            m_requestedElementTypeToResolvedLabelsCache.Add(typeId, labelsCache);
         }

         return labelsCache;
      }

      public int CacheHitCount
      {
         get;
         private set;
      }

      public int CacheMissCount
      {
         get;
         private set;
      }   

      private IDomainDataSet DomainDataSet
      {
         get;
         set;
      }

      /// <summary>
      /// Per requested type state: the label dictionary is created on first read, while the
      /// duplicate-label set stays null until HasUniqueLabel fills it.
      /// </summary>
      private class RequestedTypeCache
      {
         // these do not appear to accumulate enough memory usage to hurt if they never get cleaned up.
         private IDictionary<string, ElementIdentifier> m_resolvedLabelsCache;
         private IHmIDToObjectDictionary m_idsWithDuplicateLabelsCache;

         public IDictionary<string, ElementIdentifier> ResolvedLabelCache
         {
            get
            {
               if (m_resolvedLabelsCache == null)
               {
                  m_resolvedLabelsCache = DictionaryLibrary.NewDictionary<string, ElementIdentifier>(1009);
               }

               return m_resolvedLabelsCache;
            }
         }

         public IHmIDToObjectDictionary IdsWithDuplicateLabelsCache
         {
            get { return m_idsWithDuplicateLabelsCache; }
            set { m_idsWithDuplicateLabelsCache = value; }
         }
      }
   }
}
