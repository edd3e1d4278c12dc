/*
 * Two editor models adapt project data for list and property-grid views.
 * GraphicalProjectExplorerPropertyGridEditorModel opens the graphical project explorer list model
 * at a given row and hands the property grid its complete field list. LayerDefinitionEditorModel
 * presents the layer definitions held by a LayerDefinitionModelManager. Each row is looked up by
 * index in the manager's Elements(): its check box mirrors IsVisible, its image index is the
 * Symbol value, and its label can be edited. The model rebuilds its field definitions from the
 * current project's NumericPresentationManager when a project opens, changes or closes, and
 * Dispose detaches those event handlers again.
 */
using System;
using System.ComponentModel;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Adapting
{
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class GraphicalProjectExplorerPropertyGridEditorModel : GraphicalProjectExplorerListViewEditorModel, IPropertyGridEditorModel
	{
		/// <summary>
		/// The manager goes to the base list model, and the row passed in becomes the current
		/// Position.
		/// </summary>
		public GraphicalProjectExplorerPropertyGridEditorModel(IListManager amanagerProject, int aintPosition) : base(amanagerProject) 
		{
			Position = aintPosition;
		}

		public void UpdateElementID(int id)
		{
		}
		/// <summary>
		/// Returns the FieldDefinitions list itself rather than a filtered copy, so the grid shows
		/// every field and any change to that list reaches the model.
		/// </summary>
		public IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
	}
}

