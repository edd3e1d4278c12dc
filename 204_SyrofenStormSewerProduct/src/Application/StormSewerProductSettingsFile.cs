/*
 * Builds the settings store for a storm sewer product project by registering extra storage
 * elements on top of the base settings file. The constructor keeps the managers it is given and
 * resets their IDs. It creates four flex table storage elements and two scenario chooser tree
 * state managers with fixed IDs, and registers these with some of the managers. PreOpen must run
 * before a project file is read: it registers further managers, choosing some by the file's
 * extension, and PostOpen resets manager IDs when the opened file's extension differs from
 * Extension. The conduit description options, their shape grid manager and a map of which conduit
 * label formats use branch parameters are each created on first access.
 */
namespace Syrofen.StormSewerProduct.Application
{
	/// <summary>
	/// Settings file of a storm sewer product project.
	/// </summary>
	public class StormSewerProductSettingsFile : Syrofen.StormSewer.Application.StormSewerSettingsFile
	{
		#region Fields

		/// <summary>
		/// These four managers get fresh IDs in the constructor and again whenever
		/// ReinitializeStorageIDs runs; a null one is skipped.
		/// </summary>
		private Water.Forms.Support.Components.Curves.TotalizingFlowMeterElementManager m_tfmManager;
		private StormSewerProduct.Support.EditorModel.Components.Statistics.StatisticsElementManager m_astatisticsManager;
		private StormSewerProduct.Support.EditorModel.Components.DTM.DTMSettingElementManager m_dtmManager;
		private Water.Forms.Support.Components.Curves.SystemHeadCurveElementManager m_shcManager;
		private Framework.Manager.FlexTableManagerStorageElement m_dotFlexTableStorageElement;
		private Framework.Manager.FlexTableManagerStorageElement m_hec22FlexTableStorageElement;
		private Framework.Manager.FlexTableManagerStorageElement m_hec22ThirdEditionFlexTableStorageElement;
		private Framework.Manager.FlexTableManagerStorageElement m_aashtoFlexTableStorageElement;
		private StormSewer.Manager.ConduitDescription.ConduitDescriptionOptionsElement m_conduitDescriptionOptionsElement;
		private StormSewer.Manager.ConduitDescription.ConduitDescriptionOptionsShapeGridManager m_conduitDescriptionOptionsShapeGridManager;
		/// <summary>
		/// Keyed by an integer conduit shape index with one bool per key; stays null until
		/// ConduitDesFormatHasBrachFormatIsDirty is first read.
		/// </summary>
		private System.Collections.IDictionary m_bConduitDesFormatHasBrachFormat;

		private StormSewerProduct.Support.Network.BranchLabelingSetting m_branchLabelingSetting;
		private StormSewerProduct.Support.Network.MeshGenerationOptions m_meshGenerationOptions;
		private StormSewerProduct.Support.EditorModel.Domain.Polylines.BreaklinesManager m_breaklinesManager;
		private StormSewerProduct.Support.Network.MeshRoughnessSubAreaManager m_meshRoughSubAreaMngr;
		/// <summary>
		/// Read only through Project, to reach the domain data set whose label format fields fill
		/// the branch format map.
		/// </summary>
		private Framework.Application.IDomainProject m_project;

