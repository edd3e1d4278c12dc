/*
 * Backs an editor for choosing an elevation data source. It binds a set of field definitions to
 * properties of the LayerSelectionData element and fills their pick lists from the spatial client,
 * the project's selection sets and a caller-supplied list of elevation fields. It also exposes
 * flags that depend on the chosen DEM type. Commands attached to fields open nothing themselves;
 * they raise BrowseForDEMFile or BrowseForSpatialReference for the owning view to handle. Setting
 * ClipDataBasedOnModel raises ValueChanged so the view can re-read IsDatasetClippingEnabled.
 * SetElevationFieldList has to be called before the elevation field list builds its choices.
 */
#region

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support;

#endregion

namespace Syrofen.TerrainExtractor.Adapting
{
	public partial class LayerSelectionEditorModel : SingleElementEditorModelBase
	{
		#region Private Member Variables

		/// <summary>
		/// Source of DomainDataSet, which HandleSelectionSetList reads to list the project's
		/// selection sets.
		/// </summary>
		private Syrofen.Framework.Application.IDomainProject m_Project;

		/// <summary>
		/// Supplies the data source types for the DataSourceType choice list and the spatial
		/// reference capability flags exposed below.
		/// </summary>
		private Syrofen.TerrainExtractor.Support.ITRexSpatialClient m_TRexClient;

		/// <summary>
		/// Holds the list passed to SetElevationFieldList; HandleElevationList reads its Count and
		/// items, so it must be set before the elevation choices are built.
		/// </summary>
		private IList m_ElevationFieldList;

		#endregion

		#region (Public) Event Handlers

		/// <summary>
		/// Raised with a null sender and empty args by the browse command on the ProjectWise
		/// filename field; the listener does the actual file choice.
		/// </summary>
		public event EventHandler BrowseForDEMFile;

		/// <summary>
		/// Raised by both spatial reference commands; the args carry a SpatialReferenceFor value
		/// (DEM or Model) that tells the handler which reference is being chosen.
		/// </summary>
		public event BrowseForSpatialReferenceEventHandler BrowseForSpatialReference;

		/// <summary>
		/// Raised when the ClipDataBasedOnModel field is set, passing on that field's sender and
		/// args unchanged.
		/// </summary>
		public event EventHandler ValueChanged;

		#endregion

		#region (Public) Arbitrary Methods

		/// <summary>
		/// Stores the reference as given, not a copy, so later changes to the caller's list show up
		/// the next time choices are built.
		/// </summary>
		public void SetElevationFieldList(IList elevationFieldList)
		{
			m_ElevationFieldList = elevationFieldList;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Passes straight through to the element; no change event is raised here.
		/// </summary>
		public SelectionGroup SelectedFeatureGroup
		{
			get
			{
				return this.LayerSelectionData.SelectedFeatureGroup;
			}
			set
			{
				this.LayerSelectionData.SelectedFeatureGroup = value;
			}
		}

		/// <summary>
		/// Casts the edited element; every flag below reads DataSourceType.DEMType through this, so
		/// an element of another type throws InvalidCastException.
		/// </summary>
		public LayerSelectionData LayerSelectionData
		{
			get
			{
				return (LayerSelectionData)this.Element;
			}
		}

		public Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return m_Project.DomainDataSet;
			}
		}


		public Syrofen.Framework.Application.IDomainProject Project
		{
			get
			{
				return m_Project;
			}
		}


