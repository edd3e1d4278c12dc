/*
 * Serves as the shared base for report editor tree nodes. It keeps the project and the numeric
 * presentation manager that nodes hand on to the children they create. It also declares the add,
 * remove, duplicate and shift operations that container nodes implement. By default a node is a
 * leaf that can be removed, but it can't be dropped onto, edited, relabelled or given new
 * children, and its label is its section name.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
  public abstract class ReportTreeNodeModelBase : TreeNodeModelBaseEx
  {
    /// <summary>
    /// The node type of the report itself; a section's node type is its section type.
    /// </summary>
    public const int ROOT_TYPE = (int)SectionType.Report;

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTreeNodeModelBase"/> class.
    /// </summary>
    /// <param name="atype">Type of node.</param>
    /// <param name="aidentifier">The identifier.</param>
    /// <param name="aparent">The node's parent.</param>
    /// <param name="npm">The Numeric Presentation Manager.</param>
    /// <param name="domainProject">Manages project-specific data.</param>
    public ReportTreeNodeModelBase(int atype, object aidentifier, TreeNodeModelBaseEx aparent, NumericPresentationManager npm, IDomainProject domainProject)
      : base(atype, aidentifier, aparent)
    {
      DomainProject = domainProject;
      NumericPresentationManager = npm;
    }

    #endregion

    #region Overridden Behavior

    /// <summary>
    /// Refuses nodes dropped onto report tree nodes unless a subclass overrides this.
    /// </summary>
    public override bool AllowDrop(TreeNodeModelBaseEx anodeModel)
    {
      return false;
    }

    /// <summary>
    /// Leaf default: null here goes with HasChildren returning false, and container nodes override
    /// both.
    /// </summary>
    public override TreeNodeModelBaseEx[] GetChildren()
    {
      return null;
    }

    public abstract ITreeNodeModel Add(SectionType sectionType);

    public abstract bool Remove(ReportTreeNodeModelBase node);

    /// <summary>
    /// Returns null unless the node holds sections that can take a copy, as the report and scenario
    /// section nodes do.
    /// </summary>
    public virtual ITreeNodeModel Duplicate(SectionTreeNodeModel nodeToDuplicate)
    {
      return null;
    }

    public abstract bool AllowShiftUp();

    public abstract bool ShiftUp();

    public abstract bool ShiftUp(ITreeNodeModel node);

    public abstract bool AllowShiftDown();

    public abstract bool ShiftDown();

    public abstract bool ShiftDown(ITreeNodeModel node);

    public abstract bool CanDuplicate();

    public abstract ITreeNodeModel Duplicate();

    #endregion

    #region Overridden Properties

    /// <summary>
    /// Null when the identifier isn't a report element.
    /// </summary>
    public IReportElement Report
    {
      get { return (Identifier as IReportElement); }
    }

    /// <summary>
    /// Throws when the identifier isn't a section element; the report root overrides this label
    /// with a text lookup.
    /// </summary>
    public override string Label
    {
      get { return (Identifier as IReportDefinitionSectionElement).SectionName; }
      set { }
    }

    public override bool AllowLabelEdit
    {
      get { return false; }
    }

    public override bool AllowNew
    {
      get { return false; }
    }

    public override bool AllowRemove
    {
      get { return true; }
    }

    public override bool AllowEdit
    {
      get { return false; }
    }

    public override bool HasChildren
    {
      get { return false; }
    }

    public override int ImageIndex
    {
      get { return Type; }
    }

    public override bool InitiallyExpanded
    {
      get { return Expanded; }
    }

    /// <summary>
    /// Keeps the expanded state on the element itself, so node models that GetChildren creates
    /// again pick it up through InitiallyExpanded.
    /// </summary>
    public bool Expanded
    {
      get { return ((IReportElement)Identifier).Expanded; }
      set { ((IReportElement)Identifier).Expanded = value; }
    }

    #endregion

    protected NumericPresentationManager NumericPresentationManager { get; private set; }
    protected IDomainProject DomainProject { get; private set; }
    /// <summary>
    /// Reaches the data set through DomainProject, so it needs a non-null project passed to the
    /// constructor.
    /// </summary>
    protected IDomainDataSet DomainDataSet
    {
      get { return DomainProject.DomainDataSet; }
    }
  }
}
