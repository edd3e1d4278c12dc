/*
 * Builds lists of selectable entries, each pairing an element id with a display label, from the
 * label values of a modeling element manager's elements. GetChoices(int) and AvailableChoices read
 * labels for every element or only for a given id collection, wrap each one in a
 * DictionaryEntryEx, optionally sort them and put a default entry first. The label field is taken
 * from the manager's "Label" field on first use unless a caller has already set it. The built list
 * is kept in m_elementList only while CacheList is true, and Reset clears it.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
	public class ModelingElementManagerWrapper
	{
		#region Public Methods and Properties

		/// <summary>
		/// With no id collection, labels are read for all elements the label field returns, and
		/// PreserveOrder must stay false because that path walks the id collection.
		/// </summary>
		public ModelingElementManagerWrapper(IModelingElementManager amanager, 
			bool aboolSortLabels, ElementIdentifierFormat identifierFormat)
		{
			m_imodelingelementmanager = amanager;
			m_boolSortLabels = aboolSortLabels;
			m_defaultEntry = null;
			m_identifierFormat = identifierFormat;
		}
		
		public ModelingElementManagerWrapper(IModelingElementManager amanager, 
			bool aboolSortLabels, DictionaryEntryEx adefaultEntry, ElementIdentifierFormat identifierFormat)
		{
			m_imodelingelementmanager = amanager;
			m_boolSortLabels = aboolSortLabels;
			m_defaultEntry = adefaultEntry;
			m_identifierFormat = identifierFormat;
		}
		
		/// <summary>
		/// The id collection limits which elements are listed and is the order PreserveOrder
		/// follows.
		/// </summary>
		public ModelingElementManagerWrapper(HmIDCollection aids, IModelingElementManager amanager, 
			bool aboolSortLabels, DictionaryEntryEx adefaultEntry, ElementIdentifierFormat identifierFormat)
		{
			m_imodelingelementmanager = amanager;
			m_ids = aids;
			m_boolSortLabels = aboolSortLabels;
			m_defaultEntry = adefaultEntry;
			m_identifierFormat = identifierFormat;
		}

		~ModelingElementManagerWrapper()
		{
			m_ifieldLabel = null;
		}

		/// <summary>
		/// The delegate is bound to this instance, so every call through it shares this wrapper's
		/// label field and cache.
		/// </summary>
		public ChoicesDelegate NewChoicesDelegate()
		{
			return new ChoicesDelegate(AvailableChoices);
		}

		/// <summary>
		/// Setting the label field first means the supplied field is used instead of the manager's
		/// "Label" field when the list is rebuilt.
		/// </summary>
		public IList GetChoices(IFieldDefinition afd, int aintId, IField afieldLabel)
		{
			m_ifieldLabel = afieldLabel;

			return AvailableChoices(afd, aintId);
		}

		/// <summary>
		/// Resets the list of model elements
		/// </summary>
		public void Reset()
		{
			// Forces the modeling element manager to be queried next time around.
			m_elementList = null;
		}

		public IList GetChoices(int threshold)
		{
			// A cached list is returned only when one exists and CacheList is true; with CacheList
			// false the list is rebuilt on every call.
			if ((m_elementList == null) || (!CacheList))
			{
				if ((Manager != null) && (LabelField == null))
				{
					m_ifieldLabel = Manager.ModelingElementField("Label");
				}

				IHmIDToObjectDictionary dictionary = null;

				if (ElementIds == null)
				{
					dictionary = (IHmIDToObjectDictionary)LabelField.GetValues();
				}
				else
				{
					// Above the threshold, labels come from one bulk GetValues call; otherwise
					// each id is read on its own, e.g. threshold 10 with 4 ids gives four GetValue
					// calls into a new hashtable.
					if (ElementIds.Count > threshold)
					{
						dictionary = (IHmIDToObjectDictionary)LabelField.GetValues(ElementIds);
					}
					else
					{
						dictionary = new HmIDToObjectHashtable(ElementIds.Count);

						for (int i = 0; i < ElementIds.Count; i++)
						{
							dictionary[ElementIds[i]] = LabelField.GetValue(ElementIds[i]);
						}
					}
				}

				ArrayList choicesList = new ArrayList(dictionary.Count);

				IHmIDToObjectDictionaryEnumerator enumerator = dictionary.GetEnumerator();
				
				// Without PreserveOrder entries follow the dictionary's enumeration order; with it
				// they follow ElementIds, which must then be non-null.
				if (!PreserveOrder)
				{
					while (enumerator.MoveNext())
					{
						choicesList.Add(new DictionaryEntryEx(DisplayLabel(enumerator.Int32Key, 
							(string)enumerator.Value),
							enumerator.Int32Key, DictionaryEntryExStringType.Key));
					}
				}
				else
				{
					for (int i = 0; i < ElementIds.Count; i++)
					{
						choicesList.Add(new DictionaryEntryEx(DisplayLabel(ElementIds[i], 
							(string)dictionary[ElementIds[i]]),
							ElementIds[i], DictionaryEntryExStringType.Key));
					}
				}

				// Sorting runs after the entries are built, so it overrides any order kept by
				// PreserveOrder.
				if (ShouldSortLabels)
				{
					choicesList.Sort(new StringKeyDictionaryEntryExComparer());
				}
			
				// The default entry is inserted after sorting so that it always stays at index 0.
				if (DefaultEntry != null)
				{
					choicesList.Insert(0, DefaultEntry);
				}

				// The cache holds the same list instance that is returned, so a caller changing
				// the returned list also changes what later calls get.
				if (CacheList)
				{
					m_elementList = choicesList;
				}

				return choicesList;
			}
			else
			{
				return m_elementList;
			}
		}

		#endregion

		#region Public API

		/// <summary>
		/// Unlike GetChoices(int), this always reads labels for an id collection in one bulk
		/// GetValues call.
		/// </summary>
		public virtual IList AvailableChoices(IFieldDefinition afielddef, int aid)
		{
			if ((m_elementList == null) || (!CacheList))
			{
				if ((Manager != null) && (LabelField == null))
				{
					m_ifieldLabel = Manager.ModelingElementField("Label");
				}

				IHmIDToObjectDictionary dictionary = null;
				
				if (ElementIds == null)
				{
					dictionary = (IHmIDToObjectDictionary)LabelField.GetValues();
				}
				else
				{
					dictionary = (IHmIDToObjectDictionary)LabelField.GetValues(ElementIds);
				}

				ArrayList choicesList = new ArrayList(dictionary.Count);

				IHmIDToObjectDictionaryEnumerator enumerator = dictionary.GetEnumerator();
				
				if (!PreserveOrder)
				{
					while (enumerator.MoveNext())
					{
						choicesList.Add(new DictionaryEntryEx(DisplayLabel(enumerator.Int32Key, 
							(string)enumerator.Value),
							enumerator.Int32Key, DictionaryEntryExStringType.Key));
					}
				}
				else
				{
					for (int i = 0; i < ElementIds.Count; i++)
					{
						choicesList.Add(new DictionaryEntryEx(DisplayLabel(ElementIds[i], 
							(string)dictionary[ElementIds[i]]),
							ElementIds[i], DictionaryEntryExStringType.Key));
					}
				}

				if (ShouldSortLabels)
				{
					choicesList.Sort(new StringKeyDictionaryEntryExComparer());
				}
			
				if (DefaultEntry != null)
				{
					choicesList.Insert(0, DefaultEntry);
				}

				if (CacheList)
				{
					m_elementList = choicesList;
				}

				return choicesList;
			}
			else
			{
				return m_elementList;
			}
		}

		public string DisplayLabel(int id, string label)
		{
			return DisplayLabel(id, label, IdentifierFormat);
		}

		/// <summary>
		/// IdOnly yields the invariant-culture id, e.g. 42 gives "42"; LabelOnly yields the label
		/// unchanged; any other value formats both through the text resource.
		/// </summary>
		public static string DisplayLabel(int id, string label, ElementIdentifierFormat identifierFormat)
		{
			switch (identifierFormat)
			{
				case ElementIdentifierFormat.IdOnly:
					return id.ToString(System.Globalization.CultureInfo.InvariantCulture);

				case ElementIdentifierFormat.LabelOnly:
					return label;

				default:
					return TextManager.Current["hfa.ModelingElementManagerWrapperAvailableChoicesKeyValue", 
							id.ToString(System.Globalization.CultureInfo.InvariantCulture), label];
			}
		}

		#region Properties

		public bool CacheList
		{
			get
			{
				return m_boolCacheList;
			}
			set
			{
				m_boolCacheList = value;
			}
		}

		public IField LabelField
		{
			get
			{
				return m_ifieldLabel;
			}
			set
			{
				m_ifieldLabel = value;
			}
		}

		public bool PreserveOrder
		{
			get
			{
				return m_boolPreserveOrder;
			}
			set
			{
				m_boolPreserveOrder = value;
			}
		}
		
		#endregion

		#endregion

		#region Helper Properties

		protected IModelingElementManager Manager
		{
			get 
			{
				return m_imodelingelementmanager;
			}
		}

		protected bool ShouldSortLabels
		{
			get 
			{
				return m_boolSortLabels;
			}
		}

		protected DictionaryEntryEx DefaultEntry
		{
			get
			{
				return m_defaultEntry;
			}
		}

		protected HmIDCollection ElementIds
		{
			get 
			{
				return m_ids;
			}
		}

		protected bool HasDefaultEntry
		{
			get 
			{
				return (DefaultEntry != null);
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Reports a rebuild as needed when no list is held or its count differs from the
		/// manager's; a default entry adds one, so 5 elements with a 6-entry list and a default
		/// gives false.
		/// </summary>
		protected bool NeedsReset()
		{
			if (m_elementList == null)
			{
				return true;
			}

			if (HasDefaultEntry)
			{
				return !(Manager.Count == m_elementList.Count - 1);
			}
			else
			{
				return !(Manager.Count == m_elementList.Count);
			}
		}

		protected ElementIdentifierFormat IdentifierFormat
		{
			get
			{
				return m_identifierFormat;
			}
		}

		#endregion

		#region Private data member

		/// <summary>
		/// Defaults to false, so nothing is cached until CacheList is set.
		/// </summary>
		private bool m_boolCacheList;
		private bool m_boolSortLabels;
		private IModelingElementManager m_imodelingelementmanager;
		private IField m_ifieldLabel;
		private DictionaryEntryEx m_defaultEntry;
		private ElementIdentifierFormat m_identifierFormat;
		private HmIDCollection m_ids;
		private IList m_elementList;
		private bool m_boolPreserveOrder;

		#endregion

	}
}