		/// <summary>
		/// Boolean.
		/// </summary>
		public bool IsElevationFieldActive
		{
			get
			{
				// True for exactly the five DemTypes values listed and false for any other, e.g.
				// ContourFC gives true while SpotElevation gives false.
				if (this.LayerSelectionData.DataSourceType.DEMType == DemTypes.ContourSHP ||
						this.LayerSelectionData.DataSourceType.DEMType == DemTypes.ContourFC ||
						this.LayerSelectionData.DataSourceType.DEMType == DemTypes.ShapeFile ||
						this.LayerSelectionData.DataSourceType.DEMType == DemTypes.DXFPoint ||
						this.LayerSelectionData.DataSourceType.DEMType == DemTypes.DXFContour)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsClippingApplicable
		{
			get
			{
				// A subset of the elevation-field types: only DXFPoint and ShapeFile can be
				// clipped, while ContourSHP, ContourFC and DXFContour cannot.
				if(this.LayerSelectionData.DataSourceType.DEMType == DemTypes.DXFPoint ||
					this.LayerSelectionData.DataSourceType.DEMType == DemTypes.ShapeFile)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsDatasetClippingEnabled
		{
			get
			{
				// Both conditions must hold: a ShapeFile source with ClipDataBasedOnModel true
				// gives true, but a ContourSHP source gives false even with the flag set, so the
				// stored flag does not count for types that cannot be clipped.
				if (this.IsClippingApplicable && this.LayerSelectionData.ClipDataBasedOnModel)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Virtual so a subclass can change the rule; here it is false only for SpotElevation and
		/// SurfaceObject.
		/// </summary>
		public virtual bool IsElevationFilenameActive
		{
			get
			{
				// TRex 10.1 removed the option to use elevations from model closest to point so
				// SPOT files are not enabled.
				if (this.LayerSelectionData.DataSourceType.DEMType != DemTypes.SpotElevation &&
					this.LayerSelectionData.DataSourceType.DEMType != DemTypes.SurfaceObject)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		///  Flag to determine if Select Layer combobox is visible
		/// </summary>
		public virtual bool IsLayerChoiceVisible
		{
			get
			{
				// Always false here; a subclass has to override this to show the layer choice.
				return false;
			}
		}

		/// <summary>
		/// Boolean
		/// </summary>
		public bool IsUnknownSpatialReferenceOK
		{
			get
			{
				// Every DEM type but the one compared here accepts an unknown spatial reference.
				if (this.LayerSelectionData.DataSourceType.DEMType != DemTypes.BentleyDEM)
				{
					return true;
				}

				return false;
			}
		}


		/// <summary>
		/// Boolean
		/// </summary>
		public bool AreDemUnitsActive
		{
			get
			{
				// Three types are excluded: the two that also disable the filename, plus the one
				// that rejects an unknown spatial reference.
				if (this.LayerSelectionData.DataSourceType.DEMType != DemTypes.SpotElevation &&
					this.LayerSelectionData.DataSourceType.DEMType != DemTypes.BentleyDEM &&
					this.LayerSelectionData.DataSourceType.DEMType != DemTypes.SurfaceObject)
				{
					return true;
				}

				return false;
			}
		}


		/// <summary>
		/// Boolean
		/// </summary>
		public bool DoesDEMSupportSpatialReference
		{
			get
			{
				// Read from the client on each call rather than derived from this element's
				// DEMType.
				return m_TRexClient.DEMSupportsSpatialReference;
			}
		}
	
		
		public bool DEMSupportsBrowsableSpatialReference
		{
			get
			{
				// Browsing needs both client flags; a DEM that supports spatial references but not
				// browsing yields false.
				if (this.DoesDEMSupportSpatialReference && m_TRexClient.DEMSupportsBrowsableSpatialReference)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Platform specific boolean.
		/// CE should return false.
		/// </summary>
		public virtual bool DoesPlatformAllowModelSpatialReferenceSelection
		{
			get
			{
				// Default for platforms that allow it; a subclass overrides this to return false.
				return true;
			}
		}

		/// <summary>
		/// Boolean
		/// </summary>
		public bool DoesDEMSupportModelSpatialReference
		{
			get
			{
				return m_TRexClient.DEMSupportsModelSpatialReference;
			}
		}


		#endregion
	
		#region Overriden methods

		/// <summary>
		/// Builds each field the same way: a DisconnectedAttributeDefinition gives its name, type,
		/// unit, validator and default, an ObjectAttributeModel binds it to the named property of
		/// the element, and the resulting FieldDefinition is added to FieldDefinitions. Choice
		/// fields take their lists from callbacks that run when choices are needed, and three text
		/// fields get an extra edit command that raises an event instead of editing directly.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			//
			// DataSourceType
			//

			Syrofen.Framework.Manager.IAttributeDefinition fd = new DisconnectedAttributeDefinition("DataSourceType", typeof(DataSourceInfo), null,
				Syrofen.Support.Units.Unit.None, null, "ht.DataSourceType", null, null, 0);
			// Binds to the element's DataSourceType property, which therefore receives a
			// DataSourceInfo object chosen from the list rather than a label.
			IField FitField = new ObjectAttributeModel(fd, this.Element, "DataSourceType");
			// Display member Key shows each entry's label, and Value member is what gets written
			// into the bound property; the other two choice fields are set up the same way.
			FieldDefinition fitTypeListFieldDefinition = new ChoiceFieldDefinition(this, FitField, FitField.Name);
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoicesDelegate = new Syrofen.Framework.Adapting.ChoicesDelegate(this.HandleFileTypeList);
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).PickOnly = true;

			this.FieldDefinitions.Add(fitTypeListFieldDefinition);


			//
			// ElevationFilename
			//

			fd = new DisconnectedAttributeDefinition("Filename", typeof(string), null,
				Syrofen.Support.Units.Unit.None, null, "ht.ElevationFilename", null, null, "");
			// The plain filename field gets no browse command; only the ProjectWise field below
			// has one.
			FitField = new ObjectAttributeModel(fd, this.Element, "ElevationFilename");
			FieldDefinition fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			this.FieldDefinitions.Add(fd1);

			
			//
			// ElevationProjectWise
			//
			fd = new DisconnectedAttributeDefinition("FilenameProjectWise", typeof(string), null,
				Syrofen.Support.Units.Unit.None, null, "ht.ElevationFilenameProjectWise", null, null, "");
			FitField = new ObjectAttributeModel(fd, this.Element, "ElevationFilenameProjectWise");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			// The button raises BrowseForDEMFile; the path itself is set by whoever handles that
			// event.
			fd1.ExtraEditCommands.Add(new CommandItem("SelectFilenameProjectWise",
				new SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(this.DemFileBrowseButtonOnClick))));
			this.FieldDefinitions.Add(fd1);


			//
			// Spatial Reference
			//
			fd = new DisconnectedAttributeDefinition("SpatialReference", typeof(string), null,
				Syrofen.Support.Units.Unit.None, null, "ht.SpatialReference", null, null, "");
			FitField = new ObjectAttributeModel(fd, this.Element, "SpatialReference");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			// Raises BrowseForSpatialReference for the DEM's reference.
			fd1.ExtraEditCommands.Add(new CommandItem("SelectSpatialReference",
				new SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(this.SelectSpatialReference))));
			this.FieldDefinitions.Add(fd1);

			//
			// Model Spatial Reference
			//
			fd = new DisconnectedAttributeDefinition("ModelSpatialReference", typeof(string), null,
				Syrofen.Support.Units.Unit.None, null, "ht.ModelSpatialReference", null, null, "");
			FitField = new ObjectAttributeModel(fd, this.Element, "ModelSpatialReference");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			// Raises the same event as the DEM reference, told apart by SpatialReferenceFor.Model.
			fd1.ExtraEditCommands.Add(new CommandItem("ModelSelectSpatialReference",
				new SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(this.SelectModelSpatialReference))));			
			this.FieldDefinitions.Add(fd1);


			//
			// Add Process Inactive Elements
			//
			fd = new DisconnectedAttributeDefinition("ProcessInactiveElements", typeof(bool), null,
				Syrofen.Support.Units.Unit.None, null, "ht.ProcessInactiveElements", null, null, false);
			FitField = new ObjectAttributeModel(fd, this.Element, "ProcessInactiveElements");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			this.FieldDefinitions.Add(fd1);


			//
			// ElevationField
			//
			fd = new DisconnectedAttributeDefinition("ElevationFieldName", typeof(string), null,
				Syrofen.Support.Units.Unit.None, null, "ht.ElevationFieldName", null, null, "");
			FitField = new ObjectAttributeModel(fd, this.Element, "ElevationFieldName");
			fitTypeListFieldDefinition = new ChoiceFieldDefinition(this, FitField, FitField.Name);
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoicesDelegate = new Syrofen.Framework.Adapting.ChoicesDelegate(this.HandleElevationList);
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).PickOnly = true;

			this.FieldDefinitions.Add(fitTypeListFieldDefinition);


			//
			// Add XYUnit to the FieldDefinitions collection
			//
			fd = new DisconnectedAttributeDefinition("XYUnit", typeof(int), null,
			                                         Syrofen.Support.Units.Unit.Feet, 
			                                         new Syrofen.Framework.Support.UnitChoiceValidater(Dimension.Length), 
			                                         "ht.XYUnit", null, null, Syrofen.Support.Units.Unit.Feet);
			FitField = new ObjectAttributeModel(fd, this.Element, "XYUnit");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			this.FieldDefinitions.Add(fd1);


			//
			// Add ZUnit to the FieldDefinitions collection
			//
			fd = new DisconnectedAttributeDefinition("ZUnit", typeof(int), null,
				                                     Syrofen.Support.Units.Unit.Feet, 
				                                     new Syrofen.Framework.Support.UnitChoiceValidater(Dimension.Length), 
				                                     "ht.ZUnit", null, null, Syrofen.Support.Units.Unit.Feet);
			FitField = new ObjectAttributeModel(fd, this.Element, "ZUnit");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			this.FieldDefinitions.Add(fd1);


			// Add ClipDataBasedOnModel
			//
			fd = new DisconnectedAttributeDefinition("ClipDataBasedOnModel", typeof(bool), null,
				Syrofen.Support.Units.Unit.None, null, "ht.ClipDataBasedOnModel", null, null, false);
			FitField = new ObjectAttributeModel(fd, this.Element, "ClipDataBasedOnModel");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			// Hooked so that toggling clipping raises ValueChanged and the view can refresh fields
			// that depend on IsDatasetClippingEnabled.
			fd1.ValueSet += new EventHandler(this.Handle_ClipDatasetChanged);
			this.FieldDefinitions.Add(fd1);

			// Add Clip Boundary Buffer
			//
			fd = new DisconnectedAttributeDefinition("BufferPercent", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent),
				Unit.PercentPercent, null, "ht.BufferPercent", null, null, 50.0);
			FitField = new ObjectAttributeModel(fd, this.Element, "BufferPercent");
			fd1 = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, FitField);
			this.FieldDefinitions.Add(fd1);



			// The int written here is a selection set ID taken from HandleSelectionSetList, with 0
			// as the default.
			fd = new DisconnectedAttributeDefinition("SelectionSet", typeof(int), null,
				Syrofen.Support.Units.Unit.None, null, "ht.SelectionSet", null, null, 0);
			FitField = new ObjectAttributeModel(fd, this.Element, "SelectionSet");
			fitTypeListFieldDefinition = new ChoiceFieldDefinition(this, FitField, FitField.Name);
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoicesDelegate = new Syrofen.Framework.Adapting.ChoicesDelegate(this.HandleSelectionSetList);
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)fitTypeListFieldDefinition).PickOnly = true;

			this.FieldDefinitions.Add(fitTypeListFieldDefinition);

		}

		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "DataSourceType",
									  "Filename",
									  "Layername",
									  "FilenameProjectWise",
									  "SpatialReference", 
									  "ModelSpatialReference", 
									  "ModelProcessInactiveElements",
									  "ElevationField",
									  "XYUnit",
									  "ZUnit",
									  "ClipDataBasedOnModel",
									  "BufferPercent",
									  "SelectionSet"};
			}
		}
			
		/// <summary>
		/// Reads the Label field's values, a map from element ID to label, and turns each pair into
		/// an entry keyed by label with the ID as its value. For example, picking the entry
		/// labelled Area A with ID 3 stores 3 in SelectionSet.
		/// </summary>
		private IList HandleSelectionSetList(IFieldDefinition afd, int id)
		{
			IModelingElementManager selectionSetManager = this.DomainDataSet.SelectionSetManager;
			IField nameField = selectionSetManager.ModelingElementField("Label");
			IHmIDToObjectDictionary hashIDToSetField = (IHmIDToObjectDictionary)nameField.GetValues();

			IHmIDToObjectDictionaryEnumerator hashEnum = hashIDToSetField.GetEnumerator();
			// Capacity is preset to the number of selection sets, since each one adds exactly one
			// entry.
			IList choiceList = new ArrayList(hashIDToSetField.Count);

			while (hashEnum.MoveNext()) 
			{
				choiceList.Add(new DictionaryEntryEx(hashEnum.Value, hashEnum.Key, DictionaryEntryExStringType.Key));
			}

			((ArrayList)choiceList).Sort(new StringKeyDictionaryEntryExComparer());

			return choiceList;

		}
		/// <summary>
		/// Event handler for the DelegateCallback Event. Fills the elevaion field
		/// combobox accordingly.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		private IList HandleElevationList(IFieldDefinition afd, int id)
		{
			// Each name becomes both the displayed key and the stored value, so ElevationFieldName
			// receives the name itself; an empty list gives an empty choice list.
			ArrayList elevationFieldList = new ArrayList();
			
			for(int i=0;i<m_ElevationFieldList.Count;i++)
			{
				elevationFieldList.Add(new DictionaryEntryEx(m_ElevationFieldList[i], 
					                                        m_ElevationFieldList[i],
					                                        Syrofen.Support.Support.DictionaryEntryExStringType.Key));
			}
			elevationFieldList.Sort(new StringKeyDictionaryEntryExComparer());

			return elevationFieldList;
		}


		/// <summary>
		/// Event handler for the DelegateCallback Event. Fills the file type
		/// combobox accordingly.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		private IList HandleFileTypeList(IFieldDefinition afd, int id)
		{
			// Entries keep the order the client returns them in, unlike the two sorted lists; each
			// shows the DataSourceInfo label and stores the DataSourceInfo itself.
			ArrayList FileTypeList = new ArrayList();

			ArrayList datasourceList = m_TRexClient.GetSupportedDataSourceList();
			for(int i = 0; i < datasourceList.Count; i++)
			{
				// Every item the client returns must be a DataSourceInfo, or this cast throws.
				DataSourceInfo dsInfo = (DataSourceInfo)datasourceList[i];
				FileTypeList.Add(new DictionaryEntryEx(dsInfo.Label,
					                                   dsInfo,
					                                   DictionaryEntryExStringType.Key));
			}
			return FileTypeList;
		}

		private void SelectSpatialReference()
		{
			BrowseForSpatialReferenceEventArgs args = new BrowseForSpatialReferenceEventArgs(SpatialReferenceFor.DEM);
			// With no subscriber the command does nothing.
			if(BrowseForSpatialReference != null)
			{
				BrowseForSpatialReference(args);
			}
		}

		private void SelectModelSpatialReference()
		{
			BrowseForSpatialReferenceEventArgs args = new BrowseForSpatialReferenceEventArgs(SpatialReferenceFor.Model);
			if(BrowseForSpatialReference != null)
			{
				BrowseForSpatialReference(args);
			}
		}

		/// <summary>
		/// Event handler for the browse button. This simply signals the owner
		/// of the form that it has to get a file name. After that, the form
		/// enables the possible actions for the chosen type.
		/// </summary>
		private void DemFileBrowseButtonOnClick()
		{
			if(BrowseForDEMFile != null)
			{
				// The sender is passed as null, so handlers cannot tell the source from it.
				BrowseForDEMFile(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Event handler when a clipped dataset check box is checked. Signals editor to re-enable
		/// elements in the inspector.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Handle_ClipDatasetChanged(object sender, EventArgs args)
		{
			if(this.ValueChanged != null)
			{
				this.ValueChanged(sender, args);
			}
		}
		#endregion


	}
}
