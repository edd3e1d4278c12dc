/*
 * Defines the member collection of a pump station, which is edited through a
 * PumpStationElementManagerTableModel. GetAttributeValue and SetAttributeValue record which pump
 * station is current and push it into the table model when one exists. NewTableEditorModelFor uses
 * the id recorded at the time it runs, so a read or write made before the table model is built
 * decides which station that model starts with.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;
using Syrofen.StormSewerProduct.EditorModel.Collections;

namespace Syrofen.StormSewerProduct.Adapting.Domain.Polygons
{
	public class PumpMemberCollectionFieldDefinition : CollectionDomainFieldDefinition
	{
		#region Constructors
		
		public PumpMemberCollectionFieldDefinition( string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm,
			IUndoableActionManager undoManager, IField acollectionField, string aname, IParentFormUIModel aparentFormUIModel )
			: base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname )
		{
			m_undoManager   = undoManager;
			m_formUIModel		= aparentFormUIModel;
			// Requires the current project to be an IDomainProject. The data set is captured once
			// here, though the DomainDataSet setter can replace it later.
			m_domaindataset = ((IDomainProject)aparentFormUIModel.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
		}
		
		#endregion
	
		public void SetEditStatus( EditStatus status )
		{
			EditStatus = status;
		}		

		#region properties

		public IDomainDataSet DomainDataSet
		{
			get{ return m_domaindataset; }
			set{ m_domaindataset = value; }
		}

		public string PumpElementLabel
		{
			get{ return m_stringPumpElementLabel; }
			set{ m_stringPumpElementLabel = value; }
		}

		public IParentFormUIModel ParentFormUIModel
		{
			get{ return m_formUIModel; }
		}

		#endregion


		#region Protected Overrides

		/// <summary>
		/// An opportunity to use a more specific collection table editor model.
		/// </summary>
		/// <param name="acollection">An IField independent context from value handling.</param>
		protected override ITableEditorModel NewTableEditorModelFor( object acollection )
		{

			PumpStationElementManagerTableModel pumpStationElementManagerTableModel =
				new PumpStationElementManagerTableModel( ((IDomainElementEditorModel)EditorModel).ElementId, DomainDataSet,  ParentFormUIModel, Name,
				new PumpStationElementManager( m_intPumpStationID,( ICollectionFieldListManager )acollection, DomainDataSet ), NumericPresentationManager, this );

			pumpStationElementManagerTableModel.UndoManager = m_undoManager;

			return pumpStationElementManagerTableModel;
		}


		
		protected override void SetAttributeValue ( int aid, object avalue)
		{
			// The editor model's own element id wins unless it is -1. With ElementId 7 the station
			// is 7 whatever aid is; with ElementId -1 and aid 42 it is 42. Until either accessor
			// runs, the station id stays 0.
			m_intPumpStationID = ( ((IDomainElementEditorModel)EditorModel).ElementId == -1 ) ? aid : ((IDomainElementEditorModel)EditorModel).ElementId;

			// Once a table model exists, the base class stores that model's
			// CollectionFieldListManager, not the incoming value.
			if( CollectionTableEditorModel != null )
			{
				((PumpStationElementManagerTableModel)CollectionTableEditorModel).PumpStationID = m_intPumpStationID;
			}

			// The given value is passed on as-is when CollectionTableEditorModel does not exist yet.
			base.SetAttributeValue(aid, ( CollectionTableEditorModel != null ) ? ((PumpStationElementManagerTableModel)CollectionTableEditorModel).CollectionFieldListManager : avalue);
		}

		protected override object GetAttributeValue(int aid)
		{
			// Chooses the station the same way as SetAttributeValue, so even a read retargets an
			// existing table model before the base read happens.
			m_intPumpStationID = ( ((IDomainElementEditorModel)EditorModel).ElementId == -1 ) ? aid : ((IDomainElementEditorModel)EditorModel).ElementId;

			if( CollectionTableEditorModel != null )
			{
				((PumpStationElementManagerTableModel)CollectionTableEditorModel).PumpStationID = m_intPumpStationID;
			}
			
			return base.GetAttributeValue (aid);
		}
		#endregion

		#region Private

		private IDomainDataSet		m_domaindataset	= null;
		private IUndoableActionManager m_undoManager=null;
		private IParentFormUIModel m_formUIModel = null;
		private int m_intPumpStationID = 0;
		private string				m_stringPumpElementLabel = string.Empty; 	
		#endregion

	}
}
