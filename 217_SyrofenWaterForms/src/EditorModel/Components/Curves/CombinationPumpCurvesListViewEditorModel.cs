/*
 * List-view editor model that shows the project's combination pump curves by label and lets rows
 * be renamed. The element manager is the project's CombinationPumpCurveManager, and one field
 * definition is built from its first supported field. That field must be named "Label", because
 * the column, GetRowLabelAt and SetRowLabelAt all look it up by that name. Check boxes are not
 * supported and every row uses image index 0.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class CombinationPumpCurvesListViewEditorModel : GeneralCurveElementEditorModelBase, IListViewEditorModel
	{
		public CombinationPumpCurvesListViewEditorModel ( IProjectEventChannel projectEventChannel ) : base("PumpCombinationsListViewEditorModel", null,null,projectEventChannel)
		{

		}

		#region IListViewEditorModel Members

		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return true;
			}
		}

		public bool GetCheckedAt( int aposition )
		{
			return false;
		}

		public int GetIndexOfImageAt( int aposition )
		{
			return 0;
		}

		public bool SetCheckedAt( int aposition, bool aboolchecked )
		{
			return false;

		}

		public bool SetRowLabelAt( int aposition, string alabel )
		{
		   // Writes the new label, marks the project dirty, raises an ItemsModified/LabelChanged
		   // event for that single position, then commits. It returns true whenever nothing
		   // throws, and the cast requires the current project to be a ProjectBase.
		   IPositioningFieldDefinition pd = ( IPositioningFieldDefinition )FieldDefinitionNamed( "Label" );
		   pd.SetValueAt( aposition, alabel );

		   ( ( ProjectBase )CurrentProject ).MakeDirty();

		   IList changedPositions = new ArrayList( 1 );
		   changedPositions.Add( aposition );

		   OnItemsChanged( new ListViewItemsChangedEventArgs( ItemChangeType.ItemsModified,  changedPositions, ListViewItemAttributeChangeType.LabelChanged ) );
		   Commit();

		   return true;

		}
		#endregion
		#region IDocumentModel

		public override string GetRowLabelAt( int aindex )
		{
			// Returns an empty string when there is no project, the project is closed, or no field
			// definitions exist, which is the case when no element manager was available.
			if(CurrentProject == null)
			{
				return string.Empty;
			}

			if(CurrentProject != null && !CurrentProject.IsOpen )
			{
				return string.Empty;
			}

			if(FieldDefinitions.Count == 0)
			{
				return string.Empty;
			}
			IPositioningFieldDefinition pfd = ( IPositioningFieldDefinition )FieldDefinitionNamed( "Label" );
			return ( string ) pfd.GetValueAt( aindex );
		}

		#endregion

		#region IEditorModel Implementation

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			// The Label column, 30 wide, is added only once the field definition exists.
			if (FieldDefinitions.Count > 0)
			{

				ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Label" ), 30 ) );
			}

		}

		#endregion

		protected override int DefaultPosition(IDisconnectedElementManager amanager)
		{
			// Returns -1 whatever manager is passed.
			return -1;
		}

		protected override void InitializeElementManager(IProject project)
		{
			m_ielementmanager = ((WaterProjectBase)project).CombinationPumpCurveManager;
		}

		protected override void InitializeFieldDefinitions()
		{
			if(ElementManager!=null)
			{
				IField field = ElementManager.SupportedFields()[0];
				// Only the first supported field is used, and an empty field list from the manager
				// would throw on this index.
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			}

		}
	}
}
