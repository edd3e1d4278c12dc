using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;

namespace Syrofen.UserDataExtensions.Application
{
	/// <summary>
	/// UDX Project is the main domain class for working with UDX Projects.
	/// UDXExtensionsDatabase.
	/// </summary>
	public class UDXProject : SimpleDomainProjectBase, IMessageQuestionHandler, IStorageElement
	{
		//*****************************************************************************
		// Private members
		//*****************************************************************************

		private IDomainDataSet m_dataset;
		private NumericPresentationManager m_managerFormatters;

		private UDXTreeEditorModel m_modelTreeUDX;

		private GetImageIndexDelegate m_delegateGetImageIndex;
		private IMessageQuestionHandler m_handlerQuestion;

		private UDXImportElementManager m_managerUDXImport;
		private UDXElementManager[] m_managersUDX;
		private UDXElementManager m_managerSharedUDX;

		private static HmIDCollection m_idsDomainElementTypes;
		private bool m_boolInitialize;
		private UDXModeType m_typeMode;

		/// <summary>
		/// Constructor without an existing project file.  Used to initialize an UDX project
		/// that will be created on save.
		/// </summary>
		/// <param name="aprojectmanager">Project Manager for project</param>
		/// <param name="adataset">DomainDataSet</param>
		public UDXProject(ProjectManagerBase aprojectmanager, IDomainDataSet adataset, NumericPresentationManager anpm)
			: base(ProjectMode.Database, aprojectmanager)
		{
			m_dictionaryCategories = new Hashtable(100);
			m_boolValidSchema = true;
			m_managerFormatters = anpm;
			m_dataset = adataset;
			m_boolInitialize = true;
			ProjectFileProperties apfp = new ProjectFileProperties(ProjectMode.Database, Syrofen.Support.Units.UnitSystem.UsCustomary, NewPrototypeTempFileMover());
			apfp.UserNotificationManager = this.UserNotificationManager;

			ProjectFiles[0] = NewLeadProjectFile(apfp);
		}

