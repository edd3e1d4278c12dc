/*
 * Builds the editable fields of a scenario wizard for a single ScenarioWizard element, and binds
 * each field to the element property of the same name. InitializeFieldDefinitions registers the
 * fields. Private callbacks fill their pick lists, lock fields based on other fields' current
 * values, and raise refreshes when certain values change. Storm event profile choices come from
 * engineering libraries of dimensionless rainfall curves. CreateLibraryAndReferenceLists caches
 * these in Libraries and ReferenceMap, and RefreshAvailableStormEventProfiles clears that cache so
 * it is rebuilt for a newly chosen storm event group. Project data is reached through the
 * application model passed to the constructor.
 */
using System;
using System.Windows.Forms;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.SWMM5;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.LandXML;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
    public class ScenarioWizardEditorModel : SingleElementEditorModelBase
	{
		#region Constructors
		/// <summary>
		/// Keeps the application model because the project, its data set and the library dialog
		/// owner window are all looked up through it later.
		/// </summary>
		public ScenarioWizardEditorModel(IApplicationModel applicationModel, NumericPresentationManager anpm, object aoElement) : base("ScenarioWizardEditorModel", anpm, aoElement)
		{
			ApplicationModel = applicationModel;
		} 
		#endregion

		#region Public Methods
		/// <summary>
		/// Raises a reset with an empty item list, so bound views rebuild every field from the
		/// element's current values.
		/// </summary>
		public void FullRefresh()
		{
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

        /// <summary>
        /// Clearing both caches first is required, because CreateLibraryAndReferenceLists only
        /// rebuilds the lists when ReferenceMap is null. Without this step, switching storm event
        /// groups would keep showing the previous group's libraries.
        /// </summary>
        public virtual void RefreshAvailableStormEventProfiles(int stormEventGroupID)
        {
            Libraries = null;
            ReferenceMap = null;
            CreateLibraryAndReferenceLists(stormEventGroupID);
        } 
		#endregion

		#region Public Properties
        /// <summary>
        /// Returns null when the edited element is not a ScenarioWizard, since it uses an "as"
        /// cast.
        /// </summary>
        public ScenarioWizard ScenarioWizard
        {
            get { return Element as ScenarioWizard; }
        } 
		#endregion

		#region Private and Protected Members
		/// <summary>
		/// Names the two element properties handled by this model: the delete flag and the scenario
		/// organization type.
		/// </summary>
		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "DeleteAllExisting", "ScenarioOrganizationType" };
			}
		}

        /// <summary>
        /// Each field pairs a DisconnectedAttributeDefinition with an attribute model bound to the
        /// element. The definition holds the name, value type, numeric formatter, unit, validator
        /// and label key, and its last argument is the default value. The attribute model reads and
        /// writes the element property of the same name. Choice fields display the "Key" of each
        /// DictionaryEntryEx and store its "Value".
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
			IAttributeDefinition ad;
			IField af;

            // The delete flag defaults to false and is set read-only right after it is added, so
            // the user can see it but not change it in this editor.
            ad = new DisconnectedAttributeDefinition("DeleteAllExisting", typeof(bool), string.Empty, Unit.None,
                ChoiceValidaterFactory.Current.None(), "ScenarioWizard_DeleteAllExisting", string.Empty, string.Empty,
                false);
            af = new ObjectAttributeModel(ad, Element, "DeleteAllExisting");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Defaults to ProfileReturnPeriod. PickOnly limits input to the enumeration list that
            // GetOrgChoices returns.
            ad =
                new DisconnectedAttributeDefinition("ScenarioOrganizationType", typeof(int), string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(), "ScenarioWizard_ScenarioOrganizationType", string.Empty,
                    string.Empty, ScenarioOrganizationType.ProfileReturnPeriod);
            af = new ObjectAttributeModel(ad, Element, "ScenarioOrganizationType");
            ChoiceFieldDefinition cfd = new ChoiceFieldDefinition(this, af, af.Name);
            cfd.ChoiceDisplayMember = "Key";
            cfd.ChoiceValueMember = "Value";
            cfd.PickOnly = true;
            cfd.DoMapping = false;
            cfd.ChoicesDelegate = GetOrgChoices;
            cfd.SupportsNoPositionChoicesDelegate = true;
            FieldDefinitions.Add(cfd);

			// Defaults to Synthetic. Its current value also decides, through
			// GetStormDepthTypeReadOnly, whether the depth type field below can be edited.
			ad = new DisconnectedAttributeDefinition("StormEventGroupType", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_StormEventGroupType", string.Empty, string.Empty, (int)StormEventGroupTypeEnum.Synthetic);
			af = new ObjectAttributeModel(ad, Element, "StormEventGroupType");
			cfd = new ChoiceFieldDefinition(this, af, af.Name);
			cfd.ChoiceDisplayMember = "Key";
			cfd.ChoiceValueMember = "Value";
			cfd.PickOnly = true;
			cfd.DoMapping = false;
			cfd.ChoicesDelegate = GetStormEventTypes;
			cfd.SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions.Add(cfd);

			// Defaults to cumulative depth. The ReadOnlyDelegate locks this field whenever the
			// storm event group type is Synthetic.
			ad = new DisconnectedAttributeDefinition("StormEventDepthType", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_StormEventDepthType", string.Empty, string.Empty, (int)StormEventDepthTypeEnum.CumulativeDepthType);
			af = new ObjectAttributeModel(ad, Element, "StormEventDepthType");
			cfd = new ChoiceFieldDefinition(this, af, af.Name);
			cfd.ChoiceDisplayMember = "Key";
			cfd.ChoiceValueMember = "Value";
			cfd.PickOnly = true;
			cfd.DoMapping = false;
			cfd.ChoicesDelegate = GetStormDepthTypes;
            cfd.ReadOnlyDelegate = GetStormDepthTypeReadOnly;
            cfd.SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions.Add(cfd);

            //Solver
            ad = new DisconnectedAttributeDefinition("Solver", typeof(int), string.Empty, Unit.None,
                ChoiceValidaterFactory.Current.None(), "ScenarioWizard_Solver", string.Empty, string.Empty,
                (int)ScenarioWizardSolverType.GVFConvex);
            // Defaults to GVFConvex. Changing it runs Solvers_ValueSet, which commits the edit and
            // resets the view.
            af = new ObjectAttributeModel(ad, Element, "Solver");
            cfd = new ChoiceFieldDefinition(this, af, af.Name);
            cfd.ChoiceDisplayMember = "Key";
            cfd.ChoiceValueMember = "Value";
            cfd.PickOnly = true;
            cfd.DoMapping = false;
            cfd.ChoicesDelegate = GetSolvers;
            cfd.ValueSet += Solvers_ValueSet;
            FieldDefinitions.Add(cfd);

            // Routing time step defaults to 5 seconds and is shown with the short time formatter.
            ad = new DisconnectedAttributeDefinition("RoutingTimeStep", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Short), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_RoutingTimeStep", string.Empty, string.Empty, (double)5);
			af = new ObjectAttributeModel(ad, Element, "RoutingTimeStep");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));

			ad = new DisconnectedAttributeDefinition("CalculationTimeStep", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DurationFull), Unit.Minutes, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_CalculationTimeStep", string.Empty, string.Empty, 1.5);
			// Calculation time step (default 1.5 minutes) and output increment (default 3.0
			// minutes) use unitized attribute models with the full duration formatter.
			af = new UnitizedObjectAttributeModel(ad, Element, "CalculationTimeStep");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));

            ad = new DisconnectedAttributeDefinition("OutputIncrement", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DurationFull), Unit.Minutes, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_OutputIncrement", string.Empty, string.Empty, 3.0);
			af = new UnitizedObjectAttributeModel(ad, Element, "OutputIncrement");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));

			// Unitless multiplier with a default of 2.0, formatted with dynamic precision.
			ad = new DisconnectedAttributeDefinition("SimulationDurationMultiplier", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalDynamicPrecision1thousends), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_SimulationDurationMultiplier", string.Empty, string.Empty, 2.0);
			af = new UnitizedObjectAttributeModel(ad, Element, "SimulationDurationMultiplier");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));

			// Defaults to 0. CreateLibraryAndReferenceLists treats 0 as "no group", which leaves
			// the profile library list empty. Its choices come from HandleStormEventGroupList.
			ad = new DisconnectedAttributeDefinition("StormEventGroupID", typeof(Int32), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_StormEventGroupID", string.Empty, string.Empty, 0);
			af = new ObjectAttributeModel(ad, Element, "StormEventGroupID");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, af, af.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleStormEventGroupList;

            ad = new DisconnectedAttributeDefinition("ConsiderClimateChange", typeof(bool), string.Empty, Unit.None,
                ChoiceValidaterFactory.Current.None(), "ScenarioWizard_ConsiderClimateChange", string.Empty,
                string.Empty, false);
            // Turning climate change on or off flags the element's climate change settings as
            // changed through ConsiderClimateChange_ValueSet.
            af = new ObjectAttributeModel(ad, Element, "ConsiderClimateChange");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += ConsiderClimateChange_ValueSet;

            // Defaults to the string form of Guid.Empty, which matches the empty entry that
            // CreateLibraryAndReferenceLists always puts into ReferenceMap. Its choices are the
            // cached Libraries list.
            ad = new DisconnectedAttributeDefinition("ProfileLibrary", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_ProfileLibrary", string.Empty, string.Empty, (Guid.Empty).ToString());
            af = new ObjectAttributeModel(ad, Element, "ProfileLibrary");
            cfd = new ScenarioCreatorChoiceFieldDefinition(this, af, af.Name);
            cfd.ChoiceDisplayMember = "Key";
            cfd.ChoiceValueMember = "Value";
            cfd.PickOnly = true;
            cfd.ChoicesDelegate = GetLibraries;
            cfd.SupportsNoPositionChoicesDelegate = true;
            // Adds an extra edit command that opens the library browser (BrowseLibrary), so a
            // library can be picked from a dialog instead of the list.
            cfd.ExtraEditCommands.Add(new CommandItem("GetLibrary", new SimpleCommand(BrowseLibrary)));
            cfd.DoMapping = false;
            FieldDefinitions.Add(cfd);

            ad = new DisconnectedAttributeDefinition("UseBentleyTransitionEquation", typeof(bool), string.Empty, Unit.None,
                ChoiceValidaterFactory.Current.None(), "SwmmCalcOptionsType_UseBentleyTransitionEquation", string.Empty,
                string.Empty, false);
            af = new ObjectAttributeModel(ad, Element, "UseBentleyTransitionEquation");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));

            ad = new DisconnectedAttributeDefinition("SpecifyMinimumTimeInterval", typeof(bool), string.Empty, Unit.None,
                ChoiceValidaterFactory.Current.None(), "ScenarioWizard_SpecifyMinimumTimeInterval", string.Empty,
                string.Empty, false);
            af = new ObjectAttributeModel(ad, Element, "SpecifyMinimumTimeInterval");
            // Changing this flag raises ItemsModified, so views check GetIntervalReadOnly again
            // and unlock or lock the minimum interval field below.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += (sender, e) => OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));

            // Defaults to 60 seconds and has a notes key. The field stays read-only until
            // SpecifyMinimumTimeInterval is checked.
            ad = new DisconnectedAttributeDefinition("MinimumTimeInterval", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DurationFull), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "ScenarioWizard_MinimumTimeInterval", string.Empty, "MinimumTimeInterval_Notes", 60);
            af = new ObjectAttributeModel(ad, Element, "MinimumTimeInterval");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetIntervalReadOnly;

            // Defaults to the current engine compatibility mode. GetCompatibilityOptions supplies
            // exactly two choices.
            ad = new DisconnectedAttributeDefinition("SolverCompatibility", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "SwmmCalcOptionsType_SolverCompatibility", string.Empty, string.Empty, (int)SwmmCompatibilityEnum.CurrentSwmmVersion);
            af = new ObjectAttributeModel(ad, Element, "SolverCompatibility");
            cfd = new ChoiceFieldDefinition(this, af, af.Name);
            cfd.ChoiceDisplayMember = "Key";
            cfd.ChoiceValueMember = "Value";
            cfd.PickOnly = true;
            cfd.SupportsNoPositionChoicesDelegate = true;
            cfd.ChoicesDelegate = GetCompatibilityOptions;
            cfd.DoMapping = false;
            FieldDefinitions.Add(cfd);

            // Inlet transition depth defaults to 0 feet, stored through a unitized model with
            // three-decimal dynamic precision.
            ad = new DisconnectedAttributeDefinition("InletTransitionDepth", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalDynamicPrecision3), Unit.Feet, ChoiceValidaterFactory.Current.None(), "SwmmEngine_InletTransitionDepth", string.Empty, string.Empty, (double)0);
            af = new UnitizedObjectAttributeModel(ad, Element, "InletTransitionDepth");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));
        }

        /// <summary>
        /// Builds the two compatibility entries. Each has localized display text and the integer
        /// value of its SwmmCompatibilityEnum member.
        /// </summary>
        private IList GetCompatibilityOptions(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IList list = new ArrayList();

            list.Add(new DictionaryEntryEx(TextManager.Current["swmmcalcoptionstype_solvercompatiability_bentleytype"],
                (int)SwmmCompatibilityEnum.CurrentSwmmVersion, DictionaryEntryExStringType.Key));
            list.Add(new DictionaryEntryEx(TextManager.Current["swmmcalcoptionstype_solvercompatiability_epatype"],
                (int) SwmmCompatibilityEnum.SWMM_5_1, DictionaryEntryExStringType.Key));

            return list;
        }

        /// <summary>
        /// Fills Libraries (source file name shown, library Guid string stored) and ReferenceMap
        /// (library Guid string mapped to the curve entries that fit the group). The lists are
        /// built only when ReferenceMap is null. If it is already set, both lists are left
        /// unchanged.
        /// </summary>
        private void CreateLibraryAndReferenceLists(int stormEventGroupID)
        {
            // A group ID of 0 means no storm event group is chosen. In that case both lists are
            // set empty and no library is read.
            if (stormEventGroupID == 0)
            {
                Libraries = new ArrayList();
                ReferenceMap =
                DictionaryLibrary.NewDictionary<string, IList>(0);
                return;
            }

            IDomainDataSet ds = DomainProject.DomainDataSet;
            ISupportElementManager sem = ds.SupportElementManager((int)SupportElementType.StormEventGroup);
            IField stormEventGroupType = sem.SupportElementField("StormEventGroupType");
            // The group's type is read once and decides, in the filter below, which curve types
            // are excluded.
            StormEventGroupTypeEnum set = (StormEventGroupTypeEnum)stormEventGroupType.GetValue(stormEventGroupID);

            // Fetches every DimensionlessRainfallCurve library for the current product.
            EngineeringLibraryCollection listAvailableLibraries =
                EngineeringLibraryService.EngineeringLibraries("DimensionlessRainfallCurve",
                    (HmiProductBeta)ApplicationModel.Description.HmiProduct);

            if (ReferenceMap == null)
            {
                ReferenceMap =
                    DictionaryLibrary.NewDictionary<string, IList>(listAvailableLibraries.Count);
                // The empty-Guid key is added with an empty list and is never removed, so the
                // default ProfileLibrary value always has an entry.
                ReferenceMap.Add(Guid.Empty.ToString(), new ArrayList());
                List<int> removeItems = new List<int>(listAvailableLibraries.Count);
                for (int i = 0; i < listAvailableLibraries.Count; i++)
                {
                    IEngineeringLibrary engineeringLibrary = listAvailableLibraries[i];
                    // The ContainsKey check stops a second library with the same Guid from
                    // throwing on Add. Its curves then go into the list that already exists.
                    if (!ReferenceMap.ContainsKey(engineeringLibrary.Guid.ToString()))
                    {
                        ReferenceMap.Add(engineeringLibrary.Guid.ToString(), new ArrayList());
                    }

                    ModelingElementCollection mec = engineeringLibrary.Elements();
                    for (int j = 0; j < mec.Count; j++)
                    {
                        if (mec[j] is IEngineeringReference)
                        {
                            IField timeDataType = (mec[j] as IEngineeringReference).EngineeringReferenceField("TimeDataType");
                            // Reads each reference's curve type by its ID. Only
                            // IEngineeringReference elements are considered.
                            DimensionlessRainfallCurveType rt = (DimensionlessRainfallCurveType) timeDataType.GetValue((mec[j] as IEngineeringReference).Id);

                            bool shouldBeAdded = true;
                            if (set == StormEventGroupTypeEnum.SyntheticProportional ||
                                set == StormEventGroupTypeEnum.SyntheticSCSType2)
                            {
                                if (rt == DimensionlessRainfallCurveType.SCSType1)
                                {
                                    shouldBeAdded = false;
                                }
                            }
                            else if (set == StormEventGroupTypeEnum.SyntheticProportionalType1 && rt == DimensionlessRainfallCurveType.SCSType2)
                            {
                                shouldBeAdded = false;
                            }

                            if (shouldBeAdded)
                            {
                                // Each kept curve becomes an entry that shows its label and stores
                                // its Guid string.
                                ReferenceMap[engineeringLibrary.Guid.ToString()].Add(
                                    new DictionaryEntryEx(((IEngineeringReference)mec[j]).Label, ((IEngineeringReference)mec[j]).Guid.ToString(),
                                                              DictionaryEntryExStringType.Key));
                            }
                        }
                    }

                    // A library left with no usable curves is removed from the map, and its index
                    // is recorded so it can also be dropped from the library list.
                    if (ReferenceMap[engineeringLibrary.Guid.ToString()].Count == 0)
                    {
                        ReferenceMap.Remove(engineeringLibrary.Guid.ToString());
                        removeItems.Add(i);
                    }
                }

                // Indices are removed from highest to lowest so that earlier removals do not shift
                // later ones. Removing 1 and 3 from five items in ascending order would, after 1
                // is gone, remove what was originally item 4.
                removeItems.Sort();
                removeItems.Reverse();
                foreach (int r in removeItems)
                {
                    listAvailableLibraries.RemoveAt(r);
                }

                Libraries = new ArrayList();
                for (int li = 0; li < listAvailableLibraries.Count; li++)
                {
                    IEngineeringLibrary library = listAvailableLibraries[li];

                    // Only libraries whose source is available appear in the pick list. Their
                    // entries in ReferenceMap stay in place even when they are not listed.
                    if (library.IsSourceAvailable())
                    {
                        Libraries.Add(new DictionaryEntryEx(Path.GetFileName(library.Source), library.Guid.ToString(), DictionaryEntryExStringType.Key));
                    }
                }

            }

        }
        
		/// <summary>
		/// Set while Solvers_ValueSet is committing, so a nested call to that handler does nothing.
		/// </summary>
		private bool Committing { get; set; }

		private IApplicationModel ApplicationModel { get; set; }

		/// <summary>
		/// Resolves the current project on every access, so it follows any project change in the
		/// application model.
		/// </summary>
		private IDomainProject DomainProject
		{
            get { return (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject; }
		}

		private IDomainDataSet DomainDataSet
		{
			get { return DomainProject.DomainDataSet; }
		}

		/// <summary>
		/// Choice list for ProfileLibrary. It is null between RefreshAvailableStormEventProfiles
		/// clearing it and the rebuild.
		/// </summary>
		protected IList Libraries { get; set; }
		/// <summary>
		/// Maps a library Guid string to its usable curve entries. Null means the lists must be
		/// rebuilt.
		/// </summary>
		protected IDictionary<string, IList> ReferenceMap { get; set; }

		/// <summary>
		/// The organization, storm event type and solver lists are built from their enumerations
		/// through the choice list factory.
		/// </summary>
		private IList GetOrgChoices(IFieldDefinition aifd, int aintIdOrPosition)
		{
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(ScenarioOrganizationType));
		}

        private IList GetStormDepthTypes(IFieldDefinition afd, int aintIdoRPosition)
		{
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(StormEventDepthTypeEnum));
		}

        private IList GetStormEventTypes(IFieldDefinition aifd, int aintIdOrPosition)
		{
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(ScenarioWizardStormEventGroupType));
		}

        private IList GetSolvers(IFieldDefinition aifd, int aintIdOrPosition)
        {
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(ScenarioWizardSolverType));
        }

        /// <summary>
        /// Commits the new solver value, then resets the view at the current position. The flag
        /// blocks re-entry, and the finally block clears it even if Commit throws.
        /// </summary>
        private void Solvers_ValueSet(object sender, EventArgs e)
        {
            if (!Committing)
            {
                Committing = true;
                try
                {
                    Commit();
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
                                                             new ArrayList(new[] { Position })));
                }
                finally
                {
                    Committing = false;
                }
            }
        }

        /// <summary>
        /// Locks the depth type field exactly when the bound storm event group type equals
        /// Synthetic. Any other type leaves it editable.
        /// </summary>
        private bool GetStormDepthTypeReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IBindingFieldDefinition stormEventGroupTypeBinding = BindingFieldDefinitionNamed("StormEventGroupType");

            return ((int)stormEventGroupTypeBinding.Value == (int)StormEventGroupTypeEnum.Synthetic);
        }

        /// <summary>
        /// Lists storm event groups from the data set, excluding three group type values, one of
        /// which is Synthetic. Entries show labels only. The ID collection is disposed once the
        /// choices have been built from it.
        /// </summary>
        private IList HandleStormEventGroupList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IField stormEventGroupType = sem.SupportElementField("StormEventGroupType");

            FilterContextCollection fcc = new FilterContextCollection();
            fcc.Add(stormEventGroupType, ComparisonOperator.NotEqualTo, 5);
            fcc.Add(stormEventGroupType, ComparisonOperator.NotEqualTo, (int)StormEventGroupTypeEnum.Synthetic);
            fcc.Add(stormEventGroupType, ComparisonOperator.NotEqualTo, 7);
            using (IHmIDDelayedCollection hmidc = sem.SelectElementIDs(new SortContextCollection(), fcc))
            {
                ModelingElementManagerWrapper memw = new ModelingElementManagerWrapper((HmIDCollection)hmidc, sem, true, null, ElementIdentifierFormat.LabelOnly);
                return memw.AvailableChoices(aifd, aintIdOrPosition);
            }
        }

	    /// <summary>
	    /// Only sets the settings-changed flag on the element's climate change manager. It does not
	    /// read or check the new value.
	    /// </summary>
	    private void ConsiderClimateChange_ValueSet(object sender, EventArgs e)
	    {
	        ScenarioWizard.ClimateChangeManager.SettingsChanged = true;
	    }

        /// <summary>
        /// Returns the cached list as it is. It stays empty until a nonzero storm event group ID
        /// has been passed to CreateLibraryAndReferenceLists.
        /// </summary>
        private IList GetLibraries(IFieldDefinition aifd, int aintIdOrPosition)
        {
            return Libraries;
        }


        private IList GetProfiles(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (aintIdOrPosition == -1)
            {
                ArrayList al = new ArrayList();
                foreach (KeyValuePair<string, IList> pair in ReferenceMap)
                {
                    al.AddRange(pair.Value);
                }
                return al;
            }
            IPositioningFieldDefinition ipfd = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
            string uid = (string)ipfd.GetValueAt(aintIdOrPosition);
            if (uid == null)
            {
                uid = string.Empty;
            }
            if (ReferenceMap.ContainsKey(uid))
            {
                return ReferenceMap[uid];
            }
            return new ArrayList();
        }

        /// <summary>
        /// Opens the library dialog limited to library nodes of DimensionlessRainfallCurve, with
        /// checkboxes, batch import and library refresh turned off.
        /// </summary>
        private void BrowseLibrary()
        {
            EngineeringLibrariesForm form =
                new EngineeringLibrariesForm(ApplicationModel, true, "DimensionlessRainfallCurve",
                                             new[] {EngineeringLibraryExplorerTreeNodeType.Library}, false);
            form.RefreshLibraries = false;
            form.SupportsBatchLibraryImport = false;
            form.UseCheckboxes = false;
            try
            {
                // The result is written only when the dialog returns OK and an element is
                // selected. Cancelling leaves ProfileLibrary unchanged.
                if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK &&
                    form.SelectedEngineeringElement != null)
                {
                    // Stores the selected library's Guid string at the current position, the same
                    // format that the Libraries entries use.
                    IPositioningFieldDefinition ipfd = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
                    ipfd.SetValueAt(Position, form.SelectedEngineeringLibrary.Guid.ToString());
                }
            }
            finally
            {
                // Disposing in finally releases the dialog even when showing it or setting the
                // value throws.
                form.Dispose();
            }
        }

        /// <summary>
        /// The minimum interval is editable only while SpecifyMinimumTimeInterval is true. That
        /// flag's ValueSet handler makes views ask this again.
        /// </summary>
        private bool GetIntervalReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IBindingFieldDefinition specifyMinimumTimeInterval = BindingFieldDefinitionNamed("SpecifyMinimumTimeInterval");

            return !(bool)specifyMinimumTimeInterval.Value;
        }

        #endregion
	}
}
