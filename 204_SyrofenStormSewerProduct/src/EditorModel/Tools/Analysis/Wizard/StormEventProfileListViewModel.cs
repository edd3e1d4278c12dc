/*
 * Builds a read-only grid of storm event profiles, offering rainfall curves that suit the type of
 * a given storm event group. On construction it reads the group's type and loads the dimensionless
 * rainfall curve libraries. It keeps, per library, only the curves that pass the type filter, and
 * drops libraries left with none. Results are shared state: ReferenceMap maps a library guid
 * string to label/guid entries, and Libraries holds file name/guid entries. The Profile field's
 * choices delegate reads ReferenceMap when the grid asks for choices, picking the library from the
 * constructor string or from the row's ProfileLibrary value.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.XPath;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;


namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class StormEventProfileListViewModel : DisconnectedObjectEditorModelBase, IFlexGridTableEditorModel
  {
    /// <summary>
    /// Created on first access through ColumnDefinitions and filled by InitializeColumnDefinitions.
    /// </summary>
    private IList m_columnDefinitions;

    #region constructors
    public StormEventProfileListViewModel(IApplicationModel applicationModel, IObjectListManager amanager, NumericPresentationManager anpm, int stormEventGroupID, string stormEventProfileLibrary)
      :base("StormEventProfilesListViewModel", amanager, anpm)
    {
      this.StormEventProfileLibrary = stormEventProfileLibrary;
      this.ApplicationModel = applicationModel;
      // ApplicationModel must be assigned before this call, because the project data set and
      // product are read through it.
      CreateLibraryAndReferenceLists(stormEventGroupID);
      InitializeColumnDefinitions();
    }//end constructor
    #endregion

    #region IDisplayTableEditorModel Members

    /// <summary>
    /// Row-level callbacks return fixed values: no checkbox is ever checked, the image index is 0
    /// and row labels are empty.
    /// </summary>
    public bool GetCheckedAt(int aposition)
    {
      return false;
    }
  
    public int GetIndexOfImageAt(int aposition)
    {
      return 0;
    }
  
    public string GetRowLabelAt(int aindex)
    {
      return string.Empty;
    }
  
    /// <summary>
    /// Setters return false for every position, so checked state and row labels are never stored.
    /// </summary>
    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      return false;
    }
  
    public bool SetRowLabelAt(int aposition, string alabel)
    {
      return false;
    }
  
    /// <summary>
    /// Row header width is fixed at 3 characters; all the Supports flags below are false.
    /// </summary>
    public int RowHeaderColumnWidthInCharacters
    {
      get { return 3; }
    }
  
    public bool SupportsCheckBoxes
    {
      get { return false; }
    }
  
    public bool SupportsRowLabelEditing
    {
      get { return false; }
    }
  
    public bool SupportsSorting
    {
      get { return false; }
    }
  
    public bool SupportsColumnReordering
    {
      get { return false; }
    }
  
    public bool SupportsRowReordering
    {
      get { return false; }
    }
  
    public bool SupportsRowHeightResizing
    {
      get { return false; }
    }
  
    public bool SupportsColumnLabelEditing
    {
      get { return false; }
    }
  
    public bool SupportsColumnWidthResizing
    {
      get { return false; }
    }

    #endregion

    #region IFlexGridTableEditorModel Members

    public IList ColumnDefinitions
    {
      get
      {
        // Lazy creation means the getter never returns null.
        if (m_columnDefinitions == null) { m_columnDefinitions = new ArrayList(); }
        return m_columnDefinitions;
      }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Registers Profile as a read-only pick list fed by GetProfiles, and ProfileLibrary as a
    /// pick-only field with no choices delegate set here. Display and value members refer to the
    /// Key and Value of the entries built below, which pair a label with a guid string.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField onePositionField = this.StormEventProfileManager.Field("Profile");
      ScenarioCreatorChoiceFieldDefinition oneRPChoiceFieldDefinition = new ScenarioCreatorChoiceFieldDefinition(this, onePositionField, onePositionField.Name);
      oneRPChoiceFieldDefinition.ChoiceDisplayMember = "Key";
      oneRPChoiceFieldDefinition.ChoiceValueMember = "Value";
      oneRPChoiceFieldDefinition.PickOnly = true;
      oneRPChoiceFieldDefinition.ChoicesDelegate = this.GetProfiles;
      oneRPChoiceFieldDefinition.SupportsNoPositionChoicesDelegate = true;
      oneRPChoiceFieldDefinition.DoMapping = false;
      oneRPChoiceFieldDefinition.SetSupportsSetValues(false);
      oneRPChoiceFieldDefinition.ReadOnly = true;
      this.FieldDefinitions.Add(oneRPChoiceFieldDefinition);

      onePositionField = this.StormEventProfileManager.Field("ProfileLibrary");
      oneRPChoiceFieldDefinition = new ScenarioCreatorChoiceFieldDefinition(this, onePositionField, onePositionField.Name);
      oneRPChoiceFieldDefinition.ChoiceDisplayMember = "Key";
      oneRPChoiceFieldDefinition.ChoiceValueMember = "Value";
      oneRPChoiceFieldDefinition.PickOnly = true;
      oneRPChoiceFieldDefinition.SupportsNoPositionChoicesDelegate = true;
      oneRPChoiceFieldDefinition.DoMapping = false;
      oneRPChoiceFieldDefinition.SetSupportsSetValues(false);
      this.FieldDefinitions.Add(oneRPChoiceFieldDefinition);
    }

    protected void CreateLibraryAndReferenceLists(int stormEventGroupID)
    {
      // A group id of zero skips the project lookup; with an empty map, GetProfiles returns an
      // empty list for any row.
      if (stormEventGroupID == 0)
      {
        Libraries = new ArrayList();
        ReferenceMap = DictionaryLibrary.NewDictionary<string, IList>(0);
        return;
      }
      IDomainDataSet dataSet = ((this.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
      ISupportElementManager stormEventGroupManager = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
      IField stormEventGrpType = stormEventGroupManager.SupportElementField("StormEventGroupType");
      StormEventGroupTypeEnum stormEventGroupType = (StormEventGroupTypeEnum)stormEventGrpType.GetValue(stormEventGroupID);
      EngineeringLibraryCollection engineeringLibraries = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibraries("DimensionlessRainfallCurve", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
      // Lists are built only while ReferenceMap is still null; if it is already set, neither the
      // map nor Libraries is touched.
      if (ReferenceMap == null)
      {
        ReferenceMap = DictionaryLibrary.NewDictionary<string, IList>(engineeringLibraries.Count);
        //add an empty guid as a root category for items that can be used regardless of any library
        ReferenceMap.Add(Guid.Empty.ToString(), new ArrayList());
        List<int> indicesToRemove = ProcessEngineeringLibraries(stormEventGroupType, engineeringLibraries);
        // Indices are removed from highest to lowest so each removal does not shift the rest. For
        // [1, 3], removing 1 first would move the former item 3 to index 2, so the second removal
        // would hit the wrong library.
        indicesToRemove.Sort();
        indicesToRemove.Reverse();
        foreach (int index in indicesToRemove)
        {
          engineeringLibraries.RemoveAt(index);
        }

        Libraries = new ArrayList();
        for (int i = 0; i < engineeringLibraries.Count; i++)
        {
          IEngineeringLibrary library = engineeringLibraries[i];
          // A library whose source is unavailable is left out of Libraries, but its curves stay in
          // ReferenceMap.
          if (library.IsSourceAvailable())
          {
            Libraries.Add(new DictionaryEntryEx(Path.GetFileName(library.Source), library.Guid.ToString()));
          }
        }
      }
    }

    /// <summary>
    /// For each library, find the rainfall curves that apply to the storm event group type
    /// </summary>
    protected virtual List<int> ProcessEngineeringLibraries(StormEventGroupTypeEnum stormEventGroupType, EngineeringLibraryCollection libraries)
    {
      // Returns the indices of libraries left with no applicable curve, in ascending order of i;
      // their keys are also removed from ReferenceMap.
      List<int> indicesToRemove = new List<int>();
      for (int i = 0; i < libraries.Count; i++)
      {
        IEngineeringLibrary library = libraries[i];
        // If two libraries share a guid, the second appends to the list already created for the
        // first.
        if (!ReferenceMap.ContainsKey(library.Guid.ToString()))
        {
          ReferenceMap.Add(library.Guid.ToString(), new ArrayList());
        }

        ModelingElementCollection inlets = library.Elements();
        for (int j = 0; j < inlets.Count; j++)
        {
          // Library elements that are not engineering references are skipped.
          IEngineeringReference reference = inlets[j] as IEngineeringReference;
          if (reference != null)
          {
            IField timeDataTypeField = reference.EngineeringReferenceField("TimeDataType");
            DimensionlessRainfallCurveType timeDataType = (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(reference.Id);
            bool profileApplicabilityPass = true;
            // Class100Year and Class50Year_Annual reject Voluem_percentage curves, and
            // Class25Year_Annual_Partial rejects Intensity_percentage curves. Every other group
            // type accepts all curves.
            if (stormEventGroupType == StormEventGroupTypeEnum.Class100Year || stormEventGroupType == StormEventGroupTypeEnum.Class50Year_Annual)
            {
              if (timeDataType == DimensionlessRainfallCurveType.Voluem_percentage)
              {
                profileApplicabilityPass = false;
              }
            }
            else if (stormEventGroupType == StormEventGroupTypeEnum.Class25Year_Annual_Partial)
            {
              if (timeDataType == DimensionlessRainfallCurveType.Intensity_percentage)
              {
                profileApplicabilityPass = false;
              }
            }
            if (profileApplicabilityPass == true)
            {
              ReferenceMap[library.Guid.ToString()].Add(new DictionaryEntryEx(reference.Label, reference.Guid.ToString()));
            }
          }
        }

        // For example, with a Class100Year group, a library whose curves are all Voluem_percentage
        // ends with an empty list, so its key is removed and its index is recorded.
        if (ReferenceMap[library.Guid.ToString()].Count == 0)
        {
          ReferenceMap.Remove(library.Guid.ToString());
          indicesToRemove.Add(i);
        }
      }
      return indicesToRemove;
    }

    protected virtual void InitializeColumnDefinitions()
    {
      // Only the Profile column is shown, 35 wide; the Profile field definition must already be
      // registered for FieldDefinitionNamed to find it.
      ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("Profile"), 35));
    }
    #endregion

    #region Properties
    protected StormEventProfileElementManager StormEventProfileManager
    {
      // The as cast yields null when ElementManager is of another type.
      get { return ElementManager as StormEventProfileElementManager; }
    }
    protected IApplicationModel ApplicationModel { get; set; }
    protected string StormEventProfileLibrary { get; set; }
    protected IList Libraries { get; set; }
    protected IDictionary<string, IList> ReferenceMap { get; set; }
    #endregion

    #region Delegate Methods
    protected virtual IList GetProfiles(IFieldDefinition aifd, int aintIdOrPosition)
    {
      // Position -1 means no particular row: every library's entries, including the empty-guid
      // root list, are flattened into one list.
      if (aintIdOrPosition == -1)
      {
        ArrayList designations = new ArrayList();
        foreach (KeyValuePair<string, IList> kvp in ReferenceMap)
        {
          designations.AddRange(kvp.Value);
        }

        return designations;
      }
      string libraryType = StormEventProfileLibrary;
      IPositioningFieldDefinition profileLibraryFieldDefinition = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
      // A constructor-supplied library takes precedence; only when it is null, empty or the empty
      // guid is the row's own ProfileLibrary value used.
      if (string.IsNullOrEmpty(libraryType) || libraryType == Guid.Empty.ToString())
      {
        libraryType = (string)profileLibraryFieldDefinition.GetValueAt(aintIdOrPosition);
      }
      if (ReferenceMap.ContainsKey(libraryType))
      {
        return ReferenceMap[libraryType];
      }
      // An unknown library key gives a new empty list rather than null.
      return new ArrayList();
    }
    #endregion
  }//end class StormEventProfileListViewModel
}//end namespace
