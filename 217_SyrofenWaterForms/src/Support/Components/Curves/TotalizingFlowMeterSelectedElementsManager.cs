/*
 * Holds the elements chosen for one totalizing flow meter as a list of display wrappers. The
 * constructor loads one wrapper per id from the given collection. CommitChanges reads the list
 * back in its current order into a new id collection and loads it into the meter. Two text fields,
 * Label and DomainElementTypeLabel, are created on first use and can also be fetched by name.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterSelectedElementsManager : SelectableObjectListManagerBase, ICollectionFieldListManager
	{
		private IDomainDataSet	m_domainDataSet;
		private HmIDCollection	m_ids;
		private FieldCollection	m_fields;
		private IDictionary		m_fieldDictionary;
		
		public TotalizingFlowMeterSelectedElementsManager( HmIDCollection ids, IDomainDataSet domainDataSet)
		{
			m_ids = ids;
			m_domainDataSet = domainDataSet;
			Load();
		}

		/// <summary>
		/// Ids are taken in the current list order, so reordering or removal in the grid is
		/// reflected in what the meter receives and in the returned collection.
		/// </summary>
		public HmIDCollection CommitChanges( TotalizingFlowMeterElement totalizingFlowMeter)
		{
			HmIDCollection ids = new HmIDCollection( Count);
			for( int iIndex = 0; iIndex < Count; iIndex++)
			{
				TotalizingFlowMeterSelectedElement element = (TotalizingFlowMeterSelectedElement) Elements()[ iIndex];
				ids.Add( element.ElementId);
			}
			totalizingFlowMeter.LoadIds( ids);
			return ids;
		}

		/// <summary>
		/// Returns 0 and adds nothing.
		/// </summary>
		public int Insert( int position)
		{
			return 0;
		}

		#region Overrides for FieldCollection

		public override FieldCollection SupportedFields()
		{
			if( m_fields == null)
			{
				InitializeFields();
			}
			return m_fields;
		}

		public void Clear()
		{
			this.Elements().Clear();
		}

		/// <summary>
		/// Calls SupportedFields first so the name table exists. A name that was not registered
		/// gives null, because a Hashtable indexer returns null for a missing key.
		/// </summary>
		public IField Field(string name)
		{
			SupportedFields();
			return (IField) FieldDictionary[ name];
		}

		#endregion

		public override Type ElementType
		{
			get
			{
				return typeof( TotalizingFlowMeterSelectedElement);
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// Only a call with exactly one argument, the element id, builds a wrapper; any other
			// argument count returns null.
			if( aarrayArgs.Length == 1)
			{
				return new TotalizingFlowMeterSelectedElement( (int) aarrayArgs[ 0], DomainDataSet);
			}
			else
			{
				return null;
			}
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}

		private void Load()
		{
			// Runs from the constructor, so the data set must already be stored when each wrapper
			// is created.
			for( int iIndex = 0; iIndex < Ids.Count; iIndex++)
			{
				Add( Ids[ iIndex]);
			}
		}
		#region AttributeDefinitions
		private IAttributeDefinition NewLabelAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition( 
				"Label",
				typeof(System.String),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"SelectedElementLabel",
				"domainStandardFieldsCategory",
				null,
				string.Empty);
		}

		private IAttributeDefinition NewDomainElementTypeLabelAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
				"DomainElementTypeLabel",
				typeof(System.String),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"SelectedElementDomainElementTypeLabel",
				"domainStandardFieldsCategory",
				null,
				string.Empty);
		}
		#endregion

		private void InitializeFields()
		{
			// m_fields must be assigned before the Fields property is used on the next lines.
			m_fields = new FieldCollection();
			Fields.Add( new ObjectListAttributeModel( NewLabelAttributeDefinition(), this, "Label"));
			Fields.Add( new ObjectListAttributeModel( NewDomainElementTypeLabelAttributeDefinition(), this, "DomainElementTypeLabel"));
			m_fieldDictionary = new Hashtable( 2);
			// Registered under each field's Name, which is what Field(name) looks up.
			FieldDictionary.Add( Fields[ 0].Name, Fields[ 0]);
			FieldDictionary.Add( Fields[ 1].Name, Fields[ 1]);
		}

		#region Properties
		private FieldCollection Fields
		{
			get { return m_fields; }
		}
		private IDomainDataSet DomainDataSet
		{
			get{ return m_domainDataSet; }
		}
		private HmIDCollection Ids
		{
			get{ return m_ids; }
		}
		private IDictionary FieldDictionary
		{
			get{ return m_fieldDictionary;}
		}
		#endregion
	}
}
