/*
 * Indexes modeling elements first by domain element type and then by a string key. The key is the
 * label, a key field's value, or each of the element's GIS IDs, and it leads to a collection of
 * elements. Bulk loading through AddElements replaces each key's collection, while AddElement
 * appends through AddElementBasic. Reading through the type indexer creates an empty inner
 * dictionary for an unseen type, so lookups also add entries to the outer map. Count totals keys
 * across all types.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
	public class HmTypedElementMap
	{
		public HmTypedElementMap() {}

		private IDictionary<DomainElementType, IDictionary<string, ModelingElementCollection>> ElementMaps
		{
			get
			{
				return telementmaps;
			}
		}

		/// <summary>
		/// Initial capacity comes from ChunkyDictionary's large default.
		/// </summary>
		private Dictionary<DomainElementType, IDictionary<string, ModelingElementCollection>> telementmaps = 
			new Dictionary<DomainElementType, IDictionary<string, ModelingElementCollection>>(ChunkyDictionary<DomainElementType, IDictionary<string, ModelingElementCollection>>.LargeDefaultCapacity);
		
		private IDictionary<string, ModelingElementCollection> this[DomainElementType aelementType]
		{
			get
			{
				// Reading a type not yet present stores a new empty dictionary for it; this does
				// not change Count.
				if (!ElementMaps.ContainsKey(aelementType))
				{
					ElementMaps[aelementType] = new ChunkyDictionary<string, ModelingElementCollection>(ChunkyDictionary<DomainElementType, IDictionary<string, ModelingElementCollection>>.LargeDefaultCapacity);
				}

				return ElementMaps[aelementType];
			}

			set
			{
				ElementMaps[aelementType] = value;
			}
		}

		/// <summary>
		/// Appends to any collection already under the key, so elements sharing a key accumulate; a
		/// new collection starts with capacity one.
		/// </summary>
		private void AddElementBasic(IDomainElement element, string alabel)
		{
			ModelingElementCollection domainElementCollection = this[(DomainElementType) element.DomainElementTypeID, alabel];
			if (domainElementCollection == null)
			{
				IDictionary<string, ModelingElementCollection> lookup = this[(DomainElementType) element.DomainElementTypeID];
				domainElementCollection = new ModelingElementCollection(1);
				lookup[alabel] = domainElementCollection;
			}
			domainElementCollection.Add(element);
		}

		public ModelingElementCollection this[DomainElementType aelementType, string alabel]
		{
			get
			{
				IDictionary<string, ModelingElementCollection> lookup = this[aelementType];
				if (lookup.ContainsKey(alabel))
				{
					return lookup[alabel];
				}

				return null;
			}
		}

		/// <summary>
		/// Types are searched in dictionary order and the first match wins, so the same key under
		/// two types returns only one collection.
		/// </summary>
		public ModelingElementCollection this[string alabel]
		{
			get
			{
				foreach (IDictionary<string, ModelingElementCollection> dic in ElementMaps.Values)
				{
					if (dic.ContainsKey(alabel))
					{
						return dic[alabel];
					}
					
				}

				return null;
			}
		}	

		/// <summary>
		/// Replaces any dictionary already held for the type, discarding its entries, so it belongs
		/// before elements are added.
		/// </summary>
		public void PreSizeForDomainType(DomainElementType aelementType, int initialSize)
		{
			ElementMaps[aelementType] = new ChunkyDictionary<string, ModelingElementCollection>(initialSize);
		}

		public void AddElements(ModelingElementCollection elements, IField keyfield)
		{
			if (elements.Count <= 0)
			{
				return;
			}

			// The type comes from the first element; all elements in the batch are taken to share
			// it.
			DomainElementType elementType = (DomainElementType) ((IDomainElement) elements[0]).DomainElementTypeID;
			// This reads ElementMaps directly rather than through the creating indexer, so the
			// type's dictionary must already exist, e.g. via PreSizeForDomainType; otherwise
			// Dictionary throws KeyNotFoundException.
			IDictionary<string, ModelingElementCollection> lookup = ElementMaps[elementType];

			if ((keyfield != null) && (keyfield.Name == "HMIModelingElementGISIDs"))
			{
				for (int i = 0; i < elements.Count; i++)
				{ 
					IDomainElement element = (IDomainElement) elements[i];
					// In this branch one element is listed under each of its GIS IDs, and elements
					// sharing an ID are collected together.
					StringCollection GISIDs = ((IDomainDataSetGISIDLinks) element.Manager.DomainDataSet).GetGISIDsForElementID(element.Id);
					foreach (string currGISID in GISIDs)
					{
						ModelingElementCollection currList;
						if (!lookup.ContainsKey(currGISID))
						{
							currList = new ModelingElementCollection(1);
							lookup[currGISID] = currList;
						}
						else
						{
							currList = lookup[currGISID];
						}
						currList.Add(element);
					}
				}	
			}
			else
			{
				for (int i = 0; i < elements.Count; i++)
				{ 
					IDomainElement element = (IDomainElement) elements[i];
					// With no key field the label is used; otherwise the field's value for the
					// element is the key.
					string labelKey = (keyfield == null) ? element.Label : (string) keyfield.GetValue(element.Id);
					// Each key gets a fresh single-element collection, so if two elements share a
					// key only the later one remains.
					lookup[labelKey] = new ModelingElementCollection(new IModelingElement[] { element });
				}
			}
		}

		public void AddElement(IDomainElement element, IField keyfield)
		{
			if ((keyfield != null) && (keyfield.Name == "HMIModelingElementGISIDs"))
			{
				StringCollection GISIDs = ((IDomainDataSetGISIDLinks) element.Manager.DomainDataSet).GetGISIDsForElementID(element.Id);
				
				foreach (string currGISID in GISIDs)
				{
					AddElementBasic(element, currGISID);
				}
			}
			else
			{
				string labelKey = (keyfield == null) ? element.Label : (string) keyfield.GetValue(element.Id);
				AddElementBasic(element, labelKey);
			}
		}

		public void RemoveElement(DomainElementType aelementType, string alabel)
		{
			IDictionary<string, ModelingElementCollection> lookup = this[aelementType];

			if (lookup.ContainsKey(alabel))
			{
				// Removes the whole collection under the key, not a single element.
				lookup.Remove(alabel);
			}
		}

		public int Count
		{
			get
			{
				// Counts keys rather than elements, e.g. one element with GIS IDs A and B adds
				// two.
				int retvalue = 0;
				foreach (IDictionary<string, ModelingElementCollection> dic in ElementMaps.Values)
				{
					retvalue += dic.Count;
				}
				return retvalue;
			}
		}
	}
}
