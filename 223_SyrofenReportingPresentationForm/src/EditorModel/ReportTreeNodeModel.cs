/*
 * Acts as the root of the report editor tree. It builds one child node per report section, and it
 * adds, removes, duplicates and reorders those sections directly in the report's section list.
 * Section nodes such as the scenario section pass their own moves on to the ShiftUp(node) and
 * ShiftDown(node) overloads here. The root itself can't be moved, removed, duplicated or
 * relabelled. Each GetChildren call creates new node models from the section list, so the list,
 * not the nodes, holds the order.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
  public class ReportTreeNodeModel : ReportTreeNodeModelBase
  {
    public ReportTreeNodeModel(int atype, object aidentifier, TreeNodeModelBaseEx aparent, NumericPresentationManager npm, IDomainProject domainProject)
      : base(atype, aidentifier, aparent, npm, domainProject)
    {

    }

    /// <summary>
    /// Creates a new node model for every section, in list order, through ReportSectionLibrary, so
    /// an empty section list yields an empty array rather than null.
    /// </summary>
    public override TreeNodeModelBaseEx[] GetChildren()
    {
      List<TreeNodeModelBaseEx> children = new List<TreeNodeModelBaseEx>();

      for (int i = 0; i < ReportDefinitionElement.Sections.Count; i++)
      {
        children.Add(ReportSectionLibrary.NewTreeNodeModel(ReportDefinitionElement.Sections[i], this, NumericPresentationManager, DomainProject));
      }

      return children.ToArray();
    }

    /// <summary>
    /// Builds a new section of the requested type, appends it at the end of the report's sections
    /// and returns a new node model that wraps it for the tree.
    /// </summary>
    public override ITreeNodeModel Add(SectionType sectionType)
    {
      IReportDefinitionSectionElement sectionElement = ReportSectionLibrary.NewSectionElement(sectionType, (Identifier as IReportElement), DomainProject);

      Report.Sections.Add(sectionElement);

      return ReportSectionLibrary.NewTreeNodeModel(sectionElement, this, NumericPresentationManager, DomainProject);
    }

    /// <summary>
    /// Removes the node only when its identifier is a section currently in this report's list; any
    /// other node, including one whose identifier isn't a section, leaves the list untouched and
    /// returns false.
    /// </summary>
    public override bool Remove(ReportTreeNodeModelBase node)
    {
      IReportDefinitionSectionElement sectionElement = node.Identifier as IReportDefinitionSectionElement;

      if (sectionElement != null && ReportDefinitionElement.Sections.Contains(sectionElement))
      {
        ReportDefinitionElement.Sections.Remove(sectionElement);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Places the copy directly after the original, so duplicating B in [A, B, C] gives [A, B, B',
    /// C]; the copy comes from the element's own Duplicate method.
    /// </summary>
    public override ITreeNodeModel Duplicate(SectionTreeNodeModel nodeToDuplicate)
    {
      int index = Report.Sections.IndexOf(nodeToDuplicate.Identifier as IReportDefinitionSectionElement);

      IReportDefinitionSectionElement newReportSection = ((nodeToDuplicate.Identifier as IReportElement).Duplicate()) as IReportDefinitionSectionElement;

      Report.Sections.Insert(index + 1, newReportSection);

      return ReportSectionLibrary.NewTreeNodeModel(newReportSection, this, NumericPresentationManager, DomainProject);
    }

    /// <summary>
    /// The root never moves, so both this permission and the parameterless move report false.
    /// </summary>
    public override bool AllowShiftUp()
    {
      return false;
    }

    public override bool ShiftUp()
    {
      return false;
    }

    /// <summary>
    /// Swaps the given section with the one before it; a fromIndex of 0 (already first) or -1 (not
    /// found) fails the check. Example: in [A, B, C], shifting C gives fromIndex 2, toIndex 1 and
    /// [A, C, B].
    /// </summary>
    public override bool ShiftUp(ITreeNodeModel node)
    {
      int fromIndex = ReportDefinitionElement.Sections.IndexOf(node.Identifier as IReportDefinitionSectionElement);

      if (fromIndex > 0)
      {
        int toIndex = fromIndex - 1;

        IReportDefinitionSectionElement oldElement = ReportDefinitionElement.Sections[toIndex];
        IReportDefinitionSectionElement newElement = ReportDefinitionElement.Sections[fromIndex];

        ReportDefinitionElement.Sections[toIndex] = newElement;
        ReportDefinitionElement.Sections[fromIndex] = oldElement;

        return true;
      }

      return false;
    }

    public override bool ShiftDown()
    {
      return false;
    }

    public override bool AllowShiftDown()
    {
      return false;
    }

    /// <summary>
    /// Swaps the given section with the one after it; the check allows indexes 0 to Count - 2, so
    /// in [A, B, C] shifting C (index 2) returns false, while shifting A gives [B, A, C].
    /// </summary>
    public override bool ShiftDown(ITreeNodeModel node)
    {
      int fromIndex = ReportDefinitionElement.Sections.IndexOf(node.Identifier as IReportDefinitionSectionElement);

      if (fromIndex > -1 && fromIndex < ReportDefinitionElement.Sections.Count - 1)
      {
        int toIndex = fromIndex + 1;

        IReportDefinitionSectionElement oldElement = ReportDefinitionElement.Sections[toIndex];
        IReportDefinitionSectionElement newElement = ReportDefinitionElement.Sections[fromIndex];

        ReportDefinitionElement.Sections[toIndex] = newElement;
        ReportDefinitionElement.Sections[fromIndex] = oldElement;

        return true;
      }

      return false;
    }

    /// <summary>
    /// The root can't be copied, so the parameterless Duplicate returns null rather than a node.
    /// </summary>
    public override bool CanDuplicate()
    {
      return false;
    }

    public override ITreeNodeModel Duplicate()
    {
      return null;
    }

    #region Overridden Properties

    /// <summary>
    /// New sections can be added under the root, but the root itself can't be removed.
    /// </summary>
    public override bool AllowNew
    {
      get { return true; }
    }

    public override bool AllowRemove
    {
      get { return false; }
    }

    public override int ImageIndex
    {
      get {
        return Type;
      }
    }

    /// <summary>
    /// Reads the current section count on each call, so it follows adds and removes without a
    /// stored flag.
    /// </summary>
    public override bool HasChildren
    {
      get { return ReportDefinitionElement.Sections.Count > 0; }
    }

    #endregion

    #region Overridden Text/Images Properties

    /// <summary>
    /// Looks up text from TextManager.Current keyed by the section type's name plus the NodeLabel
    /// suffix, instead of using a section name; the setter discards values, in line with the base
    /// class refusing label edits.
    /// </summary>
    public override string Label
    {
      get { return TextManager.Current[ReportDefinitionElement.SectionType.ToString() + "NodeLabel"]; }
      set { }
    }

    /// <summary>
    /// Returns the Report Definition Element.
    /// </summary>
    private IReportDefinitionElement ReportDefinitionElement
    {
      // Yields null when the identifier isn't a report definition, and the members above that use
      // it then throw NullReferenceException.
      get { return Identifier as IReportDefinitionElement; }
    }

    #endregion

  }
}
