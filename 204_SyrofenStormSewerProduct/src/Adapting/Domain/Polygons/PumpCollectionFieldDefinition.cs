/*
 * Defines the pump collection of an element, whose rows are edited through a
 * PumpCollectionTableEditorModel. NewTableEditorModelFor builds that model from the collection,
 * the numeric presentation manager and an event-args object made from the current project's
 * application model and PumpElementLabel. PumpElementLabel should therefore be set before the
 * table model is created, because it is captured at that moment. Validate walks every row of the
 * table model and compares pump-on with pump-off elevation. Tabular reports show only a count of
 * items.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Reporting;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

using Syrofen.StormSewerProduct.EditorModel.Collections;

namespace Syrofen.StormSewerProduct.Adapting.Domain.Polygons
{
	/// <summary>
	/// Collection field definition for the pumps of an element.
	/// </summary>
	public class PumpCollectionFieldDefinition : CollectionDomainFieldDefinition
	{
		#region Constructors

		/// <summary>
		/// 
		/// </summary>
		/// <param name="acollectionEditorModelName">The name of the collection editor model class</param>
		/// <param name="acollectionEditorType">The type of the collection editor model class</param>
		/// <param name="aeditormodel"></param>
		/// <param name="anpm"></param>
		/// <param name="acollectionField"></param>
		/// <param name="aname"></param>
		/// <param name="currentProject"></param>
		public PumpCollectionFieldDefinition( string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel,
											  NumericPresentationManager anpm, IField acollectionField, string aname, IProject currentProject )
			: base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname )
		{
			// Kept for NewTableEditorModelFor, which reaches the application model through this
			// project's ProjectManager.
			m_project = currentProject;
		}
		
		public PumpCollectionFieldDefinition( string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel,
			NumericPresentationManager anpm, IField acollectionField, IProject currentProject )
			: base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField )
		{
			m_project = currentProject;
		}
		
		#endregion

		#region Public Overrides

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aintPosition"></param>
		/// <returns></returns>
		public override string GetTabularReportDisplayValue( int aintPosition)
		{
			// Reports show a localized summary with the item count, formatted with the invariant
			// culture, rather than the items themselves.
			int intCollectionCount = CollectionCountAt( aintPosition );
			return TextManager.Current[ "CollectionMoreItems", intCollectionCount.ToString(CultureInfo.InvariantCulture) ];
		}

		public override string Validate(int aiId, object aobject)
		{
			return base.Validate (aiId, aobject);
		}

		public override string Validate( object aobject )
		{
			// The argument doubles as an optional message handler. Anything that is not an
			// IMessageHandler, including null, only means that no warning is shown.
			IMessageHandler messageHandler = null;

			if( ( aobject != null ) && ( aobject is IMessageHandler ) )
			{
				messageHandler = ( IMessageHandler )aobject;
			}

			// Both casts expect the collection table model to be a PumpCollectionTableEditorModel
			// that holds fields with these names. The two fields are looked up once, before the
			// loop.
			PumpCollectionTableEditorModel editorModel = ( PumpCollectionTableEditorModel )CollectionTableEditorModel;
			IPositioningFieldDefinition pumpOnElevationfield = ( IPositioningFieldDefinition )editorModel.FieldDefinitionNamed( "PumpCollection_PumpOnElevation" );
			IPositioningFieldDefinition pumpOffElevationfield = ( IPositioningFieldDefinition )editorModel.FieldDefinitionNamed( "PumpCollection_PumpOffElevation" );

			string stringError = null;

			for( int intPosition = 0; intPosition < editorModel.Count; intPosition++ )
			{
				// Display text that cannot be parsed falls back to 0.0. A row where both values
				// are unreadable therefore compares 0.0 with 0.0 and is reported.
				double dPumpOnElevation = StringLibrary.ParseDoubleAny( pumpOnElevationfield.GetValueAt( intPosition ).ToString(), 0.0 );
				double dPumpOffElevation= StringLibrary.ParseDoubleAny( pumpOffElevationfield.GetValueAt( intPosition ).ToString(), 0.0 );

				// Pump-off must be strictly below pump-on. With on 10.0 and off 12.0 the row
				// fails, and it also fails when both are equal. Messages for failing rows are
				// appended in row order, and the row number shown is one-based, so position 0
				// appears as 1.
				if( dPumpOffElevation >= dPumpOnElevation )
				{
					stringError = ( stringError == null ) ? string.Empty : stringError;
					stringError += TextManager.Current[ "PumpValidationMsg", pumpOnElevationfield.GetValueAt( intPosition ).ToString(), ( pumpOnElevationfield as IUnitizedFieldDefinition ).DisplayUnit.Label,
															pumpOffElevationfield.GetValueAt( intPosition ).ToString(), ( pumpOffElevationfield as IUnitizedFieldDefinition ).DisplayUnit.Label,
															(intPosition + 1).ToString(CultureInfo.InvariantCulture) ];
				}
			}

			if( ( stringError != null ) && ( messageHandler != null ) )
			{
				messageHandler.ShowWarning( stringError );
			}

			// Null means every row passed; otherwise the string holds all of the concatenated
			// messages.
			return stringError;
		}

		
		public override string ValidateAt( int aiPosition, object aobject )
		{
			return base.ValidateAt (aiPosition, aobject);
		}
		#endregion
		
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

		public IProject CurrentProject
		{
			get{ return m_project; }
		}

		#endregion

		#region Protected Overrides

		/// <summary>
		/// An opportunity to use a more specific collection table editor model.
		/// </summary>
		/// <param name="acollection">An IField independent context from value handling.</param>
		protected override ITableEditorModel NewTableEditorModelFor( object acollection )
		{
			return new PumpCollectionTableEditorModel((ICollectionFieldListManager)acollection,  base.CollectionEditorModelName, NumericPresentationManager, 
				new PumpCollectionEventArgs( CurrentProject.ProjectManager.ApplicationModel,PumpElementLabel) );
		}

		#endregion

		#region Private
		private IDomainDataSet		m_domaindataset	= null;
		private IProject			m_project		= null;
		private string				m_stringPumpElementLabel = string.Empty; 
			
		#endregion
	}
}
