/*
 * Adapts the storm event profile table for a scenario wizard in which each storm event row chooses
 * a dimensionless rainfall profile from the engineering libraries. ProcessEngineeringLibraries
 * fills ReferenceMap with label/id entries keyed by each library's GUID string and drops libraries
 * left with no entries. GetProfiles then offers either every entry or only the entries of the
 * library held in ScenarioWizard.ProfileLibrary. ProfileID is a pick-only choice that can also be
 * filled through a library browser dialog, and any value set on it flags the wizard's storm event
 * profile manager as changed. IsValid requires a selected library and a nonzero profile on every
 * row.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
  public class AussiStormEventProfileTableModel : StormEventProfileTableModel
  {
    /// <summary>
    /// New rows can't be added. The wizard is kept as the source of the selected profile library
    /// and as the owner of the change flag.
    /// </summary>
    public AussiStormEventProfileTableModel(IApplicationModel applicationModel, IObjectListManager amanager, NumericPresentationManager anpm, 
                                            int stormEventGroupID, ScenarioWizard scenarioWizard)
      :base(applicationModel, amanager, anpm, stormEventGroupID)
    {
      AllowNew = false;
      ScenarioWizard = scenarioWizard;
    }

    /// <summary>
    /// Clears the libraries and the reference map before rebuilding them for the given group, so
    /// entries from an earlier group do not carry over.
    /// </summary>
    public override void RefreshAvailableStormEventProfiles(int stormEventGroupID)
    {
      this.Libraries = null;
      this.ReferenceMap = null;
      CreateLibraryAndReferenceLists(stormEventGroupID);
    }

    /// <summary>
    /// isMixed is always false here. The group's StormEventGroupType is read, but it plays no part
    /// in the result.
    /// </summary>
    public override bool IsValid(int stormEventGroupID, out bool isMixed)
    {
      isMixed = false;
      
      IDomainProject proj = (this.ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject as IDomainProject;
      IDomainDataSet dataSet = proj.DomainDataSet;
      ISupportElementManager storm = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
      IField field = storm.SupportElementField("StormEventGroupType");
      StormEventGroupTypeEnum engineeringLibrary = (StormEventGroupTypeEnum)field.GetValue(stormEventGroupID);

      bool returnValue = true;
      // Stops at the first failure: either no profile library is selected (null or empty) or a row
      // still has ProfileID 0. With zero rows the result is true. Example: a library is set and
      // the rows have IDs 5, 0 and 7; the loop stops at the second row and returns false.
      for(int i = 0; i < StormEventProfileElementManager.Count; i++)
      {
        StormEventProfileElement ele = StormEventProfileElementManager.Elements()[i] as StormEventProfileElement;
        string profableLibrary = ScenarioWizard.ProfileLibrary;

        if (!string.IsNullOrEmpty(profableLibrary))
        {
          if (ele.ProfileID == 0)
          {
            returnValue = false;
          }
        }
        else
        {
          returnValue = false;
        }
        
        if (!returnValue)
        {
          break;
        }
      }

      return returnValue;
    }

    public override bool SupportsSorting
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Base definitions come first. Then ProfileID becomes a key/value choice with a library browse
    /// command and a read-only check, followed by ReturnPeriod and Duration, both read-only.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      base.InitializeFieldDefinitions();
      IField field = StormEventProfileElementManager.Field("ProfileID");

      ScenarioCreatorChoiceFieldDefinition choiceFieldDef = new ScenarioCreatorChoiceFieldDefinition(this, field, field.Name);
      choiceFieldDef.ChoiceDisplayMember = "Key";
      choiceFieldDef.ChoiceValueMember = "Value";
      choiceFieldDef.PickOnly = true;
      choiceFieldDef.ChoicesDelegate = new Syrofen.Framework.Adapting.ChoicesDelegate(this.GetProfiles);
      choiceFieldDef.SupportsNoPositionChoicesDelegate = false;
      choiceFieldDef.ExtraEditCommands.Add(new CommandItem("GetProfile", new SimpleCommand(this.BrowseLibrary))); 
      choiceFieldDef.DoMapping = false;
      choiceFieldDef.ReadOnlyDelegate = new Syrofen.Framework.Adapting.ReadOnlyDelegate(this.GetProfileReadOnly);
      // Setting values is switched off while the definition is configured, then switched back on
      // once it has been added to the collection.
      choiceFieldDef.SetSupportsSetValues(false);

      // Any value set on ProfileID marks the wizard's profile settings as changed.
      choiceFieldDef.ValueSet += new System.EventHandler(ProfileID_ValueSet);
      
      this.FieldDefinitions.Add(choiceFieldDef);

      (this.FieldDefinitionNamed("ProfileID") as ScenarioCreatorChoiceFieldDefinition).SetSupportsSetValues(true);
      
      field = StormEventProfileElementManager.Field("ReturnPeriod");
      // The definition just added is the last in the list, so the next line reaches it through the
      // last index to mark it read-only; the same pattern follows for Duration.
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name)); 
      ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;

      field = StormEventProfileElementManager.Field("Duration");
      this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
      ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
    }

    /// <summary>
    /// Widths 25, 15 and 58. The named field definitions must already exist when this runs.
    /// </summary>
    protected override void InitializeColumnDefinitions(int stormEventGroupID)
    {
      ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ReturnPeriod"), 25));
      ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Duration"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ProfileID"), 58));
    }

    /// <summary>
    /// Clears the manager's existing filter and sort state before the base applies the new sort and
    /// filter contexts.
    /// </summary>
    protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
    {
      ((SelectableObjectListManagerBase)ElementManager).ResetFilterSort();
      return base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
    }

    /// <summary>
    /// Returns the positions of libraries that end with no entries. Elements that are not
    /// engineering references are always added. References are skipped only when the group type is
    /// Aussie and their TimeDataType is ByStormProfile, so an Aussie library holding only such
    /// references is dropped.
    /// </summary>
    protected override List<int> ProcessEngineeringLibraries(StormEventGroupTypeEnum stormEventGroupType, EngineeringLibraryCollection libraries)
    {
      List<int> engineeringLibrariesToRemove = new List<int>();

      for (int i = 0; i < libraries.Count; i++)
      {
        IEngineeringLibrary library = libraries[i];

        // The library's list is created before its elements are scanned, so a library seen twice
        // adds to the same list.
        if (!ReferenceMap.ContainsKey(library.Guid.ToString()))
        {
          ReferenceMap.Add(library.Guid.ToString(), new System.Collections.ArrayList());
        }

        ModelingElementCollection references = library.Elements();
        
        for (int j = 0; j < references.Count; j++)
        {
          IEngineeringReference engRef = references[j] as IEngineeringReference;

          if (engRef != null)
          {
            IField field = engRef.EngineeringReferenceField("TimeDataType");
            DimensionlessRainfallCurveType type = (DimensionlessRainfallCurveType)field.GetValue(engRef.Id);

            bool addCurve = true;

            if(stormEventGroupType == StormEventGroupTypeEnum.Aussie && type == DimensionlessRainfallCurveType.ByStormProfile)
            {
              addCurve = false;
            }

            if (addCurve)
            {
              string label = GetLabel(references[j] as ITreeElement);
              ReferenceMap[library.Guid.ToString()].Add(new DictionaryEntryEx(label, references[j].Id));
            }
          }
          else
          {
            string label = GetLabel(references[j] as ITreeElement);
            ReferenceMap[library.Guid.ToString()].Add(new DictionaryEntryEx(label, references[j].Id));
          }
        }

        // Remove invalid engineering libraries (containing no profiles).
        if(ReferenceMap[library.Guid.ToString()].Count == 0)
        {
          // Indices are added in ascending order and refer to positions in the libraries
          // collection passed in.
          ReferenceMap.Remove(library.Guid.ToString());
          engineeringLibrariesToRemove.Add(i);
        }
      }

      return engineeringLibrariesToRemove;
    }

    /// <summary>
    /// Prepends each ancestor's label and walks ParentID until it is 0 or less. Example: reference
    /// R in folder F in top-level L gives L\F\R on Windows; a non-reference F would give L\F\ with
    /// a trailing separator.
    /// </summary>
    private string GetLabel(ITreeElement node)
    {
      string label = node.Label;

      int parentID = node.ParentID;

      while (parentID > 0)
      {
        ITreeElement parent = (node.Manager as ITreeElementManager).Element(parentID) as ITreeElement;
        label = parent.Label + System.IO.Path.DirectorySeparatorChar + label;
        parentID = parent.ParentID;
      }

      if(!(node is IEngineeringReference))
      {
        label = label + System.IO.Path.DirectorySeparatorChar;
      }

      return label;
    }

    #region Private properties.

    private ScenarioWizard ScenarioWizard { get; set; }
    #endregion

    #region Private methods.

    /// <summary>
    /// A position of -1 returns the entries of all libraries in one flat list. Any other position
    /// returns only the selected library's entries, or an empty list when no library is selected or
    /// the selected one was removed from the map.
    /// </summary>
    protected override System.Collections.IList GetProfiles(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if(aintIdOrPosition == -1)
      {
        System.Collections.ArrayList list = new System.Collections.ArrayList();

        foreach(KeyValuePair<string,System.Collections.IList> entry in ReferenceMap)
        {
          list.AddRange(entry.Value);
        }

        return list;
      }
      else
      {
        string libraryGuid = ScenarioWizard.ProfileLibrary;

        // A null selection is replaced with an empty key, so the lookup below never receives null.
        if(libraryGuid == null)
        {
          libraryGuid = string.Empty;
        }

        if (ReferenceMap.ContainsKey(libraryGuid))
        {
          return ReferenceMap[libraryGuid];
        }
        else
        {
          return new System.Collections.ArrayList();
        }
      } 
    }

    /// <summary>
    /// Opens the engineering libraries dialog limited to dimensionless rainfall curves, without
    /// refresh, batch import or check boxes. On OK with an element selected, it writes the library
    /// GUID to ProfileLibrary and the element id to ProfileID at the current Position.
    /// </summary>
    protected override void BrowseLibrary()
    {    
      using (EngineeringLibrariesForm engLibsForm = new EngineeringLibrariesForm(this.ApplicationModel, 
                                                            true,
                                                            "DimensionlessRainfallCurve",
                                                            new EngineeringLibraryExplorerTreeNodeType[] { 
                                                               EngineeringLibraryExplorerTreeNodeType.ddt, 
                                                               EngineeringLibraryExplorerTreeNodeType.ddf}, false))
      {
        engLibsForm.RefreshLibraries = false;
        engLibsForm.SupportsBatchLibraryImport = false;
        engLibsForm.UseCheckboxes = false;

        if (FormLibrary.ShowDialog(engLibsForm, this.ApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
        {
          if (engLibsForm.SelectedEngineeringElement != null)
          {
            IPositioningFieldDefinition ifdLibrary = FieldDefinitionNamed("ProfileLibrary") as IPositioningFieldDefinition;
            IPositioningFieldDefinition ifdRule = FieldDefinitionNamed("ProfileID") as IPositioningFieldDefinition;
            ifdLibrary.SetValueAt(Position, engLibsForm.SelectedEngineeringLibrary.Guid.ToString());
            ifdRule.SetValueAt(Position, (engLibsForm.SelectedEngineeringElement as IModelingElement).Id);
          }
        }
      }
    }

    private void ProfileID_ValueSet(object sender, System.EventArgs e)
    {
      ScenarioWizard.StormEventProfileManager.SettingsChanged = true;
    }
    #endregion
  }
}