		protected override IProjectFile NewLeadProjectFile(ProjectFileProperties apfp)
		{
			// The constructor sets m_boolInitialize before calling this. Any other call before
			// then gets null instead of a project file.
			if (m_boolInitialize == true)
			{
				if (m_dataset != null)
				{
					// Having a dataset means the editor runs inside the application, which affects
					// the checks done in Open.
					m_typeMode = UDXModeType.InApp;
				}
				return new UDXDatabaseProjectFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory,
					m_dataset, NumericPresentationManager);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the extension of the settings file.
		/// </summary>
		protected string SettingsFileExtension
		{
			get
			{
				return ".udx";
			}
		}

		protected override IDomainDatabaseProjectFile DatabaseProjectFile
		{
			get	{ return (UDXDatabaseProjectFile)LeadProjectFile; }
		}

		/// <summary>
		/// Gets an array of formatters.
		/// </summary>
		protected IList DefaultFormatters
		{
			get
			{
				IList formatters = new ArrayList(0);
				return formatters;
			}
		}

		/// <summary>
		/// Imports the file.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <returns>
		/// 	<c>true</c> if [import successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool Import(string filePath)
		{
			return Import(filePath, false, false);
		}

		/// <summary>
		/// Imports the specified file path.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="aboolInitialize">if set to <c>true</c> [aboolInitialize].</param>
		/// <returns></returns>
		public bool Import(string filePath, bool aboolInitialize, bool updateExistingFields = false)
		{
			try
			{
				this.UpdateExistingFields = updateExistingFields;

				//preserve the imported or existing udx fields so we can merge next.
				PreImportSharedUDXManager = SharedUDXManager;
				PreImportUDXElementManagers = UDXElementManagers;

				// When initializing, the managers are rebuilt from the tree roots so the import
				// merges into the managers the editor shows. Reading UDXTreeEditorModel builds the
				// tree on first use, and that loads the shared fields as well.
				if (aboolInitialize == true)
				{
					ITreeNodeModel[] modelsDomainElement = UDXTreeEditorModel.GetRootTreeNodeModels();
					IList modelsElementManager = new ArrayList(modelsDomainElement.Length);

					for (int i = 0; i < modelsDomainElement.Length; i++)
					{
						DomainElementTypeTreeNodeModel modelDomainElement = (DomainElementTypeTreeNodeModel)modelsDomainElement[i];
						modelsElementManager.Add(modelDomainElement.UDXElementManager);
					}
					UDXElementManagers = (UDXElementManager[])((ArrayList)modelsElementManager).ToArray(typeof(UDXElementManager));
				}

				// Read throws StorageException for a malformed file. The reader is then not closed
				// here, while the finally block still resets UpdateExistingFields.
				XmlTextReader txtreader = new XmlTextReader(filePath);
				// Disabling the resolver stops the reader from fetching DTDs or external entities,
				// so only the content of filePath is parsed.
				txtreader.XmlResolver = null;
				XmlStorageFileHeaderBase filehbase = new XmlStorageFileHeaderBase(string.Empty);
				IStorageReadStream readstream = new XmlStorageReadStream(filehbase, txtreader);

				this.Read(readstream, filehbase.Version);
				txtreader.Close();

				// A fresh import manager is built for every import, so only elements flagged by
				// this import are counted.
				UDXImportManager = new UDXImportElementManager(0,
					DomainDataSet, NumericPresentationManager);

				// ValidSchema is false when the user declined a schema mismatch in Read. Nothing
				// is collected then, and Import returns false.
				if (ValidSchema)
				{
					for (int i = 0; i < UDXElementManagers.Length; i++)
					{
						UDXElementManager manager = UDXElementManagers[i];
						for (int j = 0; j < manager.Count; j++)
						{
							UDXElement element = manager.ElementAt(j);
							if (element.IsImported == true)
							{
								// The index passed is the element's position within its own
								// manager, not a position across all managers.
								UDXImportManager.Add(element, j);
							}
						}
					}
					for (int k = 0; k < SharedUDXManager.Count; k++)
					{
						UDXElement element = SharedUDXManager.ElementAt(k);
						if (element.IsImported == true)
						{
							UDXImportManager.Add(element, k);
						}
					}
				}

				MakeDirty();
				// This is true only if at least one element, per-type or shared, is flagged as
				// imported. An empty or declined file gives false.
				return (UDXImportManager.Count > 0);
			}
			finally
			{
				// The flag is reset even when Read throws, so a later merge never replaces fields
				// by accident.
				this.UpdateExistingFields = false;
			}
		}

		/// <summary>
		/// Exports the file.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		public void Export(string filePath)
		{
			XmlTextWriter txtwriter = new XmlTextWriter(filePath, null);
			txtwriter.Formatting = Formatting.Indented;
			XmlStorageFileHeaderBase filehbase = new XmlStorageFileHeaderBase(string.Empty);
			IStorageWriteStream writestream = new XmlStorageWriteStream(filehbase, txtwriter);
			this.Write(writestream);
			txtwriter.Close();
		}

		/// <summary>
		/// Unique identifier for this file
		/// </summary>
		public int Id
		{
			get { return 0; }
		}

		/// <summary>
		/// If true the entire application primary file must be read in advance of any requests.
		/// If false any records in the application primary file are may be loaded directly from disk.
		/// </summary>
		public bool LazyRead
		{
			get { return false; }
		}

		/// <summary>
		/// Unique name for this file.
		/// </summary>
		public string Name
		{
			get { return "UDXProject"; }
		}

		/// <summary>
		/// Returns the version of the loaded file.
		/// </summary>
		public int Version
		{
			get { return 2; }
		}

		/// <summary>
		/// Does post read processing of the file.
		/// </summary>
		public void PostRead()
		{
			// no post read processing
		}

		/// <summary>
		/// The file should read itself from the storage stream.
		/// </summary>
		/// <param name="astream"></param>
		/// <param name="aiVersion"></param>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream readstream = (IStorageXmlReadStream)astream;

			readstream.NextContentNode();

			// The first content node must be the UDXProject root that Write emits. Any other root
			// marks the schema invalid and aborts the read.
			if (readstream.Name != "UDXProject")
			{
				ValidSchema = false;
				throw new StorageException(TextManager.Current["ExpectingUDXProject"]);
			}

			// Initialize the element manager indexed by domain element type ID.
			int count = (UDXElementManagers == null ? 0 : UDXElementManagers.Length);
			IDictionary dictManagers = new Hashtable(count);
			for (int i = 0; i < count; i++)
			{
				dictManagers[UDXElementManagers[i].ElementTypeId] = UDXElementManagers[i];
			}

			//check to make sure we can import these UDX Fields into the current model
			string currentSchemaName = DomainDataSet.DomainDataSetType().Name;
			string importedSchemaName = readstream.ReadStringAttribute("ProductSchema");
			// A schema name mismatch asks the user. "Yes" goes on with the import; "No" leaves
			// every manager untouched and returns without throwing.
			if ((importedSchemaName != currentSchemaName) &&
				(DialogResult.No == MessageBox.Show(TextManager.Current["UnmatchedSchemaDuringImport"],
				TextManager.Current["ImportWarningTitle"], MessageBoxButtons.YesNo)))
			{
				ValidSchema = false;
				return;
			}

			//import all the fields from the incoming elements
			count = readstream.ReadIntAttribute("UDXElementManagerCount");
			for (int i = 0; i < count; i++)
			{
				readstream.NextContentNode();

				if (readstream.Name != "UDXElementManagerData")
				{
					ValidSchema = false;
					throw new StorageException("Expecting: UDXElementManagerData");
				}

				int domainElementTypeId = readstream.ReadIntAttribute("UDXElementManagerDomainElementTypeID");

				// Incoming per-type managers share the current SharedUDXManager, like the managers
				// built for the tree.
				UDXElementManager manager = new UDXElementManager(domainElementTypeId, DomainDataSet,
					NumericPresentationManager, SharedUDXManager);
				manager.Read(astream, aiVersion);
				MergeManager(dictManagers, manager);

				readstream.NextContentNode();

				// Each manager block must end right after the manager's own content. Anything else
				// means the manager read a different amount than it wrote.
				if ((readstream.Name != "UDXElementManagerData") || (readstream.NodeType != XmlNodeType.EndElement))
				{
					ValidSchema = false;
					throw new StorageException("Expecting: UDXElementManagerData EndElement");
				}
			}

			//transfer the imported fields into a new manager array reflecting the imported
			//fields
			UDXElementManagers = new UDXElementManager[dictManagers.Count];
			IDictionaryEnumerator enu = dictManagers.GetEnumerator();

			int i2 = 0;
			while (enu.MoveNext() == true)
			{
				UDXElementManagers[i2++] = (UDXElementManager)enu.Value;
			}

			//read the shared fields
			readstream.NextContentNode();
			// The shared block is read after all per-type blocks, matching the order Write uses.
			// The shared manager gets no shared manager of its own.
			int id = readstream.ReadIntAttribute("UDXElementManagerDomainElementTypeID");
			UDXElementManager managerShared = new UDXElementManager(id, DomainDataSet,
				NumericPresentationManager, null);
			managerShared.Read(astream, aiVersion);
			// Shared fields are merged add-only. A name already present is kept as is, whatever
			// UpdateExistingFields says.
			MergeManager(managerShared, SharedUDXManager);

			ValidSchema = true;
		}

