/*
 * Supplies a picker form with the current project's selection sets and returns the element IDs to
 * use. The constructor lists every set as an Id/Label item and checks once whether any drawing
 * elements are selected. The view reports the chosen set through HandleSelectionChanged. The
 * getters then return either the live drawing selection, when UseCurrentSelection is set, or the
 * chosen set's IDs and label.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.ModelBuilder
{
  public struct SelectionSetDropDownItem
  {
    public Int32 Id { get; set; }

    public string Label { get; set; }
  }

  public class SelectionSetPickerFormModel : SyrofenFormModel
  {
    #region Private Member Data

    List<SelectionSetDropDownItem> m_options = new List<SelectionSetDropDownItem>();
    /// <summary>
    /// -1 means no set has been chosen yet, and the getters return null in that case.
    /// </summary>
    int m_currentId = -1;
    IDomainDataSet m_dataSet;
    IProject m_project;
    #endregion

    #region Public Properties

    public List<SelectionSetDropDownItem> SelectionSets
    {
      get
      {
        return m_options;
      }
    }

    public override string HelpId
    {
      get
      {
        return "81510";
      }
    }

    /// <summary>
    /// When true, this overrides any chosen set in both getters.
    /// </summary>
    public bool UseCurrentSelection { get; set; }

    /// <summary>
    /// Computed once in the constructor and not refreshed afterwards.
    /// </summary>
    public bool ThereIsACurrentSelection { get; private set; }

    #endregion

    #region Public Methods - Selection Event Handlers

    public void HandleSelectionChanged(int currentId)
    {
      m_currentId = currentId;
    }

    #endregion

    #region SyrofenFormModel - Constructor

    public SelectionSetPickerFormModel(string astringName, IApplicationModel amodel)
      : base(astringName, amodel)
    {
      m_project = ((IDomainApplicationModel)amodel).ProjectManager.CurrentProject;
      m_dataSet = ((IDomainProject)m_project).DomainDataSet;
      ISelectionSetManager mgr = m_dataSet.SelectionSetManager;
      foreach (ISelectionSet selectionSet in mgr.Elements())
      {
        SelectionSetDropDownItem item =
          new SelectionSetDropDownItem() {Id = selectionSet.Id, Label = selectionSet.Label};
        m_options.Add(item);
      }

      // Runs the find-selected-elements action for this project only to decide whether a current
      // selection exists.
      ElementIdentifier[] currentSelection = ApplicationModel.GetActionFactory<ActionFactory>().GetFindSelectedDrawingElementsAction(new object[] { ApplicationModel, m_project }).Execute();
      ThereIsACurrentSelection = (currentSelection.Length > 0);
    }

    #endregion

    #region Public Methods - Getters

    public HmIDCollection GetCurrentSelectionSet()
    {
      if (UseCurrentSelection)
      {
        return GetSelectionSetFromCurrentSelection();
      }

      if (m_currentId == -1)
      {
        return null;
      }

      ISelectionSetManager mgr = ((IDomainProject)m_project).DomainDataSet.SelectionSetManager;
      // The IDs are read from the manager's "SelectionSetElementIDs" field for the chosen set's id
      // and cast to HmIDCollection.
      return (HmIDCollection)mgr.ModelingElementField("SelectionSetElementIDs").GetValue(m_currentId);
    }

    public string GetCurrentSelectionSetName()
    {
      if (UseCurrentSelection)
      {
        // The drawing selection has no name, so null is returned.
        return null;
      }

      if (m_currentId == -1)
      {
        return null;
      }

      ISelectionSetManager mgr = ((IDomainProject)m_project).DomainDataSet.SelectionSetManager;
      return mgr.Element(m_currentId).Label;
    }

    #endregion
    #region Private Methods

    private HmIDCollection GetSelectionSetFromCurrentSelection()
    {
      // The selection is queried again at call time, so it can differ from
      // ThereIsACurrentSelection. When nothing is selected, null is returned rather than an empty
      // collection.
      ElementIdentifier[] currentSelection = ApplicationModel.GetActionFactory<ActionFactory>().GetFindSelectedDrawingElementsAction(new object[] { ApplicationModel, m_project }).Execute();

      if (currentSelection.Length == 0)
      {
        return null;
      }

      HmIDCollection results = new HmIDCollection();
      foreach (ElementIdentifier identifier in currentSelection)
      {
        results.Add(identifier.ID);
      }

      return results;
    }
    #endregion
  }
}
