/*
 * Table editor model over the control points of a VirtualMapControlPointManager, with the columns
 * LatitudeLongitude, X and Y. The field definitions for X, Y and LatitudeLongitude come from the
 * manager's named fields. The constructor then builds the columns by looking those definitions up
 * by name. Count is the manager's NumberOfControlPoints, and row labels number the points from 1.
 * FullRefresh raises a ShowingNewInformation change that names no rows. The virtual-map definition
 * data and feature manager are stored at construction.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syrofen.Drawing.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Mapping.Support;
	using Syrofen.Support.Support;

    /// <summary>
    /// Editor model for the control points of a <see cref="VirtualMapControlPointManager"/>.
    /// </summary>
    public class VirtualMapControlPointManagerTableModel : DisconnectedObjectEditorModelBase,  IFlexGridTableEditorModel
	{
		#region Construction

		public VirtualMapControlPointManagerTableModel( string astringName, IObjectListManager amanager, NumericPresentationManager anpm, IBackgroundLayerVirtualMapsDefinitionData virtualMapsDefinitionData, IStandAloneFeatureManager featureManager )
			: base( astringName, amanager, anpm )
		{
            VirtualMapsDefinitionData = virtualMapsDefinitionData;
		    FeatureManager = featureManager;
			// The columns are added once here. ColumnDefinitions creates its list on first access,
			// so these adds always have a list to fill.
			this.InitializeColumnDefinitions();

		}


		#endregion

		#region Protected Methods

		/// <summary>
		/// Each field's own Name is passed as the third argument, so the definitions can be looked
		/// up later by "X", "Y" and "LatitudeLongitude".
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
            //only need some of the available fields.
		    IField field = ControlPointManager.Field("X");
			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );

            field = ControlPointManager.Field("Y");
			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );

            field = ControlPointManager.Field("LatitudeLongitude");
			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
		}

		#endregion // Protected Methods

		#region IEditorModel Implementation

		public string GetRowLabelAt( int aindex )
		{
            // The ControlPointLabel text gets the one-based number, so row 0 shows "1" and row 1
            // shows "2".
            return TextManager.Current["ControlPointLabel", (aindex + 1).ToString()];
		}

        /// <summary>
        /// These should only have to get initialized once.  
        /// </summary>
        void InitializeColumnDefinitions()
        {
            // The column order, LatitudeLongitude then X then Y, differs from the order in which
            // the field definitions were added.
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("LatitudeLongitude"), 25));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("X"), 20));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Y"), 20));
        }

		#endregion

        #region ITableEditorModelImplementation
        public void FullRefresh()
        {
        // The list of positions is empty, so the change type alone describes the event.
        this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ShowingNewInformation, new ArrayList()));    
        }

		public int RowHeaderColumnWidthInCharacters
		{
			get
			{
				// Width of the row header column, measured in characters.
				return 20;
			}
		}
		#endregion //ITableEditorModelInterface

		#region Properties
		public IList ColumnDefinitions
		{
            get
            {
                // Created on first access because the constructor's column setup reads this
                // property.
                if (_columnDefinitions == null)
                    _columnDefinitions = new ArrayList();
                return _columnDefinitions;
            }
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
                return false;
            }
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		//Overrides
		public override int Count
		{
			get
			{
				// Replaces the base count with the control point count, so the number of rows
				// follows the manager's points.
				return ControlPointManager.NumberOfControlPoints;
			}
		}

		#endregion
		 #region Private Helper Methods
		private VirtualMapControlPointManager ControlPointManager
		{
			get
			{
                // The as cast yields null when the element manager is not a
                // VirtualMapControlPointManager.
                return ElementManager as VirtualMapControlPointManager;
			}
		}

        private IStandAloneFeatureManager FeatureManager { get; set; }

        private IBackgroundLayerVirtualMapsDefinitionData VirtualMapsDefinitionData { get; set; }
		#endregion

        #region Members
        private IList _columnDefinitions;
        #endregion

    }
}