		/// <summary>
		/// Merges two managers together, resolving duplicate UDXElemnets with new
		/// UDXElements from the import manager.
		///
		/// If a UDXElement from the import manager doesn't exist in the destination
		/// manager, its added.
		///
		/// If a UDXElement from the import manager DOES exist in the destination manager,
		/// the UDXElement import is ignored, unless existing fields are to be updated,
		/// in which case it replaces the existing one.
		/// </summary>
		/// <param name="managerDictionary">Dictionary containing all managers, indexed by domain enum id</param>
		/// <param name="manager">Import UDXElementManager</param>
		void MergeManager(IDictionary managerDictionary, UDXElementManager manager)
		{
			// An element type ID not yet in the dictionary takes the whole imported manager, so
			// all its elements are added without a name check.
			int id = manager.ElementTypeId;

			if (managerDictionary[id] == null)
			{
				managerDictionary[id] = manager;
				return;
			}

			UDXElementManager managerDictionaryManager = (UDXElementManager)managerDictionary[id];
			IList importManagerElements = manager.Elements();

			for (int i = 0; i < importManagerElements.Count; i++)
			{
				UDXElement element = (UDXElement)importManagerElements[i];

				//if field doesn't exist in destination manager, add it
				if (!managerDictionaryManager.Contains(element.Name))
				{
					managerDictionaryManager.Add(element);
				}
				else if (this.UpdateExistingFields == true)
				{
					// Same element name exist in the manager. This can happen for a
					// shared fields that already exist in a manager//
					int existingElementIndex = managerDictionaryManager.ElementIndexFromName(element.Name);
					// The replacement deletes and then adds, so the updated field moves to the end
					// of the manager's list.
					managerDictionaryManager.Delete(existingElementIndex);
					managerDictionaryManager.Add(element);
				}
			}
		}

