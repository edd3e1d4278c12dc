/*
 * Holds two flex-grid table models for mesh subareas. One lists the subareas with label, material
 * category, ManningsN and a geometry count; the other lists a subarea's X/Y points. Both build
 * field definitions by name from the supported attribute map, and both build their column
 * definitions only when ColumnDefinitions is read while it is empty. The subarea table's
 * GeometryCount field has an extra command that commits the current edit and gets a points form
 * model from the owning form model. It then shows the vertex editor as a modal dialog and restarts
 * the edit if the result is not OK.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application.Components.Mesh;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Mesh
{
	/// <summary>
	/// Rows are labelled from 1 and the row header is 5 characters wide. Rows can be added and
	/// removed but not reordered or sorted.
	/// </summary>
	public class MeshSubareasManningsPointsTableModel : DisconnectedObjectEditorModelBase , IFlexGridTableEditorModel
	{
		public MeshSubareasManningsPointsTableModel( IObjectListManager amanager,NumericPresentationManager anpm):base("MeshSubareasManningsPointsTableModel", amanager, anpm)
		{
		}

		public void ResetColumns(bool supportsSingleHeaderColumn)
		{
			this.FieldDefinitions.Clear();
			ColumnDefinitions.Clear();
			// At this point the column list is empty, so the next ColumnDefinitions read rebuilds
			// the X and Y columns from these fresh field definitions. The removals below act on
			// that rebuilt list.
			InitializeFieldDefinitions();
			if (supportsSingleHeaderColumn)
			{
				// After the first removal the list shifts left, so the second RemoveAt(1) drops
				// what was originally the third column. With columns X and Y only, there is no
				// such column, so only the first column is removed.
				ColumnDefinitions.RemoveAt(0);
				if (ColumnDefinitions.Count > 1)
					ColumnDefinitions.RemoveAt(1);
			}

		}

		#region IFlexGridTableEditorModel Members


		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public string GetRowLabelAt(int aindex)
		{
			// Row labels are one-based: index 0 shows as "1".
			return (aindex + 1).ToString();
		}

		/// <summary>
		/// Starts empty and is filled by the ColumnDefinitions getter, so an empty list means the
		/// columns have not been built.
		/// </summary>
		private ArrayList m_ColumnDefinitions = new ArrayList();
		public System.Collections.IList ColumnDefinitions
		{
			get 
			{
				// An empty list is rebuilt on every read, so columns cleared by ResetColumns come
				// back on the next access.
				if(m_ColumnDefinitions.Count == 0)
				{
					InitializeColumnDefinitions();
				}
				return m_ColumnDefinitions; 
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}


		#endregion

		#region ITableEditorModel Members



        public bool SupportsColumnReordering
        {
            get { return false; }
        }

		public bool SupportsSorting
		{
			get { return false; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return true; }
		}

		#endregion

		#region IAllowEditModel Members

		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get 
			{
				return true;
			}
		}

		#endregion

		public int RowHeaderColumnWidthInCharacters  
		{ get{ return 5;}}

		protected override void InitializeFieldDefinitions()
		{
			IDictionary attributeMap = SupportedAttributeMap();
			// Fields are taken by name from the supported attribute map, X first and then Y; the
			// column setup later looks them up by these names.
			IField attribute = (IField)attributeMap["X"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, attribute));
			attribute = (IField)attributeMap["Y"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, attribute));
		}

		private void InitializeColumnDefinitions()
		{
			m_ColumnDefinitions.Clear();
			// Columns find their field definitions by name, so InitializeFieldDefinitions has to
			// have added X and Y first.
			m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("X"), 20));
			m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Y"), 20));
		}
	}




	/// <summary>
	/// Shows subareas one per row, and keeps a link to the form model that supplies the points form
	/// model for the vertex editor.
	/// </summary>
	public class MeshSubareasManningsTableEditorModel : DisconnectedObjectEditorModelBase , IFlexGridTableEditorModel
	{
		/// <summary>
		/// Used only by EditPolygonVertices to create a new points form model each time the command
		/// runs.
		/// </summary>
		MeshSubareasManningsEditorFormModel m_formModel = null;
		public MeshSubareasManningsTableEditorModel( MeshSubareasManningsEditorFormModel formModel, IObjectListManager amanager, NumericPresentationManager anpm ):base("MeshSubareasManningsTableEditorModel", amanager, anpm)
		{
			m_formModel = formModel;
		}

		#region IFlexGridTableEditorModel Members

		public void ResetColumns(bool supportsSingleHeaderColumn)
		{
			this.FieldDefinitions.Clear();
			ColumnDefinitions.Clear();
			InitializeFieldDefinitions();
			if (supportsSingleHeaderColumn)
			{
				// With the built columns Label, MaterialCategory, ManningsN, GeometryCount,
				// RemoveAt(0) drops Label and shifts the rest left, so RemoveAt(1) then drops
				// ManningsN. That leaves MaterialCategory and GeometryCount.
				ColumnDefinitions.RemoveAt(0);
				ColumnDefinitions.RemoveAt(1);
			}

		}

		public void Refresh()
		{
			// Raises an ItemsReset change with an empty position list to signal listeners that the
			// whole set of items changed.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));

		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public string GetRowLabelAt(int aindex)
		{
			return (aindex + 1).ToString();
		}

		private ArrayList m_ColumnDefinitions = new ArrayList();
		public System.Collections.IList ColumnDefinitions
		{
			get 
			{
				if(m_ColumnDefinitions.Count == 0)
				{
					InitializeColumnDefinitions();
				}
				return m_ColumnDefinitions; 
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}


		#endregion

		#region ITableEditorModel Members



        public bool SupportsColumnReordering
        {
            get { return false; }
        }

		public bool SupportsSorting
		{
			get { return false; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return true; }
		}




		#endregion

		#region IAllowEditModel Members

		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get 
			{
				return true;
			}
		}


		#endregion

		public int RowHeaderColumnWidthInCharacters  
		{ get{ return 5;}}

		protected override void InitializeFieldDefinitions()
		{
			
			IDictionary attributeMap = SupportedAttributeMap();
			IField attribute = (IField)attributeMap["Label"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, attribute));
			attribute = (IField)attributeMap["ManningsN"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, attribute));
            attribute = (IField)attributeMap["MaterialCategory"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, attribute));
			attribute = (IField)attributeMap["GeometryCount"];
			// GeometryCount is made editable and given an extra command, labelled from the text
			// manager's "EditVertices" entry, which runs EditPolygonVertices.
			FieldDefinition fd = FieldDefinition.NewFieldDefinition(this, attribute);
			fd.ReadOnly = false;
			fd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditVertices"], new SimpleCommand(EditPolygonVertices)));
			FieldDefinitions.Add(fd);
		}
		private void EditPolygonVertices()
		{
			MeshSubareaManningsPointsFormModel formModel = m_formModel.NewSubareaPointsFormModel();

			Syrofen.StormSewerProduct.Forms.Components.Mesh.MeshSubareaManningsPointsEditorForm vertexEditor =  new Syrofen.StormSewerProduct.Forms.Components.Mesh.MeshSubareaManningsPointsEditorForm(formModel);

			// The current edit is committed before the modal dialog opens.
			Commit();

			// Any result other than OK cancels the current edit and at once begins a new one, so
			// the model is left in edit mode again.
			if( Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(vertexEditor, null, false) != System.Windows.Forms.DialogResult.OK)
			{
				this.CancelEdit();
				this.BeginEdit();
			}
			// The dialog form is disposed after it returns, whatever the result.
			vertexEditor.Dispose();
		}
		

		private void InitializeColumnDefinitions()
		{
			m_ColumnDefinitions.Clear();
			
			// Column order differs from field order: MaterialCategory is shown before ManningsN.
			// The widths are 25, 20, 13 and 28.
			m_ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed("Label") , 25));

            m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MaterialCategory"), 20));
            
            m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ManningsN"), 13));

			m_ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed("GeometryCount"), 28) );
		}

	}
}
