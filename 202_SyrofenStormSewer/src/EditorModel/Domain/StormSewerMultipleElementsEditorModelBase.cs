/*
 * Multi-element table editor model for storm sewer elements that also lets a network selection
 * replace its element list. UpdateElementIDs takes the new id set, finds the ids being dropped,
 * orders them by label and appends them after the new ids, then signals that items changed. Field
 * definitions for conduit span, rise, diameter, trapezoidal sizes and shape label get read-only
 * and show-null delegates from one lazily made conduit handler. Label lookups cache the label
 * field per domain element type.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.EditorModel.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Domain
{
	/// <summary>
	/// Summary description for StormSewerMultipleElementsEditorModelBase.
	/// </summary>
	public class StormSewerMultipleElementsEditorModelBase : DomainMultipleElementsEditorModelBase, INetworkSelectableTableEditorModel
	{
		/// <summary>
		/// Created on first use by ConduitReadOnlyDelegate and shared by every field definition
		/// that NewFieldDefinition wires up.
		/// </summary>
		private ConduitNullWhenReadOnlyHandler	m_conduitReadOnlyHandler;
		/// <summary>
		/// Maps a domain element type id to its Label field. It is filled by GetLabelValueForHmID,
		/// so each type's field is fetched from its manager once.
		/// </summary>
		private IDictionary	m_dictionaryDomainElementTypeToFieldCache;

		public StormSewerMultipleElementsEditorModelBase(string astrName,NumericPresentationManager anpm,Framework.Support.DomainElementEventChannel	adomainElementEventChannel,
														 IDomainProject adomainProject)
			: base(astrName, anpm, adomainElementEventChannel, adomainProject)
		{
			m_dictionaryDomainElementTypeToFieldCache = new Hashtable();
		}

		#region INetworkSelectableTable Members

		public void UpdateElementIDs(HmIDCollection ahmIDCollection)
		{
			HmIDCollection			hmIDOld = new HmIDCollection();
			HmIDCollection.IHmIDCollectionEnumerator	ihmIDEnumOld = ElementIds.GetEnumerator();
			IDomainDataSet			iDomainDataSet = Project.DomainDataSet;
			System.Collections.IDictionary	dictOldIDs = new System.Collections.Generic.SortedDictionary<string, System.Collections.ArrayList>() ;
			string				strLabel = String.Empty;
						
			// First pass: collect the ids currently shown that are absent from the new collection.
			while(ihmIDEnumOld.MoveNext())
			{
				if(!ahmIDCollection.Contains(ihmIDEnumOld.Current))
				{
					hmIDOld.Add(ihmIDEnumOld.Current);
				}
			}

			ihmIDEnumOld = hmIDOld.GetEnumerator();
			while(ihmIDEnumOld.MoveNext())
			{
				int		iHmID = ihmIDEnumOld.Current;
				// Ids whose label comes back null are left out, so they are not appended after the
				// new ids.
				strLabel = GetLabelValueForHmID(iHmID);
				if(strLabel!=null)
				{
					// The dictionary is sorted by label, so the appended IDs come out in label
					// order. Dropped elements with the same label share one entry.
					if(!dictOldIDs.Contains(strLabel))
					{
						dictOldIDs.Add(strLabel, new System.Collections.ArrayList());
					}
					((System.Collections.ArrayList)dictOldIDs[strLabel]).Add(iHmID);
				}
			}
			
			// The new collection replaces the list first, so the dropped ids follow it. Example:
			// shown ids 1, 2, 3 labelled C, A, B with new ids 2, 4 give 2, 4, 3, 1. Id 2 stays in
			// place and 3 (B) sorts before 1 (C).
			ElementIds = ahmIDCollection;
			System.Collections.IDictionaryEnumerator	ide = dictOldIDs.GetEnumerator();
			while(ide.MoveNext())
			{
				foreach(object objID in (System.Collections.ArrayList)ide.Value)
				{
					// Convert.ToInt32 turns the ids back from the objects stored in the ArrayList.
					ElementIds.Add(Convert.ToInt32(objID));
				}
			}
			
						
			// An empty change list is passed, so listeners learn only that child items changed.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ChildItemChanged, new System.Collections.ArrayList()));
		}

		public HmIDCollection AlternativeSelectedIds()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return Project.DomainDataSet;
			}
		}

		private ConduitNullWhenReadOnlyHandler ConduitReadOnlyDelegate	
		{
			get
			{
				if( m_conduitReadOnlyHandler==null )
				{
					// Built once and reused by every conduit field wired below.
					m_conduitReadOnlyHandler = new ConduitNullWhenReadOnlyHandler(this, true);
				}
				return m_conduitReadOnlyHandler;
			}
		}

		protected override IFieldDefinition NewFieldDefinition( Syrofen.Support.Support.IEditField afieldEdit, params object[] aobjectParams)
		{
			// The base builds the definition; a null result is returned as is, with no delegates
			// attached.
			IFieldDefinition		ifield = base.NewFieldDefinition(afieldEdit, aobjectParams);
			
			if(ifield!=null)
			{
				// Span and rise share one pair of checks, diameter has its own pair, and the three
				// trapezoidal sizes share another. The shape label pairs its own read-only check
				// with the trapezoidal show-null check. Fields with any other name are returned as
				// the base built them.
				switch(ifield.Name)
				{
					case "ConduitSpan":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsConduitSpanRiseReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsConduitSpanRiseReadOnlyShowNull);
						break;
					case "ConduitRise":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsConduitSpanRiseReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsConduitSpanRiseReadOnlyShowNull);
						break;
					case "ConduitDiameter":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsConduitDiameterReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsConduitDiameterReadOnlyShowNull);
						break;
					case "TrapezoidalChannelType_BaseWidth":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnlyShowNull);
						break;
					case "TrapezoidalChannelType_RightSideSlope":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnlyShowNull);
						break;
					case "TrapezoidalChannelType_LeftSideSlope":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnlyShowNull);
						break;
					case "Physical_ConduitShapeLabel":
						((FieldDefinitionBase)ifield).ReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.HandleConduitShapeReadOnly);
						((FieldDefinitionBase)ifield).ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(ConduitReadOnlyDelegate.IsTrapezoidalFieldsReadOnlyShowNull);
						break;
				}
			}
			return ifield;
		}


		private string GetLabelValueForHmID(int aiHmIDSelected)
		{
			// Example: for two ids of the same element type, only the first call asks the element
			// manager; the second finds the cached Label field.
			int		iDomainElementTypeId = DomainDataSet.DomainElementTypeID(aiHmIDSelected);
			object	obj = m_dictionaryDomainElementTypeToFieldCache[iDomainElementTypeId];
			IField	iField;
			if(obj==null)
			{
				IDomainElementManager	idem = DomainDataSet.DomainElementManager(iDomainElementTypeId);
				iField = idem.ModelingElementField("Label");
				m_dictionaryDomainElementTypeToFieldCache.Add(iDomainElementTypeId, iField);
				obj = iField;
			}
			else
			{
				iField = obj as IField;
			}
			// Because of the as cast, a non-string label comes back null, which UpdateElementIDs
			// treats as having no label.
			return iField.GetValue(aiHmIDSelected) as string;
		}
	}
}