		/// <summary>
		/// This copies into amanagerExisting only those elements whose names it lacks. amanagerNew
		/// is left as it was.
		/// </summary>
		void MergeManager(UDXElementManager amanagerNew, UDXElementManager amanagerExisting)
		{
			for (int i = 0; i < amanagerNew.Count; i++)
			{
				UDXElement elementNew = amanagerNew.ElementAt(i);
				if (!amanagerExisting.Contains(elementNew.Name))
				{
					amanagerExisting.Add(elementNew);
				}
			}
		}

		/// <summary>
		/// The file should write itself to the storage stream.
		/// </summary>
		/// <param name="astream"></param>
		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream writestream = (IStorageXmlWriteStream)astream;
			// The layout written here must keep the order Read expects: the root with schema and
			// count attributes, each manager block, then the shared block last.
			writestream.WriteStartElement("UDXProject");

			writestream.WriteAttribute("ProductSchema", DomainDataSet.DomainDataSetType().Name);

			// A null manager array is written with a count of zero and no manager blocks. The
			// shared block is still always written.
			int count = (UDXElementManagers == null ? 0 : UDXElementManagers.Length);
			writestream.WriteAttribute("UDXElementManagerCount", count);

			for (int i = 0; i < count; i++)
			{
				UDXElementManager manager = UDXElementManagers[i];
				writestream.WriteStartElement("UDXElementManagerData");
				writestream.WriteAttribute("UDXElementManagerDomainElementTypeID", manager.ElementTypeId);
				manager.Write(astream);
				writestream.WriteEndElement();
			}

			writestream.WriteStartElement("SharedUDXManagerData");
			writestream.WriteAttribute("UDXElementManagerDomainElementTypeID", SharedUDXManager.ElementTypeId);
			SharedUDXManager.Write(astream);
			writestream.WriteEndElement();

			writestream.WriteEndElement();
		}

		public override void Open(ProjectProperties app)
		{
			if (StringLibrary.IsBlank(app.NominalProjectPath) == true)
			{
				// SAVE AS of a NEW file.
				app.NominalProjectPath = this.FullPath;
			}
			else
			{
				// SAVE AS of an OLD file.
				this.FullPath = app.NominalProjectPath;
			}
			// The nominal file path can differ from the actual because a file
			// in use by AssetWise looks like its already open but its not.
			//
			string nominalFilePath = app.NominalProjectPath;
			// The open-count, already-open, existence and read-only checks run only in stand-alone
			// mode. In the in-app mode they are skipped.
			if (this.m_typeMode == UDXModeType.StandAlone)
			{
				ProjectManagerBase.CheckExceededMaxOpenProjects();
				CheckAlreadyOpen(nominalFilePath);
				CheckExists(app);
				CheckReadOnlyOpen(nominalFilePath, app);
			}

			// Tell the lead project file to go forth and open.
			LeadProjectFile.Open(app);
			ProjectManagerBase.NotifyProjectOpened(this);
		}

		/// <summary>
		/// Shows the warning.
		/// </summary>
		/// <param name="astringMessage">The astring message.</param>
		public void ShowWarning(string astringMessage)
		{
			QuestionHandler.ShowWarning(astringMessage);
		}

		/// <summary>
		/// Shows the question.
		/// </summary>
		/// <param name="astringQuestion">The astring question.</param>
		/// <param name="astringCaption">The astring caption.</param>
		/// <param name="aboolAllowCancel">if set to <c>true</c> [aboolAllowCancel].</param>
		/// <returns></returns>
		public MessageHandlerResult ShowQuestion(string astringQuestion, string astringCaption, bool aboolAllowCancel)
		{
			return QuestionHandler.ShowQuestion(astringQuestion, astringCaption, aboolAllowCancel);
		}

		/// <summary>
		/// Handles getting the categories for UDX Fields.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="aintIndex"></param>
		/// <returns></returns>
		public IList HandleCategoryList(IFieldDefinition afd, int aintIndex)
		{
			// Added for all lists, including shared fields
			IDictionary dictionaryCategories = new Hashtable(100);

			// DomainElementTypeIds is static. Filling it here with every element type keeps that
			// list for all instances, and CreateDomainElementNodes then takes its explicit-ID
			// branch.
			if (DomainElementTypeIds == null)
			{
				// This is the case for all fields or shared fields, not trim, not scenario
				// Get the categories from the field types
				DomainElementTypeCollection detc = DomainDataSet.DomainDataSetType().DomainElementTypes();
				DomainElementTypeIds = new HmIDCollection(detc.Count);
				for (int j = 0; j < detc.Count; j++)
				{
					DomainElementTypeIds.Add(detc[j].Id);
				}
			}

			for (int i = 0; i < DomainElementTypeIds.Count; i++)
			{
				IDomainElementType det = DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeIds[i]);
				// The categories of result record field types are gathered along with the
				// element's own field types.
				ProcessFieldTypes(dictionaryCategories, det.FieldTypes());

				StringCollection supportedResultRecordTypes = det.SupportedResultRecordTypeNames();
				for (int j = 0; j < supportedResultRecordTypes.Count; j++)
				{
					IResultRecordType rrt = DomainDataSet.DomainDataSetType().ResultRecordType(supportedResultRecordTypes[j]);
					ProcessFieldTypes(dictionaryCategories, rrt.FieldTypes());

				}
			}

