using System;
using System.Collections;
using System.Drawing;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Application
{
	#region Prototype User Control Model

	/// <summary>
	/// The prototype user control model base provides the common defintion
	/// of a prototype usercontrol.
	///
	/// This class can be extended and the new prototype editor models can
	/// be specified by overriding the NewPrototypeEditorModelForElementType
	/// </summary>
	public abstract class PrototypeUserControlModelBase : SyrofenDockingUserControlModel, IMessageHandler
	{
		#region Initialization

		public PrototypeUserControlModelBase(IDomainApplicationModel applicationModel)
			: this(applicationModel, new HmIDCollection()) { }

		/// <summary>
		/// A null order is replaced by an empty collection, so ElementIds is never null.
		/// </summary>
		public PrototypeUserControlModelBase(IDomainApplicationModel applicationModel, HmIDCollection aelementOrder)
			: base("PrototypesUserControlModel", applicationModel)
		{ if (aelementOrder == null) m_elementIds = new HmIDCollection(); else m_elementIds = aelementOrder; }

		#endregion

		#region Private Members

		/// <summary>
		/// This will be used to hold the order of the element to display in the prototype control
		/// </summary>
		private HmIDCollection m_elementIds = null;

		private ArrayList m_listSortedCategories;

		private Hashtable m_listCategoryList;

		private PrototypeTreeEditorModel m_prototypeTreeEditorModel = null;

		private IHmIDToObjectDictionary m_prototypeEditorModelMap;

		#endregion

		#region Base Class Services

		public virtual void Reset()
		{
			PrototypeEditorModelMap.Clear();
		}

		/// <summary>
		/// Cached editors were built with the element manager of the project current at the time.
		/// Clearing on every project event stops an editor from outliving its project.
		/// </summary>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			if (PrototypeEditorModelMap != null)
				PrototypeEditorModelMap.Clear();
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			if (PrototypeEditorModelMap != null)
				PrototypeEditorModelMap.Clear();
		}

		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			if (PrototypeEditorModelMap != null)
				PrototypeEditorModelMap.Clear();
		}

		#endregion

		#region virtual methods

		//Override this method to create your own prototype editor models for the prototype user control
		protected abstract IPropertyGridEditorModel NewPrototypeEditorModelForElementType
			(int elementTypeID, int prototypeElementID, IModelingElementManager prototypeManager);

		#endregion

		#region IPropertyGridSupport Members

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// Using the editor models to manage the gui interface and the domain layer
			// objects.
			PrototypeTreeNodeModel prototypeNodeModel =
				(PrototypeTreeNodeModel)PrototypeTreeEditorModel.SelectedNodeModel;

			// A node whose Id is -1 has no prototype element to edit, so the grid gets no editor.
			if (prototypeNodeModel == null || prototypeNodeModel.Id == -1)
				return null;

			int domainElementTypeID = prototypeNodeModel.DomainElementTypeId;
			int prototypeElementId = prototypeNodeModel.Id;

			IModelingElementManager eManager = DomainDataSet.PrototypeDomainElementManager(domainElementTypeID);

			IPrototypePropertyGridEditorModel editor = null;

			// Editors are cached per element type, not per prototype. One editor serves every
			// prototype of a type and is pointed at the selected one through UpdatePrototypeID.
			if (PrototypeEditorModelMap.Contains(domainElementTypeID))
			{
				editor =
					(IPrototypePropertyGridEditorModel)PrototypeEditorModelMap[domainElementTypeID];
				editor.UpdatePrototypeID(prototypeElementId);
				return editor;
			}

			//Create a new editor for this element Type.
			IPropertyGridEditorModel temp =
			NewPrototypeEditorModelForElementType(domainElementTypeID, prototypeElementId, eManager);

			if (temp == null)
				return null;

			// The new editor is cached before returning, so the next prototype of this type reuses
			// it instead of building another.
			PrototypeEditorModelMap[domainElementTypeID] = temp;

			if (PrototypeEditorModelMap.Contains(domainElementTypeID))
			{
				editor = (IPrototypePropertyGridEditorModel)PrototypeEditorModelMap[domainElementTypeID];
				editor.UpdatePrototypeID(prototypeElementId);
				return editor;
			}

			return null;
		}

		#endregion

		#region Public Interface Services

		public override void Dispose()
		{
			if (m_prototypeTreeEditorModel != null)
			{
				m_prototypeTreeEditorModel.Dispose();
				// Nulling the field makes a later access through the property build a new model
				// rather than return the disposed one.
				m_prototypeTreeEditorModel = null;
			}

			base.Dispose();
		}

		/// <summary>
		/// Placeholder for showing a warning, since no UI currently
		/// exist.
		/// </summary>
		/// <param name="astringMessage"></param>
		public void ShowWarning(string astringMessage)
		{
		}

		#endregion

		#region Event Handlers

		public void AddPrototypeElement()
		{
			PrototypeTreeEditorModel.AddPrototypeElement();
		}

		public void DeletePrototypeElement()
		{
			PrototypeTreeEditorModel.RemovePrototypeElement();
		}

		public IProject CurrentProject
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject;
			}
		}

		/// <summary>
		/// Provides a report and/or summary tables of the selected prototype tree node model
		/// </summary>
		public void ReportPrototypeElement(MeasureStringDelegate measureStringDelegate)
		{
			// This requires a selected PrototypeTreeNodeModel; the casts throw otherwise.
			PrototypeReportEditorModel reportModel =
				new PrototypeReportEditorModel(
					((PrototypeTreeNodeModel)PrototypeTreeEditorModel.SelectedNodeModel).Label,
					GetActiveSelectionEditorModel());

			IList fieldDefinitions = reportModel.ReportFieldDefinitions();

			SortCategories(fieldDefinitions);

			string reportTitle = TextManager.Current["PrototypeReport", new string[]{ TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(((PrototypeTreeNodeModel)PrototypeTreeEditorModel.SelectedNodeModel).DomainElementTypeId)], ((PrototypeTreeNodeModel)PrototypeTreeEditorModel.SelectedNodeModel).Label}];

			IReportGenerator generator =
				new XtraReportGenerator(
					"PrototypeReport",
					reportTitle,
					0,
					(int)((PrototypeTreeNodeModel)PrototypeTreeEditorModel.SelectedNodeModel).Identifier);

			// Create a custom field section for each category
			// since the reporting library doesn't supply this features.
			for (int i = 0; i < SortedCategories.Count; i++)
			{
				IList elementList = (IList)CategoryList[SortedCategories[i]];
				// Section names are unique per category index: Section0, Section1 and so on.
				XtraReportSection section = new XtraReportSection("Section" + i.ToString(System.Globalization.CultureInfo.InstalledUICulture), string.Empty, generator);
				ReportSectionCollection subSections = new ReportSectionCollection();

				for (int j = 0; j < elementList.Count; j++)
				{
					// Category lists hold indices into fieldDefinitions, not the definitions
					// themselves.
					IFieldDefinition fd = (IFieldDefinition)fieldDefinitions[(int)elementList[j]];

					// A collection field gets its own table section. That section is added after
					// its category's section, so plain fields print before collections.
					if (fd.FieldDataType == FieldDataType.CollectionField)
					{
						// Report collection fields as a sub report.
						ITableReportSection subSection = new XtraReportCollectionSection(fd.Name, fd.Label, generator, (ICollectionFieldDefinition)fd);
						subSection.AddPageBreak = false;
						subSection.DisplayGroupHeader = true;
						subSection.UseBorders = true;
						subSection.UseColumnWidthInCharacters = true;
						subSection.UseGroupHeader = true;
						subSection.WrapTable = true;

						subSections.Add(subSection);
						continue;
					}

					// The label comes from the first plain field in the category. If a category
					// holds only collection fields, its label stays empty.
					if (section.Label == string.Empty)
						section.Label = fd.Category;

					section.FieldDefinitions.Add(fd);
				}

				generator.ReportSections.Add(section);
				if (subSections.Count > 0) generator.ReportSections.AddRange(subSections);
			}

			ReportGeneratorCollection collection = new ReportGeneratorCollection();
			collection.Add(generator);

			// The report model is disposed on exit. The finally block closes open forms, including
			// the progress form, even when RunReport throws.
			using(XtraGenericReportModel reportingModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, collection))
			{

				reportingModel.MeasureStringDelegate = measureStringDelegate;
			
				EyeCandyProgressForm form = new EyeCandyProgressForm(reportingModel, ApplicationModel.UserInterface.OwnerWindow);

				try
				{
					// The report is opened only when the run reports success.
					if (reportingModel.RunReport())
					{
						reportingModel.OpenReport();
					}
				}
				finally
				{
					FormManager.Current.CloseAll();
				}
			}

		}

		public void MakeSelectedPrototypeCurrent()
		{
			PrototypeTreeEditorModel.MakeCurrent(true);
			// After making the selection current, the tree model is marked dirty.
			PrototypeTreeEditorModel.MakeDirty();
		}

		#endregion

		#region Image List

		/// <summary>
		/// Images 0 to 2 are fixed: prototype, current prototype and unavailable. Element type
		/// images start at index 3, so two element types map to indices 3 and 4.
		/// </summary>
		public ImageList GetImageList(System.ComponentModel.IContainer components)
		{
			// A container is supplied when none is given, so the ImageList always has an owner.
			if (components == null)
				components = new System.ComponentModel.Container();

			ImageList imageList = new ImageList(components);

			DomainElementTypeCollection elementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
			
			imageList.Images.Add(GraphicResourceManager.Current["prototype"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["prototypecurrent"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["unavailable"] as Icon);

			for (int i = 0; i < elementTypes.Count; i++)
			{
				imageList.Images.Add(GraphicResourceManager.Current["prototypes"] as Icon);
				int imageIndex = imageList.Images.Count - 1;

				// The tree looks up each element type's icon index in this map.
				PrototypeTreeEditorModel.DomainElementTypeIdToImageIndexDictionary.Add(elementTypes[i].Id, imageIndex);
			}

			return imageList;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// This provides the prototypetreeeditormodel.
		/// </summary>
		public PrototypeTreeEditorModel PrototypeTreeEditorModel
		{
			get
			{
				// Created on first use with the element display order. The availability context is
				// set only once, at creation.
				if (m_prototypeTreeEditorModel == null)
				{
					m_prototypeTreeEditorModel =
						new PrototypeTreeEditorModel(this, DomainApplicationModel, ElementIds);

					m_prototypeTreeEditorModel.DomainElementAvailabilityContext =
						new DomainElementAvailabilityContext((IDomainProjectManager)DomainApplicationModel.ProjectManager);
				}

				return m_prototypeTreeEditorModel;
			}
		}

		public DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel
		{
			get
			{
				return DomainApplicationModel.DomainElementAvailabilityEventChannel;
			}
		}

		#endregion

		#region Protected Properties

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			}
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
			}
		}

		/// <summary>
		/// Undo Manager object that handle project undo/redo behavior.
		/// </summary>
		protected UndoManager UndoManager
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject.UndoManager;
			}
		}

		protected DomainElementEventChannel DomainElementEventChannel
		{
			get
			{
				return DomainApplicationModel.DomainElementEventChannel;
			}
		}

		protected IHmIDToObjectDictionary PrototypeEditorModelMap
		{
			get
			{
				// Created on first access, so callers of the property always get a map.
				if (m_prototypeEditorModelMap == null)
					m_prototypeEditorModelMap = new HmIDToObjectHashtable(20);

				return m_prototypeEditorModelMap;
			}
		}

		/// <summary>
		/// Returned the list of element ids, which will be displayed in the prototype control,
		/// are return as an HmIDCollection
		/// </summary>
		private HmIDCollection ElementIds
		{
			get
			{
				return m_elementIds;
			}
		}

		/// <summary>
		/// Groups field indices by category and orders the categories for the report. Categories
		/// "Physical", "Results" and "General" come out as General, Physical, Results. Results is
		/// always last and the rest are sorted.
		/// </summary>
		protected void SortCategories(IList fieldDefinitions)
		{
			CategoryList = null;
			SortedCategories = null;

			IList resultsFields = null;
			CategoryList = new Hashtable(fieldDefinitions.Count);

			for (int i = 0; i < fieldDefinitions.Count; i++)
			{
				AddCategory(fieldDefinitions,
					((IFieldDefinition)fieldDefinitions[i]).Category, i);
			}

			// Results is taken out before the sort and added back after it, so it is not sorted
			// among the others.
			if(CategoryList.ContainsKey(TextManager.Current["Results"]))
			{
				resultsFields = (IList)CategoryList[TextManager.Current["Results"]];
				CategoryList.Remove(TextManager.Current["Results"]);
			}

			//Sort the categories
			SortedCategories = new ArrayList(CategoryList.Keys);
			SortedCategories.Sort();

			if(resultsFields != null)
			{
				CategoryList.Add(TextManager.Current["Results"], resultsFields);
				SortedCategories.Add(TextManager.Current["Results"]);
			}
		}

		private void AddCategory(IList fieldDefinitions, string astringCategory, int aintIndex)
		{
			// Fields with no category are grouped under General, so none are dropped from the
			// report.
			if (astringCategory == null)
			{
				astringCategory = TextManager.Current["hfwfda.General"];
				TraceLibrary.WriteLine(
					HmTraceLevel.Information,
					this,
					"AddCategory",
					"Category is null.  Resetting to ' <General>'");
			}

			IList fieldDefinitionsForCategory;

			if (!CategoryList.ContainsKey(astringCategory))
			{
				// The capacity is the total field count, the most any one category can hold.
				IList categorysFieldDefinitions =
					new ArrayList(fieldDefinitions.Count);

				CategoryList[astringCategory] = categorysFieldDefinitions;
			}

			fieldDefinitionsForCategory = (IList)CategoryList[astringCategory];
			fieldDefinitionsForCategory.Add(aintIndex);
		}

		#endregion

		#region Private Properties

		private ArrayList SortedCategories
		{
			get { return m_listSortedCategories; }
			set { m_listSortedCategories = value; }
		}

		private Hashtable CategoryList
		{
			get { return m_listCategoryList; }
			set { m_listCategoryList = value; }
		}

		#endregion
	}
	#endregion	
}