namespace Syrofen.Drawing.Control.Adapting
{
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class LayerDefinitionEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
	{
		/// <summary>
		/// ColumnDefinitions returns this instance directly, so callers get this same list; nothing
		/// in this class adds columns to it.
		/// </summary>
		private System.Collections.ArrayList m_columnDefinitions = new System.Collections.ArrayList();
		/// <summary>
		/// Records which project event is being handled, so ProjectChanged can skip work that an
		/// open or close has started.
		/// </summary>
		private ProjectAction projectaction;
		private IProjectEventChannel projecteventchannel = null;

		/// <summary>
		/// The base gets no NumericPresentationManager here; field definitions are built later,
		/// once a project event supplies one.
		/// </summary>
		public LayerDefinitionEditorModel(string name, LayerDefinitionModelManager manager, IProjectEventChannel projecteventchannel) : base(name, manager, null)
		{
			this.projecteventchannel = projecteventchannel;
			// Must follow the assignment above, because RegisterProjectEvents subscribes through
			// ProjectEventChannel, which reads that field.
			RegisterProjectEvents();
			if (Count >= 0) 
				Position = 0;
			else 
				Position = NO_POSITION;
		}

		public override void Dispose() 
		{
			// Detaches the three handlers attached in the constructor; without this the channel
			// keeps a reference to the model and goes on calling it.
			UnRegisterProjectEvents();
		} 

		#region IListViewEditorModel Members

		/// <summary>
		/// Rows that are not LayerDefinition report checked, so visibility defaults to shown.
		/// </summary>
		public bool GetCheckedAt(int aposition) 
		{
			LayerDefinitionData lddata = ((IObjectListManager)ElementManager).Elements()[aposition] as LayerDefinitionData;
			return lddata != null ? lddata.IsVisible : true;
		}

		public int GetIndexOfImageAt(int aposition) 
		{
			LayerDefinitionData lddata = ((IObjectListManager)ElementManager).Elements()[aposition] as LayerDefinitionData;
			// Non-layer rows use image 0; otherwise the DrawingSymbol value is used directly as
			// the image index, so image list positions correspond to that enum's values.
			return lddata != null ? (int)lddata.Symbol : 0;
		}

		public bool SetRowLabelAt(int aposition, string alabel) 
		{
			// Only an empty string is refused; a null label passes this check and is stored as the
			// new label.
			if (alabel != null && alabel.Length < 1)
				return false;

			LayerDefinitionData lddata = ((IObjectListManager)ElementManager).Elements()[aposition] as LayerDefinitionData;
			if (lddata != null) 
			{
				lddata.Label = alabel;
				return true;
			}
			return false;
		}

		public bool SupportsRowLabelEditing 
		{
			get 
			{
				return true;
			}
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked) 
		{
			LayerDefinitionData lddata = ((IObjectListManager)ElementManager).Elements()[aposition] as LayerDefinitionData;
			if (lddata != null) 
			{
				// Checking a row shows the layer and unchecking hides it, by writing IsVisible
				// straight onto the list element.
				lddata.IsVisible = aboolchecked;
				return true;
			}
			return false;
		}

		public bool SupportsCheckBoxes 
		{
			get 
			{
				return true;
			}
		}

		public bool SupportsRowReordering 
		{
			get 
			{
				return true;
			}
		}

		public bool SupportsColumnReordering 
		{
			get 
			{
				return false;
			}
		}

		public string GetRowLabelAt(int aindex) 
		{
			LayerDefinitionData lddata = ((IObjectListManager)ElementManager).Elements()[aindex] as LayerDefinitionData;
			return lddata != null ? lddata.Label : String.Empty;
		}

		public bool SupportsSorting 
		{
			get 
			{
				return false;
			}
		}

		public System.Collections.IList ColumnDefinitions 
		{
			get 
			{
				return m_columnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing 
		{
			get 
			{
				return false;
			}
		}
		
		public bool SupportsColumnLabelEditing 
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

		#endregion

		protected override void InitializeFieldDefinitions() 
		{
			// Clearing first lets the project handlers call this repeatedly without duplicating
			// fields; with no NumericPresentationManager, as after a project closes, the list
			// stays empty.
			FieldDefinitions.Clear();
			if (NumericPresentationManager == null)
				return;

			IField field;
			System.Collections.IDictionary attributeMap = SupportedAttributeMap();

			// Fields are added in this order: label, symbol, visibility, symbol style, world width
			// and height, then pixel width and height.
			field				= (IField)attributeMap["LayerDefinition.Label"];
			FieldDefinition fd	= FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(fd);

			field				= (IField)attributeMap["LayerDefinition.Symbol"];
			ChoiceFieldDefinition symDef = (ChoiceFieldDefinition) FieldDefinition.NewFieldDefinition(this, field);
			// The choice list is built on each request by AvailableSymbols rather than fixed here.
			symDef.ChoicesDelegate		= new ChoicesDelegate(AvailableSymbols);
			symDef.PickOnly				= true;
			FieldDefinitions.Add(symDef);
            
			field				= (IField)attributeMap["LayerDefinition.IsVisible"];
			FieldDefinition visDef	= FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(visDef);

			field				= (IField)attributeMap["LayerDefinition.SymbolStyle"];
			ChoiceFieldDefinition symstyleDef = (ChoiceFieldDefinition) FieldDefinition.NewFieldDefinition(this, field);
			symstyleDef.ChoicesDelegate		= new ChoicesDelegate(AvailableSymbolStyles);
			symstyleDef.PickOnly			= true;
			FieldDefinitions.Add(symstyleDef);

			field				= (IField)attributeMap["LayerDefinition.SymbolWidth"];
			FieldDefinition symwidthDef	= FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(symwidthDef);

			field				= (IField)attributeMap["LayerDefinition.SymbolHeight"];
			FieldDefinition symheightDef = FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(symheightDef);

			field				= (IField)attributeMap["LayerDefinition.SymbolPixelWidth"];
			FieldDefinition symwidthpixelsDef	= FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(symwidthpixelsDef);

			field				= (IField)attributeMap["LayerDefinition.SymbolPixelHeight"];
			FieldDefinition symheightpixelsDef	= FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(symheightpixelsDef);

		}

		private IList AvailableSymbols(IFieldDefinition aifd, int aposition)
		{
			// Starts from every DrawingSymbol name. An editable field drops NONE, UNKNOWN and
			// VARIOUS so they cannot be chosen, while a read-only field keeps the full list and so
			// can show any stored value.
			System.Collections.ArrayList list = new System.Collections.ArrayList(Enum.GetNames(typeof(DrawingSymbol)));
			if (!((FieldDefinition)aifd).ReadOnly)
			{
				list.Remove(DrawingSymbol.NONE.ToString());
				list.Remove(DrawingSymbol.UNKNOWN.ToString());
				list.Remove(DrawingSymbol.VARIOUS.ToString());
			}
			return list;
		}
		
		private IList AvailableSymbolStyles(IFieldDefinition aifd, int aposition)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList(Enum.GetNames(typeof(SymbolStyle)));
			// Same pattern for styles: an editable field loses only UNKNOWN.
			if (!((FieldDefinition)aifd).ReadOnly)
				list.Remove(SymbolStyle.UNKNOWN.ToString());
			return list;
		}

		#region Project Event Methods

		private void RegisterProjectEvents()
		{
            ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
			ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
			ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
		}

		private void UnRegisterProjectEvents()
		{
            ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
			ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
			ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
		}
		
		#region Project Event Property Accessors
		private IProjectEventChannel ProjectEventChannel {get {return projecteventchannel;}}
		private ProjectAction ProjectAction {get {return projectaction;} set {projectaction = value;}}
		#endregion

		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			// Events for a project that is not the manager's current project are ignored.
			if (apea.Project != apea.Project.ProjectManager.CurrentProject)
				return;

			// Opening stays set while the presentation manager and fields are rebuilt, so a
			// ProjectChanged raised meanwhile returns early; the flag is reset to Other
			// afterwards.
			ProjectAction = ProjectAction.Opening;
            SetNumericPresentationManager(apea.Project.NumericPresentationManager);
			InitializeFieldDefinitions();
			ProjectAction = ProjectAction.Other;
		}
		
		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// The event args must be a ChangedProjectEventArgs or this cast throws; a change with
			// no previous project does nothing.
			if (((ChangedProjectEventArgs)apea).OldProject == null)
				return;
	
			// Skips changes raised while the open or close handler is rebuilding.
			if (ProjectAction == ProjectAction.Opening || ProjectAction == ProjectAction.Closing)
				return;

			ProjectAction = ProjectAction.Changing;
			// A null new project, or one that is not yet open, leaves the fields as they were;
			// only the flag is set and reset.
			if (apea.Project != null) 
			{
				if (apea.Project.IsOpen) 
				{
					SetNumericPresentationManager(apea.Project.NumericPresentationManager);
					InitializeFieldDefinitions();
				}
			}
			ProjectAction = ProjectAction.Other;
			return;
		}

		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			// A null project passes this guard and still clears the fields; a non-null project
			// must be the current one.
			if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
				return;

			ProjectAction = ProjectAction.Closing;
            // With the manager set to null, InitializeFieldDefinitions clears the list and returns
            // early, so no fields remain until the next project opens.
            SetNumericPresentationManager(null);
			InitializeFieldDefinitions();
			ProjectAction = ProjectAction.Other;
		}

		#endregion
	}
}
