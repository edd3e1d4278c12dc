/*
 * Fills a scenario wizard's scenario-creator table with one row per storm case picked from IDF
 * data, and defines the profile element and list manager that feed it. AutoFill ticks the
 * return-event cells for each used duration and return period, clears the creator, reads the storm
 * event group type and hands off to one of two builders. The non-Aussie builder walks profiles,
 * IDF rows and ticked columns. The Aussie builder walks profiles alone, taking its IDF cell from
 * each profile's indices and expanding library folders into their time-type references. Both pass
 * each case through ConsiderClimateChange into AddScenarioForClimateChange, which appends and
 * fills one creator row.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.StormSewer.Support.StormEvents;

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    /// <summary>
    /// Holds the data set and product given at construction; AutoFill can be called repeatedly
    /// because it clears the creator rows each time before adding new ones.
    /// </summary>
    public class ScenarioWizardAutoFiller
    {
        /// <summary>
        /// Product is used only to open engineering libraries in the Aussie branch, while the data
        /// set supplies the field that reads the storm event group type.
        /// </summary>
        public ScenarioWizardAutoFiller(IDomainDataSet domainDataSet, HmiProductBeta product)
		{
            DomainDataSet = domainDataSet;
            Product = product;
		}

        /// <summary>
        /// Marks the autofill grid from the wizard's duration and return-event choices, empties the
        /// scenario creator, then rebuilds its rows with the builder that matches the wizard's
        /// storm event group type.
        /// </summary>
        public void AutoFill(ScenarioWizard scenarioWizard, IIDFAutoFillCollectionFieldListManager autoFillCollection)
        {
            FieldCollection returnColumns = autoFillCollection.Columns();

            // Rows of the autofill grid follow DurationManager order and its columns follow
            // ReturnEventManager order, so cell (i, j) is ticked only when both elements are
            // marked Use. Cells are only ever set to true here, so a cell ticked earlier stays
            // ticked even when either element is unused.
            for (int i = 0; i < scenarioWizard.DurationManager.Count; i++)
            {
                DurationElement durationElement = (DurationElement)scenarioWizard.DurationManager.Elements()[i];
                if (durationElement.Use)
                {
                    for (int j = 0; j < scenarioWizard.ReturnEventManager.Count; j++)
                    {
                        ReturnPeriodElement returnPeriodElement = (ReturnPeriodElement)scenarioWizard.ReturnEventManager.Elements()[j];
                        if (returnPeriodElement.Use)
                        {
                            ((IEditField)returnColumns[j]).SetValue(i, true);
                        }
                    }
                }
            }

            // Existing creator rows are removed from index 0 until none remain, so each call
            // replaces earlier results rather than appending to them.
            while (scenarioWizard.ScenarioCreator.Count > 0)
            {
                scenarioWizard.ScenarioCreator.Delete(0);
            }
            // The group type is read for the wizard's StormEventGroupID; only Aussie takes the
            // profile-driven path, and every other value takes the grid-driven path.
            IField eventGroupTypeField = DomainDataSet.FieldManager.SupportElementField("StormEventGroupType", (int)SupportElementType.StormEventGroup);
            StormEventGroupTypeEnum type = (StormEventGroupTypeEnum)eventGroupTypeField.GetValue(scenarioWizard.StormEventGroupID);
            if (type != StormEventGroupTypeEnum.Aussie)
            {
                // This runs after the ticking loop above because it reads those same columns to
                // decide which cases become rows.
                ProcessNonAustraliaSettings(scenarioWizard, autoFillCollection, returnColumns);
            }
            else
            {
                ProcessAustraliaSettings(scenarioWizard, autoFillCollection);
            }
            
        }

        /// <summary>
        /// Adds rows for each combination of profile, IDF row and ticked return-event column.
        /// Example: 2 profiles and a grid with 3 rows in which 2 cells are ticked give 2 × 2 = 4
        /// rows while the climate-change flag is cleared.
        /// </summary>
        private void ProcessNonAustraliaSettings(ScenarioWizard scenarioWizard, IIDFAutoFillCollectionFieldListManager autoFillCollection, FieldCollection columns)
        {
            // Creator fields are fetched once by name and given fixed working units, so the values
            // written into them later for every row are taken in the units set here.
            IEditField creatorReturnPeriodField = (IEditField)scenarioWizard.ScenarioCreator.Field("ReturnPeriod");
            ((IUnitizedField)(creatorReturnPeriodField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)274;
            IEditField creatorDepthField = (IEditField)scenarioWizard.ScenarioCreator.Field("Depth");
            ((IUnitizedField)(creatorDepthField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)108;
            IEditField creatorDurationField = (IEditField)scenarioWizard.ScenarioCreator.Field("Duration");
            ((IUnitizedField)(creatorDurationField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)195;
            IEditField profileLibraryField = (IEditField)scenarioWizard.ScenarioCreator.Field("ProfileLibrary");
            IEditField profileField = (IEditField)scenarioWizard.ScenarioCreator.Field("Profile");
            IEditField addClimateChangeField = (IEditField)scenarioWizard.ScenarioCreator.Field("AddClimateChange");
            IEditField climateChangeField = (IEditField)scenarioWizard.ScenarioCreator.Field("ClimateChange");
            ((IUnitizedField)(climateChangeField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)207;
            IEditField returnPeriodIndexField = (IEditField)scenarioWizard.ScenarioCreator.Field("ReturnPeriodIndex");
            IEditField durationIndexField = (IEditField)scenarioWizard.ScenarioCreator.Field("DurationIndex");
            IEditField fixedTimeDurationField = (IEditField)scenarioWizard.ScenarioCreator.Field("FixedTimeCurveDuration");
            IField eventGroupTypeField = DomainDataSet.FieldManager.SupportElementField("StormEventGroupType", (int)SupportElementType.StormEventGroup);
            StormEventGroupTypeEnum type = (StormEventGroupTypeEnum)eventGroupTypeField.GetValue(scenarioWizard.StormEventGroupID);

            // The IDF collection's columns are read with the same index k as the ticked autofill
            // columns, so the two column lists must line up position for position.
            FieldCollection reportColumns = autoFillCollection.IDFCollection.Columns();
            IUnitizedField idfTimeColumn = (IUnitizedField)autoFillCollection.IDFCollection.Field("IDFCurve_IDFTime");
            // The IDF time column is read in a fixed working unit, and its values are passed on as
            // timeInHours.
            idfTimeColumn.WorkingUnitIndex = (UnitConversionManager.UnitIndex)99;

            // The wizard's climate-change flag is saved and cleared for the whole loop, so rows
            // built here go through ConsiderClimateChange with the flag cleared and take its
            // zero-change branch; the finally block restores the saved value even if adding a row
            // throws.
            bool climateChange = scenarioWizard.ConsiderClimateChange;
            scenarioWizard.ConsiderClimateChange = false;
            try
            {
                // for storm profile in scenario wizard
                for (int i = 0; i < scenarioWizard.StormEventProfileManager.Count; i++)
                {
                    StormEventProfileElement profile = (StormEventProfileElement)scenarioWizard.StormEventProfileManager.Elements()[i];

                    for (int j = 0; j < autoFillCollection.Count; j++)
                    {
                        // Row j of the IDF collection supplies the time shared by every column in
                        // that row.
                        double timeInHours = idfTimeColumn.GetDoubleValue(j);

                        for (int k = 0; k < columns.Count; k++)
                        {
                            // Only cells ticked in the autofill grid produce rows; unticked cells
                            // are skipped without reading their depth.
                            bool useStormEvent = (bool)columns[k].GetValue(j);
                            if (useStormEvent)
                            { //foreach return event
                                IUnitizedField idfDepthCollectionField = (IUnitizedField)reportColumns[k];
                                // The working unit is set on every pass before reading, so the
                                // value for row j and column k is read in that unit.
                                idfDepthCollectionField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)110;
                                double depth = idfDepthCollectionField.GetDoubleValue(j);

                                // The product of the read value and the row's time goes forward as
                                // the depth argument; a value of 2 at a time of 0.5 gives 1.0,
                                // which AddScenarioForClimateChange writes into the Depth column.
                                double durationInMinutes = depth * timeInHours;

                                IIDFCollectionField idfCollectionField = (IIDFCollectionField)idfDepthCollectionField;
                                // The column's ReturnEvent becomes the row's return period, and k
                                // and j are stored as its return-period and duration indices; no
                                // library reference or parent is passed, so the row keeps the
                                // profile's own Profile string.
                                double returnEvent = idfCollectionField.ReturnEvent;
                                ConsiderClimateChange(scenarioWizard, creatorReturnPeriodField, creatorDepthField, creatorDurationField, profileLibraryField, profileField, addClimateChangeField, climateChangeField, fixedTimeDurationField, returnPeriodIndexField, durationIndexField,
                                    profile, returnEvent, timeInHours, durationInMinutes, k, j, null, null, Guid.Empty);
                            }
                        }
                    }
                }
            }
            finally
            {
                scenarioWizard.ConsiderClimateChange = climateChange;
            }
        }

        /// <summary>
        /// Builds rows from the profile list alone: each profile carries its own return period,
        /// duration and the indices that pick its IDF cell, so the ticks in the autofill grid are
        /// not consulted here.
        /// </summary>
        private void ProcessAustraliaSettings(ScenarioWizard scenarioWizard, IIDFAutoFillCollectionFieldListManager autoFillCollection)
        {
            IEditField creatorReturnPeriodField = (IEditField)scenarioWizard.ScenarioCreator.Field("ReturnPeriod");
            ((IUnitizedField)(creatorReturnPeriodField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)274;
            IEditField creatorDepthField = (IEditField)scenarioWizard.ScenarioCreator.Field("Depth");
            ((IUnitizedField)(creatorDepthField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)108;
            IEditField creatorDurationField = (IEditField)scenarioWizard.ScenarioCreator.Field("Duration");
            ((IUnitizedField)(creatorDurationField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)195;
            IEditField profileLibraryField = (IEditField)scenarioWizard.ScenarioCreator.Field("ProfileLibrary");
            IEditField profileField = (IEditField)scenarioWizard.ScenarioCreator.Field("Profile");
            IEditField addClimateChangeField = (IEditField)scenarioWizard.ScenarioCreator.Field("AddClimateChange");
            IEditField climateChangeField = (IEditField)scenarioWizard.ScenarioCreator.Field("ClimateChange");
            ((IUnitizedField)(climateChangeField)).WorkingUnitIndex = (UnitConversionManager.UnitIndex)207;
            IEditField returnPeriodIndexField = (IEditField)scenarioWizard.ScenarioCreator.Field("ReturnPeriodIndex");
            IEditField durationIndexField = (IEditField)scenarioWizard.ScenarioCreator.Field("DurationIndex");
            IEditField fixedTimeDurationField = (IEditField)scenarioWizard.ScenarioCreator.Field("FixedTimeCurveDuration");
            IField eventGroupTypeField = DomainDataSet.FieldManager.SupportElementField("StormEventGroupType", (int)SupportElementType.StormEventGroup);
            StormEventGroupTypeEnum type = (StormEventGroupTypeEnum)eventGroupTypeField.GetValue(scenarioWizard.StormEventGroupID);

            FieldCollection reportColumns = autoFillCollection.IDFCollection.Columns();
            IUnitizedField idfTimeColumn = (IUnitizedField)autoFillCollection.IDFCollection.Field("IDFCurve_IDFTime");
            idfTimeColumn.WorkingUnitIndex = (UnitConversionManager.UnitIndex)99;

            bool climateChange = scenarioWizard.ConsiderClimateChange;
            scenarioWizard.ConsiderClimateChange = false;
            try
            {
                // for storm profile in scenario wizard
                for (int i = 0; i < scenarioWizard.StormEventProfileManager.Count; i++)
                {
                    StormEventProfileElement profile = (StormEventProfileElement)scenarioWizard.StormEventProfileManager.Elements()[i];
                    double returnPeriod = profile.ReturnPeriod; 
                    // Profile durations are in minutes and become hours here;
                    // AddScenarioForClimateChange converts them back, so 30 minutes becomes 0.5
                    // hours and is stored as 30 again.
                    double timeInHours = Unit.Hours.ConvertFrom(profile.Duration, Unit.Minutes);
                    // ReturnPeriodIndex picks the IDF column and DurationIndex picks the row, so
                    // both must be within the collection's bounds.
                    IUnitizedField idfDepthCollectionField = (IUnitizedField)reportColumns[profile.ReturnPeriodIndex];
                    idfDepthCollectionField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)110;
                    double depthInInches = idfDepthCollectionField.GetDoubleValue(profile.DurationIndex);
                    // As in the grid-driven branch, the read value times the time in hours is
                    // passed on as the depth argument.
                    double durationInMinutes = depthInInches * timeInHours;

                    // The library comes from the wizard's ProfileLibrary string, which the Guid
                    // constructor parses and throws on if it is not a valid GUID string; the same
                    // library is opened for every profile.
                    Guid libraryGuid = new Guid(scenarioWizard.ProfileLibrary);
                    int profileID = profile.ProfileID;

                    IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(libraryGuid, Product);
                    // A profile whose ID is not in the library adds no row.
                    if (library.Exists(profileID))
                    {
                        // A direct reference gives exactly one row keyed by its own Guid; any
                        // other element is treated as a container whose descendants are searched.
                        IEngineeringReference reference = library.Element(profileID) as IEngineeringReference;

                        if (reference != null)
                        {
                            AddScenarioCreatorRow(scenarioWizard, creatorReturnPeriodField, creatorDepthField, creatorDurationField, profileLibraryField, profileField, addClimateChangeField, climateChangeField, returnPeriodIndexField, durationIndexField, fixedTimeDurationField,
                              profile, returnPeriod, timeInHours, durationInMinutes, reference, null, Guid.Empty);
                        }
                        else
                        {
                            // Collects the Time-type references below the element, in depth-first
                            // child order.
                            ModelingElementCollection references = GetReferences(library, profile.ProfileID);
                            // Uses the first entry as Parent. A folder with no variable-interval
                            // references under it adds no rows.
                            Guid parentGuid = references.Count > 0 ? ((IEngineeringReference)references[0]).Guid : Guid.Empty;
                            // Every row from this container gets the same Parent value, including
                            // the row for the first reference itself.
                            IEditField parentField = (IEditField)scenarioWizard.ScenarioCreator.Field("Parent");
                            for (int j = 0; j < references.Count; j++)
                            {
                                reference = (IEngineeringReference)references[j];
                                AddScenarioCreatorRow(scenarioWizard, creatorReturnPeriodField, creatorDepthField, creatorDurationField, profileLibraryField, profileField, addClimateChangeField, climateChangeField, returnPeriodIndexField, durationIndexField, fixedTimeDurationField,
                                    profile, returnPeriod, timeInHours, durationInMinutes, reference, parentField, parentGuid);
                            }
                        }
                    }
                }
            }
            finally
            {
                scenarioWizard.ConsiderClimateChange = climateChange;
            }
        }

        /// <summary>
        /// Passes the profile's own ReturnPeriodIndex and DurationIndex as the row indices, so
        /// Aussie rows record which IDF cell their depth came from.
        /// </summary>
        private void AddScenarioCreatorRow(ScenarioWizard scenarioWizard, IEditField creatorReturnPeriodField, IEditField creatorDepthField, IEditField creatorDurationField, IEditField profileLibraryField, IEditField profileField, IEditField addClimateChangeField, IEditField climateChangeField,
            IEditField returnPeriodIndexField, IEditField durationIndexField, IEditField fixedTimeDurationField, StormEventProfileElement profile, double returnPeriod, double timeInHours, double depthInInches, IEngineeringReference reference, IEditField parentField, Guid parentGuid)
        {
            ConsiderClimateChange(scenarioWizard, creatorReturnPeriodField, creatorDepthField, creatorDurationField, profileLibraryField, profileField, addClimateChangeField, climateChangeField, fixedTimeDurationField, returnPeriodIndexField, durationIndexField, profile, returnPeriod, timeInHours, depthInInches, profile.ReturnPeriodIndex, profile.DurationIndex, reference, parentField, parentGuid);
        }

        /// <summary>
        /// Recursively gathers references under profileID: reference children are kept only when
        /// their TimeDataType is Time, and every non-reference child is descended into, so nested
        /// folders are flattened in child order.
        /// </summary>
        private ModelingElementCollection GetReferences(IEngineeringLibrary library, int profileID)
        {
            ModelingElementCollection children = library.ChildrenOfElement(profileID);
            ModelingElementCollection references = new ModelingElementCollection();

            foreach (IModelingElement absChild in children)
            {
                ITreeElement child = absChild as ITreeElement;
                if (child is IEngineeringReference)
                {
                    IField timeType = library.EngineeringLibraryField("TimeDataType");
                    DimensionlessRainfallCurveType dataType = (DimensionlessRainfallCurveType)timeType.GetValue(child.Id);
                    if (dataType == DimensionlessRainfallCurveType.Time)
                    {
                        references.Add(child);
                    }
                }
                else
                {
                    references.AddRange(GetReferences(library, child.Id));
                }
            }

            return references;
        }

        /// <summary>
        /// Fans one case out into creator rows: one row per ClimateChangeManager element when the
        /// wizard flag is set, otherwise a single row built from a fresh element with a change of
        /// 0. With the flag set and an empty manager, no row is added.
        /// </summary>
        private void ConsiderClimateChange(ScenarioWizard scenarioWizard, IEditField creatorReturnPeriodField, IEditField creatorDepthField, IEditField creatorDurationField, IEditField profileLibraryField, IEditField profileField, IEditField addClimateChangeField, IEditField climateChangeField,
            IEditField fixedTimeDurationField, IEditField returnPeriodIndexField, IEditField durationIndexField, StormEventProfileElement profile, double returnPeriod, double timeInHours, double depthInInches, int returnPeriodIndex, int durationIndex, IEngineeringReference reference, IEditField parentField, Guid parentGuid)
        {
            if (scenarioWizard.ConsiderClimateChange)
            {
                for (int i = 0; i < scenarioWizard.ClimateChangeManager.Count; i++)
                {
                    ClimateChangeElement cc = (ClimateChangeElement)scenarioWizard.ClimateChangeManager.Elements()[i];
                    AddScenarioForClimateChange(scenarioWizard, creatorReturnPeriodField, creatorDepthField, creatorDurationField, profileLibraryField, profileField, addClimateChangeField, climateChangeField, fixedTimeDurationField, returnPeriodIndexField, durationIndexField, profile, returnPeriod, timeInHours, depthInInches, returnPeriodIndex, durationIndex, reference, parentField, parentGuid, cc);
                }
            }
            else
            {
                // The zero value makes AddScenarioForClimateChange write false to AddClimateChange
                // and 0 to ClimateChange.
                ClimateChangeElement cc = new ClimateChangeElement();
                cc.ClimateChange = 0;
                AddScenarioForClimateChange(scenarioWizard, creatorReturnPeriodField, creatorDepthField, creatorDurationField, profileLibraryField, profileField, addClimateChangeField, climateChangeField, fixedTimeDurationField, returnPeriodIndexField, durationIndexField, profile, returnPeriod, timeInHours, depthInInches, returnPeriodIndex, durationIndex, reference, parentField, parentGuid, cc);
            }
        }

        /// <summary>
        /// Appends one creator row and fills it; Add returns the new row's index, which every
        /// SetValue below targets.
        /// </summary>
        private void AddScenarioForClimateChange(ScenarioWizard scenarioWizard, IEditField creatorReturnPeriodField, IEditField creatorDepthField, IEditField creatorDurationField, IEditField profileLibraryField, IEditField profileField, IEditField addClimateChangeField, IEditField climateChangeField,
            IEditField fixedTimeDurationField, IEditField returnPeriodIndexField, IEditField durationIndexField, StormEventProfileElement profile, double returnPeriod, double timeInHours, double depthInInches, int returnPeriodIndex, int durationIndex, IEngineeringReference reference, IEditField parentField, Guid parentGuid, ClimateChangeElement cc)
        {
            int row = scenarioWizard.ScenarioCreator.Add();
            creatorReturnPeriodField.SetValue(row, returnPeriod);
            returnPeriodIndexField.SetValue(row, returnPeriodIndex);
            creatorDepthField.SetValue(row, depthInInches);
            // Duration arrives in hours and is written back in minutes, so 1.5 hours is stored as
            // 90.
            creatorDurationField.SetValue(row, Unit.Minutes.ConvertFrom(timeInHours, Unit.Hours));
            durationIndexField.SetValue(row, durationIndex);
            profileLibraryField.SetValue(row, profile.ProfileLibrary);
            // A library reference's Guid takes the place of the profile's Profile string whenever
            // a reference is given.
            profileField.SetValue(row, reference != null ? reference.Guid.ToString() : profile.Profile);
            fixedTimeDurationField.SetValue(row, profile.FixedTimeCurveDuration);
            // AddClimateChange is true only for a strictly positive change; zero or negative
            // values give false, while the value itself is still stored.
            addClimateChangeField.SetValue(row, cc.ClimateChange > 0);
            climateChangeField.SetValue(row, cc.ClimateChange);
            // Parent is written only when both a field and a non-empty Guid are supplied, which
            // within this class happens only for rows built from a library container.
            if (parentField != null && parentGuid != Guid.Empty)
            {
                parentField.SetValue(row, parentGuid.ToString());
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get; set;
        }
        private HmiProductBeta Product
        {
            get; set;
        }
    }

    /// <summary>
    /// Plain data for one storm profile choice; Profile and ProfileLibrary start as the empty-Guid
    /// string and are never null, since their setters replace null with that string.
    /// </summary>
    public class StormEventProfileElement
    {
        public StormEventProfileElement()
        {
            ProfileLibrary = Guid.Empty.ToString();
            Profile = Guid.Empty.ToString();
        }
        public string ReturnEvent
        {
            get; set;
        }
        public double ReturnPeriod
        {
            get; set;
        }
        public double Duration
        {
            get; set;
        }
        private string _profileLibrary;
        public string ProfileLibrary
        {
            get
            {
                return _profileLibrary;
            }
            set
            {
                _profileLibrary = value;
                // Null is normalised to the empty-Guid string so later string comparisons on this
                // value never meet null.
                if (_profileLibrary == null)
                {
                    _profileLibrary = Guid.Empty.ToString();
                }
            }
        }
        private string _profile;

        public string Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                _profile = value;
                // GetUniqueStormEventProfiles compares Profile with the empty-Guid string to
                // decide whether to expand ProfileID instead, which is why null is normalised
                // here.
                if (_profile == null)
                {
                    _profile = Guid.Empty.ToString();
                }
            }
        }
        private int _profileID;
        /// <summary>
        /// Library element ID used when Profile holds the empty-Guid string; the Aussie builder
        /// also looks it up in the library to find references.
        /// </summary>
        public int ProfileID
        {
            get
            {
                return _profileID;
            }
            set
            {
                _profileID = value;
            }
        }
        public double FixedTimeCurveDuration
        {
            get; set;
        }
        /// <summary>
        /// Column index into the IDF collection, paired with DurationIndex as the row index.
        /// </summary>
        public int ReturnPeriodIndex
        {
            get; set;
        }
        public int DurationIndex
        {
            get; set;
        }
    }

    /// <summary>
    /// Selectable list of StormEventProfileElement whose six fields are built when the manager is
    /// constructed.
    /// </summary>
    public class StormEventProfileElementManager : SelectableObjectListManagerBase
    {
        public StormEventProfileElementManager()
        {
            InitializeFields();
        }

        /// <summary>
        /// Returns a new manager in which each profile string appears once. Profiles with a set
        /// Profile are kept as given; one holding the empty-Guid string is replaced by the
        /// references found under its ProfileID, and each ID is expanded once. Example: entries A,
        /// A and an ID 7 whose folder holds A and B yield A then B.
        /// </summary>
        public StormEventProfileElementManager GetUniqueStormEventProfiles(IEngineeringLibrary library, HmiProductBeta product)
        {
            StormEventProfileElementManager filteredManager = new StormEventProfileElementManager();
            // One dictionary holds both profile strings and ProfileID strings as keys, so the same
            // ID seen twice is expanded only once.
            IDictionary<string, string> uniqueProfiles = DictionaryLibrary.NewDictionary<string, string>(this.Count);

            foreach (StormEventProfileElement profile in this.Elements())
            {
                if (profile.Profile != Guid.Empty.ToString())
                {
                    if (!uniqueProfiles.ContainsKey(profile.Profile))
                    {
                        uniqueProfiles.Add(profile.Profile, profile.Profile);
                        filteredManager.Add(profile);
                    }
                }
                else if (!uniqueProfiles.ContainsKey(profile.ProfileID.ToString()))
                {
                    uniqueProfiles.Add(profile.ProfileID.ToString(), profile.Profile);
                    // Expanded entries carry only their library and profile Guids; return period,
                    // duration and indices stay at their defaults.
                    List<StormEventProfileElement> profilesUnderProfile = new List<StormEventProfileElement>(GetProfiles(library, profile.ProfileID));
                    foreach (StormEventProfileElement subProfile in profilesUnderProfile)
                    {
                        if (!uniqueProfiles.ContainsKey(subProfile.Profile))
                        {
                            uniqueProfiles.Add(subProfile.Profile, subProfile.Profile);
                            filteredManager.Add(subProfile);
                        }
                    }
                }
            }

            return filteredManager;
        }

        /// <summary>
        /// Lists profiles for an element: the element itself when it is a reference, without a
        /// TimeDataType check, followed by the Time-type references found recursively among its
        /// children. Children are listed whether or not the element itself exists.
        /// </summary>
        private List<StormEventProfileElement> GetProfiles(IEngineeringLibrary library, int profileID)
        {
            List<StormEventProfileElement> profiles = new List<StormEventProfileElement>();

            if (library.Exists(profileID))
            {
                IModelingElement profile = library.Element(profileID);
                if (profile is IEngineeringReference)
                {
                    StormEventProfileElement newProfile = new StormEventProfileElement();
                    // The library's Guid is stored on each entry so expanded profiles point back
                    // to the library they were found in.
                    newProfile.ProfileLibrary = library.Guid.ToString();
                    newProfile.Profile = ((IEngineeringReference)profile).Guid.ToString();
                    profiles.Add(newProfile);
                }
            }

            ModelingElementCollection children = library.ChildrenOfElement(profileID);
            foreach (IModelingElement absChild in children)
            {
                ITreeElement child = absChild as ITreeElement;
                if (child is IEngineeringReference)
                {
                    IField timeType = library.EngineeringLibraryField("TimeDataType");
                    DimensionlessRainfallCurveType dataType = (DimensionlessRainfallCurveType)timeType.GetValue(child.Id);
                    if (dataType == DimensionlessRainfallCurveType.Time)
                    {
                        StormEventProfileElement newProfile = new StormEventProfileElement();
                        newProfile.ProfileLibrary = library.Guid.ToString();
                        newProfile.Profile = ((IEngineeringReference)child).Guid.ToString();
                        profiles.Add(newProfile);
                    }
                }
                else
                {
                    // Non-reference children are descended into, which flattens nested folders in
                    // child order.
                    profiles.AddRange(GetProfiles(library, child.Id));
                }
            }

            return profiles;
        }

        public HmIDCollection GetFilteredIDs()
        {
            return this.GetElementIDs();
        }

        public override FieldCollection SupportedFields()
        {
            return Fields;
        }

        public IField Field(string name)
        {
            // Looks up a field by the Name it was registered under in InitializeFields; only those
            // six names are present in the map.
            return FieldMap[name];
        }

        public override void Delete(int aiIndex)
        {
            base.Delete(aiIndex);
        }

        /// <summary>
        /// Deletes from the front until the list is empty, going through the Delete override.
        /// </summary>
        public void Reset()
        {
            while (Count > 0)
            {
                Delete(0);
            }
        }

        public override Type ElementType
        {
            get { return typeof(StormEventProfileElement); }
        }

        /// <summary>
        /// With exactly one StormEventProfileElement argument, builds a field-by-field copy of it;
        /// any other arguments give a blank element.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs != null && aarrayArgs.Length == 1 && aarrayArgs[0] is StormEventProfileElement)
            {
                StormEventProfileElement copy = (StormEventProfileElement)aarrayArgs[0];
                StormEventProfileElement newElement = new StormEventProfileElement();
                newElement.Duration = copy.Duration;
                newElement.DurationIndex = copy.DurationIndex;
                newElement.FixedTimeCurveDuration = copy.FixedTimeCurveDuration;
                newElement.Profile = copy.Profile;
                newElement.ProfileLibrary = copy.ProfileLibrary;
                newElement.ReturnEvent = copy.ReturnEvent;
                newElement.ReturnPeriod = copy.ReturnPeriod;
                newElement.ReturnPeriodIndex = copy.ReturnPeriodIndex;
                newElement.ProfileID = copy.ProfileID;

                return newElement;
            }

            return new StormEventProfileElement();
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }



        /// <summary>
        /// Builds each field definition, wraps it in a list attribute model bound to this manager
        /// and a property name, and registers it both in Fields and in FieldMap under the model's
        /// Name. The null check means the set is built only once per manager instance.
        /// </summary>
        private void InitializeFields()
        {
            if (Fields == null)
            {
                Fields = new FieldCollection(7);
                FieldMap = DictionaryLibrary.NewDictionary<string, IField>(7);
                Syrofen.Framework.Manager.IAttributeDefinition attributeDefinition;
                IField loaderList;

                attributeDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("ProfileLibrary", typeof(string), string.Empty, Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "ScenarioCreator_ProfileLibrary", string.Empty, string.Empty, Guid.Empty);
                loaderList = new Framework.Manager.ObjectListAttributeModel(attributeDefinition, this, "ProfileLibrary");
                Fields.Add(loaderList);
                FieldMap.Add(loaderList.Name, loaderList);

                attributeDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("Profile", typeof(string), string.Empty, Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "ScenarioCreator_Profile", string.Empty, string.Empty, Guid.Empty);
                loaderList = new Syrofen.StormSewerProduct.Adapting.Tools.Analysis.Wizard.SelectableObjectListAttributeModel(attributeDefinition, this, "Profile", FieldDataType.Text);
                Fields.Add(loaderList);
                FieldMap.Add(loaderList.Name, loaderList);

                // ProfileID is an integer field with a default of 0 and no choice list.
                attributeDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("ProfileID", typeof(int), string.Empty, Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "ScenarioCreator_Profile", string.Empty, string.Empty, 0);
                loaderList = new Syrofen.StormSewerProduct.Adapting.Tools.Analysis.Wizard.SelectableObjectListAttributeModel(attributeDefinition, this, "ProfileID", FieldDataType.Integer);
                Fields.Add(loaderList);
                FieldMap.Add(loaderList.Name, loaderList);

                // The numeric fields carry a unit, minutes or years, so their models are unitized.
                attributeDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("FixedTimeCurveDuration", typeof(double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.General), Unit.Minutes, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "ScenarioCreator_FixedTimeCurveDuration", string.Empty, string.Empty, 0.0);
                loaderList = new Syrofen.Framework.Manager.UnitizedObjectListAttributeModel(attributeDefinition, this, "FixedTimeCurveDuration");
                Fields.Add(loaderList);
                FieldMap.Add(loaderList.Name, loaderList);

                attributeDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("ReturnPeriod", typeof(double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Depth), Unit.Years, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "ScenarioCreator_ReturnPeriod", string.Empty, string.Empty, 0.0);
                loaderList = new Syrofen.Framework.Manager.UnitizedObjectListAttributeModel(attributeDefinition, this, "ReturnPeriod");
                Fields.Add(loaderList);
                FieldMap.Add(loaderList.Name, loaderList);

                attributeDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("Duration", typeof(double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.General), Unit.Minutes, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "ScenarioCreator_Duration", string.Empty, string.Empty, 0.0);
                loaderList = new Syrofen.Framework.Manager.UnitizedObjectListAttributeModel(attributeDefinition, this, "Duration");
                Fields.Add(loaderList);
                FieldMap.Add(loaderList.Name, loaderList);
            }
        }

        private FieldCollection Fields
        {
            get; set;
        }

        private IDictionary<string, IField> FieldMap
        {
            get; set;
        }

        public bool SettingsChanged
        {
            get; set;
        }
    }
}
