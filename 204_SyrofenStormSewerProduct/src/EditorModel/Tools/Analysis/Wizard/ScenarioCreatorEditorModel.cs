/*
 * Edits one scenario creator element: a rainfall curve library and a profile within it, a climate
 * change toggle with a percentage, and a fixed time curve duration. At construction it builds
 * ReferenceMap, which maps a library guid string to profile entries filtered by the storm event
 * group's type, and the Libraries list of libraries whose source is available. The choice
 * delegates read these lists. The selected library decides which profiles are offered and whether
 * the profile is editable. Setting a profile commits the element, copies a design storm curve's
 * stop time into the duration, commits again and reports the row as modified.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{

  public class ScenarioCreatorEditorModel : SingleElementEditorModelBase
  {

    #region Construction and Destruction

    public ScenarioCreatorEditorModel(IApplicationModel applicationModel, NumericPresentationManager anpm,
      object aoElement, int stormEventGroupID)
      : base("ScenarioCreatorEditorModel", anpm, aoElement)
    {
      // Must be set before the list building below, which reads the project and product through
      // ApplicationModel.
      ApplicationModel = applicationModel;
      CreateLibraryAndReferenceLists(stormEventGroupID);
    }
    #endregion

    #region Private properties

    private IApplicationModel ApplicationModel
    { get; set; }

    private IList Libraries
    { get; set; }

    /// <summary>
    /// Keys are library guid strings. The Guid.Empty key always maps to an empty list, so an
    /// unselected library yields no profiles.
    /// </summary>
    private IDictionary<string, IList> ReferenceMap
    { get; set; }

    /// <summary>
    /// Stops Profile_ValueSet from running again while its own Commit calls are in progress.
    /// </summary>
    private bool Committing
    { get; set; }

    #endregion

    #region Private functions

    /// <summary>
    /// Opens the engineering libraries dialog limited to curve nodes. On OK with an element
    /// selected, it writes the library guid and the element guid, as strings, into the current
    /// Position. Both the library field and the profile field offer this command.
    /// </summary>
    private void BrowseLibrary()
    {
      Syrofen.Framework.Windows.Forms.Forms.EngineeringLibrariesForm elf 
        = new Syrofen.Framework.Windows.Forms.Forms.EngineeringLibrariesForm(ApplicationModel, true, "DimensionlessRainfallCurve",
        new Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Curve }, 
        false);
      elf.RefreshLibraries = false;
      elf.SupportsBatchLibraryImport = false;
      elf.UseCheckboxes = false;
      try
      {

        if ((Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(elf, ApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
          && (elf.SelectedEngineeringElement != null))
        {
          IPositioningFieldDefinition fieldLibrary = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
          IPositioningFieldDefinition fieldProfile = FieldDefinitionNamed("Profile") as IPositioningFieldDefinition;

          // The library is written before the profile, so anything that reads ProfileLibrary while
          // the profile is being set, such as GetProfiles and Profile_ValueSet, sees the new
          // library.
          fieldLibrary.SetValueAt(Position, elf.SelectedEngineeringLibrary.Guid.ToString());
          fieldProfile.SetValueAt(Position, ((IEngineeringReference)elf.SelectedEngineeringElement).Guid.ToString());
        }
      }
      finally
      {
        // Disposed in finally, so the form is released even if the dialog or the writes throw.
        elf.Dispose();
      }
    }

    private IList GetLibraries(IFieldDefinition aifd, int aintIdOrPosition)
    {
      // The same list is returned for every position, because the library choices do not depend on
      // the row.
      return Libraries;
    }

    private IList GetProfiles(IFieldDefinition aifd, int aintIdOrPosition)
    {
      // A position of -1 means no row. Because SupportsNoPositionChoicesDelegate is set, this
      // branch returns profiles from all libraries so that any stored profile can still be
      // resolved.
      if (aintIdOrPosition == -1)
      {
        ArrayList allProfiles = new ArrayList();
        foreach (KeyValuePair<string, IList> pair in ReferenceMap)
        {
          allProfiles.AddRange(pair.Value);
        }
        return allProfiles;
      }

      IPositioningFieldDefinition fieldLibrary = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
      string sGuid = (string)fieldLibrary.GetValueAt(aintIdOrPosition);

      // A null library is treated as an empty string. That string is not a key in ReferenceMap, so
      // it falls through to the empty list.
      if (sGuid == null)
      {
        sGuid = string.Empty;
      }

      if (ReferenceMap.ContainsKey(sGuid))
      {
        return ReferenceMap[sGuid];
      }

      return new ArrayList();
    }
    #endregion

    #region Overrides

    protected override void InitializeFieldDefinitions()
    {
      ChoiceFieldDefinition cfd;

      // A disconnected string attribute that is bound to the element's ProfileLibrary property and
      // defaults to an empty string.
      IEditField fieldProfileLibrary = new ObjectAttributeModel(new DisconnectedAttributeDefinition("ProfileLibrary", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "ScenarioCreator_ProfileLibrary", string.Empty, string.Empty, Guid.Empty),
        Element, "ProfileLibrary");

      cfd = new ScenarioCreatorChoiceFieldDefinition(this, fieldProfileLibrary, fieldProfileLibrary.Name);
      // Choices are DictionaryEntryEx entries, which display the Key (a file name or profile
      // label) and store the Value (a guid string).
      cfd.ChoiceDisplayMember = "Key";
      cfd.ChoiceValueMember = "Value";
      cfd.PickOnly = true;
      cfd.ChoicesDelegate = GetLibraries;
      cfd.SupportsNoPositionChoicesDelegate = true;
      cfd.ExtraEditCommands.Add(new CommandItem("GetLibrary", new SimpleCommand(BrowseLibrary)));
      cfd.DoMapping = false;

      FieldDefinitions.Add(cfd);

      IEditField fieldProfile = new ObjectAttributeModel(new DisconnectedAttributeDefinition("Profile", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "ScenarioCreator_Profile", string.Empty, string.Empty, Guid.Empty),
        Element, "Profile");

      cfd = new ScenarioCreatorChoiceFieldDefinition(this, fieldProfile, fieldProfile.Name);
      cfd.ChoiceDisplayMember = "Key";
      cfd.ChoiceValueMember = "Value";
      cfd.PickOnly = true;
      cfd.ChoicesDelegate = GetProfiles;
      cfd.SupportsNoPositionChoicesDelegate = true;
      cfd.ExtraEditCommands.Add(new CommandItem("GetProfile", new SimpleCommand(BrowseLibrary)));
      cfd.DoMapping = false;
      // The profile stays read-only until a library other than Guid.Empty is chosen.
      cfd.ReadOnlyDelegate = GetProfileReadOnly;
      // Setting a profile runs Profile_ValueSet, which may also fill in FixedTimeCurveDuration.
      cfd.ValueSet += Profile_ValueSet;

      FieldDefinitions.Add(cfd);

      // Boolean toggle, false by default, that controls whether ClimateChange can be edited.
      IEditField fieldAddClimateChange = new ObjectAttributeModel(new DisconnectedAttributeDefinition("AddClimateChange", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_AddClimateChange", string.Empty, string.Empty, false),
        Element, "AddClimateChange");

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldAddClimateChange, fieldAddClimateChange.Name));

      // A percentage shown with two decimals and defaulting to 0.0.
      IEditField fieldClimateChange = new UnitizedObjectAttributeModel(new DisconnectedAttributeDefinition("ClimateChange", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TwoDecimalPlaceNumber), Syrofen.Support.Units.Unit.PercentPercent, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_ClimateChange", string.Empty, string.Empty, 0.0),
        Element, "ClimateChange");

      // The next line looks up the definition it configures by the last index, so it must stay
      // directly after this Add.
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldClimateChange, fieldClimateChange.Name));

      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetClimateChangeReadOnly;

      // Measured in minutes and NaN until Profile_ValueSet copies a design storm's stop time into
      // it.
      IEditField fieldFixedTimeCurveDuration = new UnitizedObjectAttributeModel(new DisconnectedAttributeDefinition("FixedTimeCurveDuration", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedTimeCurveDurationNumber), Unit.Minutes, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_FixedTimeCurveDuration", string.Empty, string.Empty, double.NaN),
        Element, "FixedTimeCurveDuration");

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldFixedTimeCurveDuration, fieldFixedTimeCurveDuration.Name));
    }

    protected override string[] ElementProperties
    {
      get
      {
        return new string[] { "ProfileLibrary",
                              "Profile",
                              "AddClimateChange",
                              "ClimateChange"
                              };
      }
    }

    #endregion

    #region Event Handlers

    private void ProfileLibrary_ValueSet(object sender, EventArgs e)
    {
      if (!Committing)
      {
        Committing = true;
        try
        {
          Commit();
          OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
        }
        finally
        { Committing = false; }
      }
    }

    /// <summary>
    /// Profile_ValueSet commits first, so the element holds the picked library and profile before
    /// they are read back. If both guids resolve to a design storm curve, it copies the curve's
    /// stop time into the element. A second commit and an ItemsModified event for the current
    /// position follow.
    /// </summary>
    private void Profile_ValueSet(object sender, EventArgs e)
    {
      if (!Committing)
      {
        Committing = true;
        try
        {
          Commit();

          IPositioningFieldDefinition fieldLibrary = BindingFieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
          IPositioningFieldDefinition fieldProfile = BindingFieldDefinitionNamed("Profile") as IPositioningFieldDefinition;

          string sLibrary = (string)fieldLibrary.GetValueAt(Position);
          string sProfile = (string)fieldProfile.GetValueAt(Position);

          if(!string.IsNullOrEmpty(sLibrary))
          {
            Guid gLibrary = Guid.Empty;

            try
            {
              // Text that is not a valid guid leaves gLibrary as Guid.Empty, and the lookup is
              // skipped.
              gLibrary = new Guid(sLibrary);
            }
            catch { }

            if (gLibrary != Guid.Empty)
            {
              HmiProductBeta product = (HmiProductBeta)ApplicationModel.Description.HmiProduct;

              if (EngineeringLibraryService.Exists(gLibrary, product))
              {
                IEngineeringLibrary engineeringLibrary = EngineeringLibraryService.EngineeringLibrary(gLibrary, product);

                if (!string.IsNullOrEmpty(sProfile))
                {
                  Guid gProfile = Guid.Empty;

                  try
                  {
                    // If the text does not parse, gProfile stays Guid.Empty, and the Exists check
                    // decides what happens.
                    gProfile = new Guid(sProfile);
                  }
                  catch { }

                  if (engineeringLibrary.Exists(gProfile))
                  {
                    IEngineeringReference engineeringReference = engineeringLibrary.GetEngineeringObject(gProfile);
                    IField fieldStormEventType = engineeringLibrary.EngineeringLibraryField("TimeDataType");
                    DimensionlessRainfallCurveType stormEventType = (DimensionlessRainfallCurveType)fieldStormEventType.GetValue(engineeringReference.Id);
                    // Only design storm curves set the duration. A timeseries curve leaves
                    // FixedTimeCurveDuration unchanged.
                    if (stormEventType == DimensionlessRainfallCurveType.DesignStorm)
                    {
                      IUnitizedField fieldTotalDuration = engineeringLibrary.EngineeringLibraryField("StopTime") as IUnitizedField;
                      // Reading the stop time in minutes matches the Minutes unit of the
                      // FixedTimeCurveDuration field. For example, a stop time of 1.5 hours is
                      // stored as 90.
                      fieldTotalDuration.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
                      ((ScenarioCreatorElement)Element).FixedTimeCurveDuration = fieldTotalDuration.GetDoubleValue(engineeringReference.Id);
                    }
                  }
                }
              }
            }
          }

          // Commits again, after the duration has been written directly to the element.
          Commit();

          OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { Position })));
        }
        finally
        { Committing = false; }
      }
    }
    #endregion

    #region Private Methods

    private void CreateLibraryAndReferenceLists(int stormEventGroupID)
    {
      IDomainDataSet model = ((IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject)
        .DomainDataSet;
      // The storm event group's type decides which curve kinds are offered as profiles.
      ISupportElementManager sem = model.SupportElementManager((int)SupportElementType.StormEventGroup);
      IField fieldStorageEventGroupType = sem.SupportElementField("StormEventGroupType");
      StormEventGroupTypeEnum sevEventGroupType = (StormEventGroupTypeEnum)(fieldStorageEventGroupType.GetValue(stormEventGroupID));

      EngineeringLibraryCollection libraries = EngineeringLibraryService.EngineeringLibraries("DimensionlessRainfallCurve", (HmiProductBeta)ApplicationModel.Description.HmiProduct);

      // The lists are built only once, while ReferenceMap is still null.
      if (ReferenceMap == null)
      {
        // Create a reference map that will hold all libraries and their references.
        ReferenceMap = DictionaryLibrary.NewDictionary<string, IList>(libraries.Count);
        ReferenceMap.Add(Guid.Empty.ToString(), new ArrayList());

        List<int> librariesToRemove = new List<int>(libraries.Count);

        // Iterate each library and fill the map.
        for (int indexLibrary = 0; indexLibrary < libraries.Count; indexLibrary++)
        {
          IEngineeringLibrary library = libraries[indexLibrary];

          // Libraries that share a guid share one list of profiles.
          if (!ReferenceMap.ContainsKey(library.Guid.ToString()))
          {
            ReferenceMap.Add(library.Guid.ToString(), new ArrayList());
          }

          ModelingElementCollection references = library.Elements();

          for (int indexReference = 0; indexReference < references.Count; indexReference++)
          {
            IEngineeringReference currentReference = references[indexReference] as IEngineeringReference;

            if (currentReference != null)
            {
              IField fieldEventType = currentReference.EngineeringReferenceField("TimeDataType");
              DimensionlessRainfallCurveType stormEventType = (DimensionlessRainfallCurveType)fieldEventType.GetValue(currentReference.Id);

              bool addToList = true;

              // SCS and NOAA14 dimensionless groups exclude design storm curves. Fixed time
              // spacing groups exclude timeseries curves. Every other group type keeps all curves.
              if ((sevEventGroupType == StormEventGroupTypeEnum.DimensionlessSCS) || (sevEventGroupType == StormEventGroupTypeEnum.DimensionlessNOAA14))
              {
                if (stormEventType == DimensionlessRainfallCurveType.DesignStorm)
                {
                  addToList = false;
                }
              }
              else if (sevEventGroupType == StormEventGroupTypeEnum.DesignStormFixedTimeSpacing)
              {
                if(stormEventType == DimensionlessRainfallCurveType.Timeseries)
                {
                  addToList = false;
                }
              }

              if (addToList)
              {
                // Each entry pairs the curve's label, which is displayed, with its guid string,
                // which is stored.
                ReferenceMap[library.Guid.ToString()].Add(new DictionaryEntryEx(((IEngineeringReference)references[indexReference]).Label, ((IEngineeringReference)references[indexReference]).Guid.ToString(), DictionaryEntryExStringType.Key));
              }
            }
          }

          // A library with no curves left after filtering is removed from the map and queued for
          // removal from the library collection.
          if (ReferenceMap[library.Guid.ToString()].Count == 0)
          {
            ReferenceMap.Remove(library.Guid.ToString());
            librariesToRemove.Add(indexLibrary);
          }
        }

        // Removing in descending index order keeps the remaining indices valid. For example,
        // queued indices 1 and 3 are removed as 3 and then 1.
        librariesToRemove.Sort();
        librariesToRemove.Reverse();
        for (int indexRemove = 0; indexRemove < librariesToRemove.Count; indexRemove++)
        {
          libraries.RemoveAt(librariesToRemove[indexRemove]);
        }

        Libraries = new ArrayList();

        // The map is built.  Now build the list of libraries
        for (int indexLibrary = 0; indexLibrary < libraries.Count; indexLibrary++)
        {
          IEngineeringLibrary library = libraries[indexLibrary];

          // Only libraries whose source is available are listed, by file name. The profiles of the
          // other libraries stay in ReferenceMap.
          if (library.IsSourceAvailable())
          {
            Libraries.Add(new DictionaryEntryEx(Path.GetFileName(library.Source), library.Guid.ToString(), DictionaryEntryExStringType.Key));
          }
        }
      }
    }

    private bool GetClimateChangeReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IPositioningFieldDefinition fd = FieldDefinitionNamed("AddClimateChange") as IPositioningFieldDefinition;
      // ClimateChange is read-only while AddClimateChange is false at that position.
      return !((bool)fd.GetValueAt(aintIdOrPosition));
    }

    private bool GetProfileReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IPositioningFieldDefinition fd = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
      // Read-only only when the stored library equals the Guid.Empty string.
      return (((string)fd.GetValueAt(aintIdOrPosition)) == Guid.Empty.ToString());
    }
    #endregion

  }
}