		/// <summary>
		/// TreeExpandedStateManager for ScenarioChooserFormModel
		/// </summary>
		private Framework.Adapting.TreeExpandedStateManager m_scenarioChooserExpandedState;
		/// <summary>
		/// TreeCheckStateManager for ScenarioChooserFormModel
		/// </summary>
		private Framework.Adapting.TreeExpandedStateManager m_scenarioChooserCheckState;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StormSewerProductSettingsFile"/> class.
		/// </summary>
		/// <param name="apfp">The apfp.</param>
		/// <param name="ailistNumericFormatter">The ailist numeric formatter.</param>
		/// <param name="ailistElementLabelGenerator">The ailist element label generator.</param>
		/// <param name="flexTableManagerStorageElement">The flex table manager storage element.</param>
		/// <param name="aESMC">A ESMC.</param>
		/// <param name="ailistElementSymbologyRootNodes">The ailist element symbology root nodes.</param>
		/// <param name="agraphManager">The agraph manager.</param>
		/// <param name="astatisticsManager">The astatistics manager.</param>
		/// <param name="dtmManager">The DTM manager.</param>
		/// <param name="areportOptions">The areport options.</param>
		/// <param name="getDomainDataSetDelegate">The get domain data set delegate.</param>
		/// <param name="contourDefinitionManager">The contour definition manager.</param>
		/// <param name="drawingStyle">The drawing style.</param>
		/// <param name="unm">The unm.</param>
		/// <param name="mappingApplicationModel">The mapping application model.</param>
		/// <param name="mappingProject">The mapping project.</param>
		/// <param name="tfmManager">The tfm manager.</param>
		/// <param name="reportDefinitionManager">The report definition manager.</param>
		/// <param name="branchLabelingSetting">The branch labeling setting.</param>
		public StormSewerProductSettingsFile(Framework.Application.ProjectFileProperties apfp,
			System.Collections.IList ailistNumericFormatter,
			System.Collections.IList ailistElementLabelGenerator, Framework.Manager.FlexTableManagerStorageElement flexTableManagerStorageElement,
			Mapping.Support.ElementSymbologyManagerCollection aESMC,
			System.Collections.IList ailistElementSymbologyRootNodes, Framework.Manager.GraphElementManager agraphManager,
			StormSewerProduct.Support.EditorModel.Components.Statistics.StatisticsElementManager astatisticsManager,
			StormSewerProduct.Support.EditorModel.Components.DTM.DTMSettingElementManager dtmManager,
			Framework.Application.ReportOptionsBase areportOptions, Framework.Manager.GetDomainDataSetDelegate getDomainDataSetDelegate, Mapping.Support.ContourDefinitionManager contourDefinitionManager, Framework.Application.DrawingStyleEnum drawingStyle,
			Framework.Manager.IUserNotificationManager unm,
			Mapping.Support.IMappingApplicationModel mappingApplicationModel, Mapping.Support.IMappingProject mappingProject,
			Water.Forms.Support.Components.Curves.TotalizingFlowMeterElementManager tfmManager,
			Water.Forms.Support.Components.Curves.SystemHeadCurveElementManager shcManager,
			Framework.Application.IDomainProject project,
			Reporting.Presentation.Forms.Manager.ReportDefinitionStorageElementManager reportDefinitionManager,
			StormSewerProduct.Support.Network.BranchLabelingSetting branchLabelingSetting, StormSewerProduct.Support.Network.MeshGenerationOptions meshGenerationOptions, StormSewerProduct.Support.EditorModel.Domain.Polylines.BreaklinesManager breaklinesMngr, StormSewerProduct.Support.Network.MeshRoughnessSubAreaManager meshRoughSubAreaMngr)
			: base(apfp, ailistNumericFormatter, ailistElementLabelGenerator, aESMC, ailistElementSymbologyRootNodes, agraphManager, flexTableManagerStorageElement, areportOptions, getDomainDataSetDelegate, contourDefinitionManager, drawingStyle, unm, mappingApplicationModel, mappingProject)
		{
			m_project = project;
			m_tfmManager = tfmManager;
			m_astatisticsManager = astatisticsManager;
			m_dtmManager = dtmManager;
			m_shcManager = shcManager;
			m_branchLabelingSetting = branchLabelingSetting;
			m_meshGenerationOptions = meshGenerationOptions;
			m_breaklinesManager = breaklinesMngr;
			m_meshRoughSubAreaMngr = meshRoughSubAreaMngr;
			// These four resets do the same as ReinitializeStorageIDs, checking each manager for
			// null first.
			if (m_tfmManager != null)
			{//reinit ID
				m_tfmManager.ResetID();
			}
			if (m_astatisticsManager != null)
			{//reinit ID
				m_astatisticsManager.ResetID();
			}
			if (m_dtmManager != null)
			{//reinit ID
				m_dtmManager.ResetID();
			}
			if (m_shcManager != null)
			{ //reinit ID
				m_shcManager.ResetID();
			}

			// Only the flow meter and statistics managers are registered here; PreOpen registers
			// the flow meter again, the statistics manager for some extensions, and the remaining
			// managers.
			StorageManager.Register(m_tfmManager);
			StorageManager.Register(m_astatisticsManager);

			// Each storage element and state manager created below gets its own fixed numeric ID,
			// and the six IDs used are all different; each field is set before the property that
			// returns it is passed to Register.
			m_dotFlexTableStorageElement = new Framework.Manager.FlexTableManagerStorageElement(100008);
			StorageManager.Register(DOTFlexTableStorageElement);

			m_hec22FlexTableStorageElement = new Framework.Manager.FlexTableManagerStorageElement(100009);
			StorageManager.Register(Hec22FlexTableStorageElement);
            m_hec22ThirdEditionFlexTableStorageElement = new Framework.Manager.FlexTableManagerStorageElement(100011);
			StorageManager.Register(Hec22ThirdEditionFlexTableStorageElement);

			m_aashtoFlexTableStorageElement = new Framework.Manager.FlexTableManagerStorageElement(100010);
			StorageManager.Register(AASHTOFlexTableStorageElement);
			// The report definition manager is registered as passed, with no null check or ID
			// reset.
			StorageManager.Register(reportDefinitionManager);

			// The expanded state and the check state of the scenario chooser tree are kept in two
			// managers of the same type, told apart only by their IDs.
			m_scenarioChooserExpandedState = new Framework.Adapting.TreeExpandedStateManager(100005);
			StorageManager.Register(ScenarioChooserExpandStateManager);

			m_scenarioChooserCheckState = new Framework.Adapting.TreeExpandedStateManager(100006);
			StorageManager.Register(ScenarioChooserCheckStateManager);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called before the project file is opened.
		/// </summary>
		public void PreOpen(Framework.Application.ProjectProperties app)
		{
			// The flow meter manager is registered for every file type, before the extension
			// switch.
			StorageManager.Register(m_tfmManager);

			// The case labels are lower case because the extension is lowered first, so a path
			// ending in .SWC reaches the .swc case and registers only the system head curve
			// manager inside the switch. Statistics are registered for .csd and .swg, nothing
			// extra for .stc, and any other extension first resets all manager IDs and then
			// registers both.
			switch (System.IO.Path.GetExtension(app.NominalProjectPath).ToLowerInvariant())
			{
				case ".csd":
				case ".swg":
					if (m_astatisticsManager != null)
						StorageManager.Register(m_astatisticsManager);
					break;
				case ".swc":
					if (m_shcManager != null)
						StorageManager.Register(m_shcManager);
					break;
				case ".stc":
					break;
				default:
					ReinitializeStorageIDs();

					if (m_astatisticsManager != null)
						StorageManager.Register(m_astatisticsManager);
					if (m_shcManager != null)
						StorageManager.Register(m_shcManager);

					break;
			}
			// These five registrations run for every extension, after the switch.
			StorageManager.Register(m_dtmManager);
			StorageManager.Register(m_branchLabelingSetting);
			StorageManager.Register(m_meshGenerationOptions);

			StorageManager.Register(m_breaklinesManager);
			StorageManager.Register(m_meshRoughSubAreaMngr);
		}

		/// <summary>
		/// Called after an existing project file is opened
		/// </summary>
		public void PostOpen(Framework.Application.ProjectProperties app)
		{
			// Only the extension is lowered, so a match requires Extension to be lower case too,
			// because != compares ordinally; any other extension, including those PreOpen handles
			// specially, gives the four managers new IDs after loading.
			string filetype = System.IO.Path.GetExtension(app.NominalProjectPath).ToLowerInvariant();
			if (filetype != Extension)
			{
				ReinitializeStorageIDs();
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the StorageManager member.
		/// </summary>
		public Syrofen.Support.Storage.StorageManagerBase ExtendedStorageManager
		{
			get
			{
				return StorageManager;
			}
		}

		/// <summary>
		/// Gets the dot flex table storage element.
		/// </summary>
		/// <value>The dot flex table storage element.</value>
		public Framework.Manager.FlexTableManagerStorageElement DOTFlexTableStorageElement
		{
			get { return m_dotFlexTableStorageElement; }
		}

		/// <summary>
		/// Gets the flex table storage element.
		/// </summary>
		/// <value>The flex table storage element.</value>
		public Framework.Manager.FlexTableManagerStorageElement Hec22FlexTableStorageElement
		{
			get { return m_hec22FlexTableStorageElement; }
		}

		/// <summary>
		/// Gets the flex table storage element.
		/// </summary>
		/// <value>The flex table storage element.</value>
        public Framework.Manager.FlexTableManagerStorageElement Hec22ThirdEditionFlexTableStorageElement
        {
            get { return m_hec22ThirdEditionFlexTableStorageElement; }
        }

		/// <summary>
		/// Gets the AASHTO flex table storage element.
		/// </summary>
		/// <value>The flex table storage element.</value>
		public Framework.Manager.FlexTableManagerStorageElement AASHTOFlexTableStorageElement
		{
			get { return m_aashtoFlexTableStorageElement; }
		}

		/// <summary>
		/// Gets current custom conduit description options.
		/// </summary>
		public StormSewer.Manager.ConduitDescription.ConduitDescriptionOptionsElement ConduitDescriptionOptionsElement
		{
			get
			{
				// Created on first read, and the same instance is returned afterwards.
				if (m_conduitDescriptionOptionsElement == null)
				{
					m_conduitDescriptionOptionsElement = new StormSewer.Manager.ConduitDescription.ConduitDescriptionOptionsElement();
				}

				return m_conduitDescriptionOptionsElement;
			}
		}

		/// <summary>
		/// Gets the conduit description options shape grid manager.
		/// </summary>
		/// <value>The conduit description options shape grid manager.</value>
		public StormSewer.Manager.ConduitDescription.ConduitDescriptionOptionsShapeGridManager ConduitDescriptionOptionsShapeGridManager
		{
			get
			{
				if (m_conduitDescriptionOptionsShapeGridManager == null)
				{
					// Built on first read from MappingProject's domain data set, so MappingProject
					// must have one by then; later reads reuse this instance.
					m_conduitDescriptionOptionsShapeGridManager = new StormSewer.Manager.ConduitDescription.ConduitDescriptionOptionsShapeGridManager(MappingProject.DomainDataSet);
				}
				return m_conduitDescriptionOptionsShapeGridManager;
			}
		}

		/// <summary>
		///conduitdescriptionFormat has BranchFormat record
		/// </summary>
		public System.Collections.IDictionary ConduitDesFormatHasBrachFormatIsDirty
		{
			get
			{
				// Filled only on the first read; nothing in this class clears or rebuilds it
				// afterwards.
				if (m_bConduitDesFormatHasBrachFormat == null)
				{
					m_bConduitDesFormatHasBrachFormat = new System.Collections.Hashtable();
					InitializConduitDesFormatHasBrachFormat();
				}
				return m_bConduitDesFormatHasBrachFormat;
			}
		}

		/// <summary>
		/// Gets ExpandStateManager for ScenarioChooserFormModel
		/// </summary>
		/// <value>The expand state manager.</value>
		public Framework.Adapting.TreeExpandedStateManager ScenarioChooserExpandStateManager
		{
			get { return m_scenarioChooserExpandedState; }
		}

		/// <summary>
		/// Gets CheckStateManager for ScenarioChooserFormModel
		/// </summary>
		/// <value>The check state manager.</value>
		public Framework.Adapting.TreeExpandedStateManager ScenarioChooserCheckStateManager
		{
			get { return m_scenarioChooserCheckState; }
		}

		#endregion

		#region Method Overrides

		/// <inheritdoc />
		protected override string FixExtension(string astringPath)
		{
			// Read the extension of the passed path.
			string currentExtension = System.IO.Path.GetExtension(astringPath);

			// The extension is lowered before lookup, so the keys are matched in lower case. A
			// path ending in .SWG is returned unchanged if .swg is a key, while a path with an
			// unlisted extension keeps it and gets Extension appended after it.
			if (StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(currentExtension.ToLowerInvariant()))
			{
				// Found a supported extension so we don't need to fix the path.
				return astringPath;
			}

			// Append the default extension.
			return astringPath + Extension;
		}

		/// <inheritdoc />
		protected override bool UsesDefaultLabelAnnotation(int elementTypeID)
		{
			// These element types don't use the default label annotation.
			if (elementTypeID == 26 ||
				elementTypeID == 24 ||
				elementTypeID == 810)
			{
				// Element types 26, 24 and 810 return false; every other type returns true without
				// calling the base method.
				return false;
			}

			// Default to base implementation.
			return true;
		}

		#endregion

		/// <summary>
		/// Called from PreOpen's default case and from PostOpen; skips any manager that is null.
		/// </summary>
		private void ReinitializeStorageIDs()
		{
			if (m_tfmManager != null)
			{
				m_tfmManager.ResetID();
			}
			if (m_astatisticsManager != null)
			{
				m_astatisticsManager.ResetID();
			}
			if (m_dtmManager != null)
			{
				m_dtmManager.ResetID();
			}
			if (m_shcManager != null)
			{
				m_shcManager.ResetID();
			}
		}

		/// <summary>
		/// Fills the map with one entry per conduit label format field. The key is the integer
		/// paired with that field's name below, and the value is true when the field's text for the
		/// project's data set contains the branch ID or branch element ID parameter.
		/// </summary>
		void InitializConduitDesFormatHasBrachFormat()
		{
			Syrofen.Domain.IFieldManager fieldMngr = Project.DomainDataSet.FieldManager;
			// The array length must equal the number of fields assigned below, 22: an unassigned
			// slot would be null and fail in the loop, and an extra assignment would run past the
			// array.
			Syrofen.Support.Support.IField[] fieldsHasBranchFormat = new Syrofen.Support.Support.IField[22];
			// Maps each field name to its integer key in the result; the keys run from 0 to 22
			// with 21 unused, and they must stay distinct because Hashtable.Add throws on a
			// duplicate key.
			System.Collections.Generic.IDictionary<string, int> fieldNameToIndex = new System.Collections.Generic.Dictionary<string, int>();
			int iIndex = 0;
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmBoxPipeLabelFormat");
			fieldNameToIndex.Add("HmBoxPipeLabelFormat", 3);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmCircularPipeLabelFormat");
			fieldNameToIndex.Add("HmCircularPipeLabelFormat", 2);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmEllipticalPipeLabelFormat");
			fieldNameToIndex.Add("HmEllipticalPipeLabelFormat", 5);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmVirtualLabelFormat");
			fieldNameToIndex.Add("HmVirtualLabelFormat", 11);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmTriangularChannelLabelFormat");
			fieldNameToIndex.Add("HmTriangularChannelLabelFormat", 20);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmArchPipeLabelFormat");
			fieldNameToIndex.Add("HmArchPipeLabelFormat", 10);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmCatalogPipeLabelFormat");
			fieldNameToIndex.Add("HmCatalogPipeLabelFormat", 9);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmIrregularChannelLabelFormat");
			fieldNameToIndex.Add("HmIrregularChannelLabelFormat", 0);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmTrapezoidalChannelLabelFormat");
			fieldNameToIndex.Add("HmTrapezoidalChannelLabelFormat", 1);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmBasketHandlePipeLabelFormat");
			fieldNameToIndex.Add("HmBasketHandlePipeLabelFormat", 4);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmEggPipeLabelFormat");
			fieldNameToIndex.Add("HmEggPipeLabelFormat", 7);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmSemiEllipsePipeLabelFormat");
			fieldNameToIndex.Add("HmSemiEllipsePipeLabelFormat", 8);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmSemiCircularPipeLabelFormat");
			fieldNameToIndex.Add("HmSemiCircularPipeLabelFormat", 12);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmCatenaryPipeLabelFormat");
			fieldNameToIndex.Add("HmCatenaryPipeLabelFormat", 13);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmGothicPipeLabelFormat");
			fieldNameToIndex.Add("HmGothicPipeLabelFormat", 14);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmModBasketHandlePipeLabelFormat");
			fieldNameToIndex.Add("HmModBasketHandlePipeLabelFormat", 15);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmRectRoundChannelLabelFormat");
			fieldNameToIndex.Add("HmRectRoundChannelLabelFormat", 16);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmRectTriangleChannelLabelFormat");
			fieldNameToIndex.Add("HmRectTriangleChannelLabelFormat", 17);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmPowerChannelLabelFormat");
			fieldNameToIndex.Add("HmPowerChannelLabelFormat", 18);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmParabolicChannelLabelFormat");
			fieldNameToIndex.Add("HmParabolicChannelLabelFormat", 19);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmIrregularClosedSectionLabelFormat");
			fieldNameToIndex.Add("HmIrregularClosedSectionLabelFormat", 22);
			fieldsHasBranchFormat[iIndex++] = fieldMngr.DomainDataSetField("HmHorseshoePipeLabelFormat");
			fieldNameToIndex.Add("HmHorseshoePipeLabelFormat", 6);

			string strConduitDesFormat = "";
			for (int i = 0; i < fieldsHasBranchFormat.Length; i++)
			{
				// Reads the format text stored for the data set's own ID; for example, a circular
				// pipe format that contains the branch ID parameter stores true under key 2.
				strConduitDesFormat = fieldsHasBranchFormat[i].GetValue(Project.DomainDataSet.Id).ToString();
				bool hasBranchFormat;
				if (strConduitDesFormat.Contains(Framework.Manager.ConduitShapeLabelFormatParameterNames.BranchID) ||
					strConduitDesFormat.Contains(Framework.Manager.ConduitShapeLabelFormatParameterNames.BranchElementID))
				{
					hasBranchFormat = true;
				}
				else
				{
					hasBranchFormat = false;
				}
				// The lookup uses the name the field reports, so each field's Name must equal the
				// string it was added under above, or the indexer throws KeyNotFoundException.
				m_bConduitDesFormatHasBrachFormat.Add(fieldNameToIndex[fieldsHasBranchFormat[i].Name], hasBranchFormat);
			}
		}
		private Framework.Application.IDomainProject Project
		{
			get { return m_project; }
		}
	}
}