			// The built-in categories come from the Hashtable values, so duplicates of a displayed
			// text are already removed.
			ArrayList categoryValuesSorted = new ArrayList(dictionaryCategories.Values);
			ArrayList categories = new ArrayList(categoryValuesSorted.Count);

			for (int i = 0; i < categoryValuesSorted.Count; i++)
			{
				categories.Add(new DictionaryEntryEx(categoryValuesSorted[i], categoryValuesSorted[i], DictionaryEntryExStringType.Key));
			}

			//add the user defined categories

			ArrayList userCategoryValues = new ArrayList(UserDefinedCategories.Values);
			for (int i = 0; i < userCategoryValues.Count; i++)
			{
				// A user category is added only if its text doesn't match a built-in category's
				// displayed text.
				if (((Hashtable)dictionaryCategories).ContainsValue(userCategoryValues[i]) == false)
				{
					categories.Add(new DictionaryEntryEx(userCategoryValues[i], userCategoryValues[i], DictionaryEntryExStringType.Key));
				}
			}

			// The list is sorted after the user categories are added, so they are mixed in with
			// the built-in ones in key order.
			categories.Sort(new StringKeyDictionaryEntryExComparer());

			return categories;
		}

		/// <summary>
		/// Allows you to add unique new categories from the UDX field dialog.
		/// </summary>
		/// <param name="astringCategory"></param>
		public void AddCategory(string astringCategory)
		{
			// The category text is both key and value, so adding the same text twice keeps one
			// entry.
			UserDefinedCategories[astringCategory] = astringCategory;
		}

		/// <summary>
		/// This handles the alternative type getter for UDXExtensions.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="aintIndex"></param>
		/// <returns></returns>
		public IList HandleAlternativeTypeList(IFieldDefinition afd, int aintIndex)
		{
			// With no selected node, an empty list is returned.
			IList list = new ArrayList(1);

			if (UDXTreeEditorModel.SelectedNodeModel != null)
			{
				UDXTreeNodeModelBase nodemodel = (UDXTreeNodeModelBase)UDXTreeEditorModel.SelectedNodeModel;
				DomainElementTypeTreeNodeModel parent = null;

				//get the Domain Element Type for the Selected Node
				if (nodemodel.Parent == null)
				{
					parent = (DomainElementTypeTreeNodeModel)nodemodel;
				}
				else
				{
					parent = (DomainElementTypeTreeNodeModel)nodemodel.Parent;
				}

				if (parent != null)
				{
					int domainElementTypeId = parent.DomainElementTypeId;

					HmIDCollection hmCol = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeId).SupportedAlternativeTypeIDs();
					bool containsAll = false;

					list = new ArrayList(hmCol.Count);

					for (int j = 0; j < hmCol.Count; j++)
					{

						IAlternativeType altType = DomainDataSet.DomainDataSetType().AlternativeType(hmCol[j]);

						// Alternative type 100 is always offered. It is appended below if the
						// element type doesn't list it.
						if (altType.Id == 100)
						{
							containsAll = true;
						}

						// IDs of 3 or below are left out of the list. For example, supported IDs
						// {2, 5} give entries for 5 and then 100.
						if (altType.Id > 3)
						{
							// Display text is the invariant-culture ID, a colon, two spaces, then
							// the label, as in "5:  Label". The value is the numeric ID.
							list.Add(new DictionaryEntryEx(altType.Id.ToString(CultureInfo.InvariantCulture) + ":  " + altType.Label, altType.Id, DictionaryEntryExStringType.Key));
						}
					}

					if (containsAll == false)
					{
						IAlternativeType simpleAlternativeType = DomainDataSet.DomainDataSetType().AlternativeType((int)AlternativeType.HMIUserDefinedExtensionsAlternative);

						// The appended entry uses the translated Name, whereas listed types use
						// their Label.
						list.Add(new DictionaryEntryEx(simpleAlternativeType.Id.ToString(CultureInfo.InvariantCulture) + ":  " +
							TextManager.Current[simpleAlternativeType.Name], simpleAlternativeType.Id, DictionaryEntryExStringType.Key));
					}
				}
			}
			return list;
		}

		protected override void PostClose()
		{
			// Clearing the tree lets it be rebuilt from the dataset if the project is used again.
			this.m_modelTreeUDX = null;
			base.PostClose();
		}

		protected override UndoManager NewUndoManager()
		{
			// Undo history holds up to 100 steps.
			return new UndoManager(100);
		}

		protected override void InitializeNumericPresentationManager()
		{
			// A manager passed to the constructor is kept. The standard formatters are registered
			// only when none was given.
			if (m_managerFormatters == null)
			{
				this.m_managerFormatters = new NumericPresentationManager();

				this.NumericPresentationManager.AddFormatter(StandardFormatters.Angle());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Area());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Area_Large());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Area_Medium());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.BackgroundLayer_Unit());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Coefficient());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Concentration());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Coordinate());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.CulvertCoefficient());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Depth());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Depth_Large());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Diameter());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Diameter_Large());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Elevation());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Flow());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Flow_Pressure());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Flow_Tolernce());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Fraction());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.InfiltrationRate());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Intensity());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Length());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Length_Short());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.None());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Number());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Percent());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.PipeSlope());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Pressure());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.RainfallIntensity());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.ReactionRate());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Roughness_Absolute());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Roughness_DarcyWeisbach());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Roughness_HazenWilliams());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Roughness_Kutters());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Roughness_Mannings());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.SideSlope());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Slope());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Temperature());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Time_Extended());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Time_Flow());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Time_Long());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Time_Short());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Time_Synthetic());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Velocity());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Volume());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.WeirCoefficient());
				this.NumericPresentationManager.AddFormatter(StandardFormatters.Width());
			}
		}

		/// <summary>
		/// Gets the domain.
		/// </summary>
		/// <value>The domain.</value>
		public override IDomainDataSet DomainDataSet
		{
			get
			{
				// Without a dataset from the constructor, the lead project file's dataset is
				// fetched once and cached.
				if (this.m_dataset == null)
				{
					this.m_dataset = ((UDXDatabaseProjectFile)this.LeadProjectFile).DomainDataSet;
				}
				return this.m_dataset;
			}
		}

		/// <summary>
		/// Gets project scenario manager.
		/// </summary>
		/// <value>The scenario manager.</value>
		public override IScenarioManager ScenarioManager
		{
			get
			{
				if (this.DomainDataSet == null)
				{
					return null;
				}
				return this.DomainDataSet.ScenarioManager; ;
			}
		}

		/// <summary>
		/// Gets the selection set manager.
		/// </summary>
		/// <value>The selection set manager.</value>
		public override ISelectionSetManager SelectionSetManager
		{
			get
			{
				// UDX projects have no selection sets, so any caller reaching this gets
				// NotSupportedException.
				throw new NotSupportedException("SelectionSetManager not supported in the UDX context.");
			}
		}

		/// <summary>
		/// Gets numeric presentation manager.
		/// </summary>
		/// <value>The numeric presentation manager.</value>
		public override NumericPresentationManager NumericPresentationManager
		{
			get
			{
				if (m_managerFormatters == null)
				{
					InitializeNumericPresentationManager();
				}
				return m_managerFormatters;
			}
		}
		/// <summary>
		/// Gets and returns the Getter for the UDX Project Options object.
		/// </summary>
		public override IProjectOptions Options
		{
			get
			{
				return ((SettingsFile)this.LeadProjectFile).Options;
			}
		}

		/// <summary>
		/// Gets the size of the project as defined by ProjectSize.
		/// </summary>
		public override ProjectSize ProjectSize
		{
			get { return ProjectSize.UserDataExtensions; }
		}

		/// <summary>
		/// Gets the get image index delegate.
		/// </summary>
		/// <value>The get image index delegate.</value>
		public GetImageIndexDelegate GetImageIndexDelegate
		{
			get	{ return m_delegateGetImageIndex; }
			set	{ m_delegateGetImageIndex = value; }
		}

		/// <summary>
		/// Gets the UDX tree editor model.
		/// </summary>
		/// <value>The UDX tree editor model.</value>
		public UDXTreeEditorModel UDXTreeEditorModel
		{
			get
			{
				// The tree is built once and cached. Building it also loads shared fields into
				// SharedUDXManager, so the first access has side effects.
				if (m_modelTreeUDX == null)
				{
					m_modelTreeUDX = new UDXTreeEditorModel(CreateDomainElementNodes(),
						QuestionHandler, DomainDataSet);
				}
				return m_modelTreeUDX;
			}
		}

		/// <summary>
		/// Gets or sets the UDX element managers.
		/// </summary>
		/// <value>The UDX element managers.</value>
		public UDXElementManager[] UDXElementManagers
		{
			get
			{
				return ((UDXDatabaseProjectFile)this.LeadProjectFile).UDXElementManagers;
			}
			set
			{
				((UDXDatabaseProjectFile)this.LeadProjectFile).UDXElementManagers = value;
			}
		}

		/// <summary>
		/// Gets or sets the members managers.
		/// </summary>
		/// <value>The members managers.</value>
		public UDXElementManager[] PreImportUDXElementManagers
		{
			get	{ return m_managersUDX; }
			set	{ m_managersUDX = value; }
		}

		/// <summary>
		/// Gets or sets the shared UDX manager.
		/// </summary>
		/// <value>The shared UDX manager.</value>
		public UDXElementManager SharedUDXManager
		{
			get
			{
				return ((UDXDatabaseProjectFile)this.LeadProjectFile).SharedUDXManager;
			}
			set
			{
				((UDXDatabaseProjectFile)this.LeadProjectFile).SharedUDXManager = value;
			}
		}

		/// <summary>
		/// Gets or sets the member manager.
		/// </summary>
		/// <value>The member manager.</value>
		public UDXElementManager PreImportSharedUDXManager
		{
			get	{ return m_managerSharedUDX; }
			set	{ m_managerSharedUDX = value; }
		}

		/// <summary>
		/// Determine if the project is dirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				// A project without a lead file is never dirty. This also keeps base.IsDirty from
				// being asked before a file exists.
				if (this.LeadProjectFile == null)
				{
					return false;
				}
				return base.IsDirty;
			}
		}

		/// <summary>
		/// Gets or sets the question handler.
		/// </summary>
		/// <value>The question handler.</value>
		public IMessageQuestionHandler QuestionHandler
		{
			get	{ return m_handlerQuestion; }
			set	{ m_handlerQuestion = value; }
		}

		/// <summary>
		/// Gets or sets the UDX import manager.
		/// </summary>
		/// <value>The UDX import manager.</value>
		public UDXImportElementManager UDXImportManager
		{
			get	{ return m_managerUDXImport; }
			set	{ m_managerUDXImport = value; }
		}

		private IDictionary m_dictionaryCategories;

		/// <summary>
		/// Gets the user defined categories.
		/// </summary>
		/// <value>The user defined categories.</value>
		public IDictionary UserDefinedCategories
		{
			get	{ return m_dictionaryCategories; }
		}

		private bool m_boolValidSchema;

		/// <summary>
		/// Gets or sets a value indicating whether the UDX import was a valid schema.
		/// </summary>
		/// <value><c>true</c> if [valid schema]; otherwise, <c>false</c>.</value>
		public bool ValidSchema
		{
			get	{ return m_boolValidSchema; }
			set	{ m_boolValidSchema = value; }
		}

		/// <summary>
		/// Gets or sets the domain element type Ids.
		/// </summary>
		/// <value>The domain element type Ids.</value>
		public static HmIDCollection DomainElementTypeIds
		{
			get { return m_idsDomainElementTypes; }
			set { m_idsDomainElementTypes = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether imported fields replace existing fields of the same name.
		/// </summary>
		private bool UpdateExistingFields { get; set; }

		/// <summary>
		/// Gets the image for the tree element.
		/// </summary>
		/// <param name="aintDomainElementTypeId">The aint domain element type id.</param>
		/// <returns></returns>
		private int GetImageIndex(int aintDomainElementTypeId)
		{
			if (GetImageIndexDelegate != null)
			{
				return GetImageIndexDelegate(aintDomainElementTypeId);
			}
			else
			{
				// Without a delegate every type uses image index 0.
				return 0;
			}
		}

		/// <summary>
		/// Create all the tree nodel models from DomainElementTypes.
		/// </summary>
		/// <returns>tree node models</returns>
		private ITreeNodeModel[] CreateDomainElementNodes()
		{
			IList nodemodels = null;
			if (DomainElementTypeIds == null)
			{
				// This is the case for all fields or shared fields, not trim, not scenario
				DomainElementTypeCollection domainelementtypes = Syrofen.Domain.DomainElementTypeLibrary.
					GetOrderedDomainElementTypes(DomainDataSet);
				nodemodels = new ArrayList(domainelementtypes.Count);

				IDictionary<DomainElementType, FieldTypeCollection> dictionaryPossibleFieldTypes = new Dictionary<DomainElementType, FieldTypeCollection>();

				for (int i = 0; i < domainelementtypes.Count; i++)
				{
					// Element type 70 is left out only when all types are listed. An explicit
					// DomainElementTypeIds list includes whatever IDs it holds.
					if (domainelementtypes[i].Id != 70)
					{
						DomainElementTypeTreeNodeModel nodemodel = new DomainElementTypeTreeNodeModel(
							this, new UDXElementManager(domainelementtypes[i].Id, DomainDataSet,
							this.NumericPresentationManager, SharedUDXManager),
							domainelementtypes[i], GetImageIndex(domainelementtypes[i].Id));

						// Each element type node starts expanded.
						nodemodel.Expanded = true;
						// Existing field types are loaded so user fields can be edited next to
						// them.
						nodemodel.UDXElementManager.Load(domainelementtypes[i].FieldTypes());

						StringCollection resultrecordtypenames = domainelementtypes[i].SupportedResultRecordTypeNames();
						for (int j = 0; j < resultrecordtypenames.Count; j++)
						{
							IResultRecordType rrt = DomainDataSet.DomainDataSetType().
								ResultRecordType(resultrecordtypenames[j]);
							nodemodel.UDXElementManager.Load(rrt.FieldTypes());
							// Shared fields are recorded per element type ID, once for each result
							// record type and once for the element's own fields.
							SharedUDXManager.LoadSharedFields(rrt.FieldTypes(),
								domainelementtypes[i].Id);
						}

						SharedUDXManager.LoadSharedFields(domainelementtypes[i].FieldTypes(),
							domainelementtypes[i].Id);

						nodemodels.Add(nodemodel);
					}
				}
			}
			else
			{
				nodemodels = new ArrayList(DomainElementTypeIds.Count);
				for (int i = 0; i < DomainElementTypeIds.Count; i++)
				{
					DomainElementTypeTreeNodeModel nodemodel = new DomainElementTypeTreeNodeModel(
						this, new UDXElementManager(DomainElementTypeIds[i], DomainDataSet,
						this.NumericPresentationManager, SharedUDXManager),
						DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeIds[i]),
						GetImageIndex(DomainElementTypeIds[i]));

					// Get all the field types of the selected pipe element types.
					nodemodel.UDXElementManager.Load(DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeIds[i]).FieldTypes());

					//include any current result types

					IDomainElementType det = DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeIds[i]);

					StringCollection supportedResultRecordTypes = det.SupportedResultRecordTypeNames();
					for (int j = 0; j < supportedResultRecordTypes.Count; j++)
					{
						IResultRecordType rrt = DomainDataSet.DomainDataSetType().
							ResultRecordType(supportedResultRecordTypes[j]);
						nodemodel.UDXElementManager.Load(rrt.FieldTypes());
						SharedUDXManager.LoadSharedFields(rrt.FieldTypes(),
							det.Id);
					}

					SharedUDXManager.LoadSharedFields(DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeIds[i]).FieldTypes(),
						DomainElementTypeIds[i]);
					nodemodels.Add(nodemodel);
				}
			}
			return (ITreeNodeModel[])((ArrayList)nodemodels).ToArray(typeof(ITreeNodeModel));
		}

		/// <summary>
		/// Processes the field types.
		/// </summary>
		/// <param name="acategories">The acategories.</param>
		/// <param name="afieldTypes">The afield types.</param>
		private void ProcessFieldTypes(IDictionary acategories, FieldTypeCollection afieldTypes)
		{
			for (int j = 0; j < afieldTypes.Count; j++)
			{
				IFieldType dUnit = afieldTypes[j];

				string value = TextManager.Current[dUnit.Category];
				// When the looked-up text starts with "#", the raw category key is kept as the
				// display text instead.
				if (value.StartsWith("#") == false)
				{
					// Categories are de-duplicated by displayed text, so two keys with the same
					// translation produce one entry.
					if (((Hashtable)acategories).ContainsValue(TextManager.Current[dUnit.Category]) == false)
					{
						acategories[dUnit.Category] = TextManager.Current[dUnit.Category];
					}
				}
				else
				{
					if (((Hashtable)acategories).ContainsValue(dUnit.Category) == false)
					{
						acategories[dUnit.Category] = dUnit.Category;
					}
				}
			}
		}
	}
}
