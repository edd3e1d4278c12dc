/*
 * Models a scenario section, which is a section in its parent's list and also a container of
 * nested sections. Its child, add, duplicate, remove and shift operations work on the scenario's
 * own section list, the same way the report root works on the report's list. Moving the scenario
 * itself is passed on to the parent node's ShiftUp(node) or ShiftDown(node). Each GetChildren call
 * creates new child node models from that nested list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
  public class ScenarioSectionTreeNodeModel : SectionTreeNodeModel
  {
    public ScenarioSectionTreeNodeModel(int atype, object aidentifier, TreeNodeModelBaseEx aparent, NumericPresentationManager npm, IDomainProject domainProject)
      : base(atype, aidentifier, aparent, npm, domainProject)
    {

    }

    /// <summary>
    /// One node per nested section, in list order; an empty list gives an empty array.
    /// </summary>
    public override TreeNodeModelBaseEx[] GetChildren()
    {
      List<TreeNodeModelBaseEx> children = new List<TreeNodeModelBaseEx>();

      for (int i = 0; i < ScenarioSectionElement.Sections.Count; i++)
      {
        children.Add(ReportSectionLibrary.NewTreeNodeModel(ScenarioSectionElement.Sections[i], this, NumericPresentationManager, DomainProject));
      }

      return children.ToArray();
    }

    /// <summary>
    /// Builds the new section with this scenario's element and appends it at the end of the nested
    /// list, not the report's list.
    /// </summary>
    public override ITreeNodeModel Add(SectionType sectionType)
    {
      IReportDefinitionSectionElement sectionElement = ReportSectionLibrary.NewSectionElement(sectionType, (Identifier as IReportElement), DomainProject);

      ScenarioSectionElement.Sections.Add(sectionElement);

      return ReportSectionLibrary.NewTreeNodeModel(sectionElement, this, NumericPresentationManager, DomainProject);
    }

    /// <summary>
    /// Inserts the copy right after the original within the nested list, so in [A, B] duplicating A
    /// gives [A, A', B].
    /// </summary>
    public override ITreeNodeModel Duplicate(SectionTreeNodeModel nodeToDuplicate)
    {
      int index = ScenarioSectionElement.Sections.IndexOf(nodeToDuplicate.Identifier as IReportDefinitionSectionElement);

      IReportDefinitionSectionElement newReportSection = ((nodeToDuplicate.Identifier as IReportElement).Duplicate()) as IReportDefinitionSectionElement;

      ScenarioSectionElement.Sections.Insert(index + 1, newReportSection);

      return ReportSectionLibrary.NewTreeNodeModel(newReportSection, this, NumericPresentationManager, DomainProject);
    }

    /// <summary>
    /// Removes a nested section when the node belongs to this scenario. Otherwise, if this node is
    /// of scenario section type, it asks its parent to remove this node and reports true whatever
    /// the parent returns.
    /// </summary>
    public override bool Remove(ReportTreeNodeModelBase node)
    {
      IReportDefinitionSectionElement sectionElement = node.Identifier as IReportDefinitionSectionElement;

      if (sectionElement != null && ScenarioSectionElement.Sections.Contains(sectionElement))
      {
        ScenarioSectionElement.Sections.Remove(sectionElement);

        return true;
      }

      if (Type == SCENARIO_SECTION_TYPE)
      {
        (Parent as ReportTreeNodeModelBase).Remove(this);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Moves this scenario within its parent's list by passing itself to the parent's
    /// ShiftUp(node); a parent that isn't a ReportTreeNodeModelBase makes the cast null and the
    /// call throw.
    /// </summary>
    public override bool ShiftUp()
    {
      return (Parent as ReportTreeNodeModelBase).ShiftUp(this);
    }

    /// <summary>
    /// Swaps a nested section with its predecessor; index 0 or -1 fails the check, so in [A, B]
    /// only B can move up, giving [B, A].
    /// </summary>
    public override bool ShiftUp(ITreeNodeModel node)
    {
      int fromIndex = ScenarioSectionElement.Sections.IndexOf(node.Identifier as IReportDefinitionSectionElement);

      if(fromIndex > 0)
      {
        int toIndex = fromIndex - 1;

        IReportDefinitionSectionElement oldElement = ScenarioSectionElement.Sections[toIndex];
        IReportDefinitionSectionElement newElement = ScenarioSectionElement.Sections[fromIndex];

        ScenarioSectionElement.Sections[toIndex] = newElement;
        ScenarioSectionElement.Sections[fromIndex] = oldElement;

        return true;
      }

      return false;
    }

    public override bool ShiftDown()
    {
      return (Parent as ReportTreeNodeModelBase).ShiftDown(this);
    }

    /// <summary>
    /// Accepts indexes 0 to Count - 2: in [A, B, C], moving A gives [B, A, C], while C at index 2
    /// returns false.
    /// </summary>
    public override bool ShiftDown(ITreeNodeModel node)
    {
      int fromIndex = ScenarioSectionElement.Sections.IndexOf(node.Identifier as IReportDefinitionSectionElement);

      if (fromIndex > -1 && fromIndex < ScenarioSectionElement.Sections.Count - 1)
      {
        int toIndex = fromIndex + 1;

        IReportDefinitionSectionElement oldElement = ScenarioSectionElement.Sections[toIndex];
        IReportDefinitionSectionElement newElement = ScenarioSectionElement.Sections[fromIndex];

        ScenarioSectionElement.Sections[toIndex] = newElement;
        ScenarioSectionElement.Sections[fromIndex] = oldElement;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Reads the nested list's current count on each call.
    /// </summary>
    public override bool HasChildren
    {
      get { return ScenarioSectionElement.Sections.Count > 0; }
    }

    public override bool AllowNew
    {
      get { return true; }
    }

    public override bool AllowRemove
    {
      get { return true; }
    }

    /// <summary>
    /// Null when the section isn't a scenario section, and every member that uses it then throws.
    /// </summary>
    private IScenarioSectionElement ScenarioSectionElement
    {
      get { return ReportDefinitionSectionElement as IScenarioSectionElement; }
    }
  }
}
