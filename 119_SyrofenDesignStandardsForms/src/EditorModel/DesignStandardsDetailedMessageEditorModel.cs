/*
 * Shows design standard messages as a read-only list and table, one row per message held by the
 * object list manager passed to the constructor. Rows are resolved by position through
 * ElementIdAt, and the resulting id indexes the manager's Elements collection, read through
 * DetailedMessagesManager. InitializeFieldDefinitions builds five read-only fields, and
 * InitializeColumnDefinitions then looks each of them up by name to lay out the columns. Checkbox
 * and row label editing are turned off: the getters report false and the setters change nothing.
 */
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Microsoft.Win32;

namespace Syrofen.DesignStandards.Forms.EditorModel
{
  public class DesignStandardsDetailedMessageEditorModel : SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel, ITableEditorModel, ILabeled
  {

      /// <summary>
    /// Initializes a new instance of the <see cref="DesignStandardsDetailedMessageEditorModel"/> class.
    /// </summary>
    /// <param name="amanager">The manager.</param>
    /// <param name="anpm">The NPM.</param>
    /// <param name="project">The project.</param>
    public DesignStandardsDetailedMessageEditorModel(IObjectListManager amanager, NumericPresentationManager anpm, IDomainProject project)
      : base("DesignStandardsDetailedMessageEditorModel", amanager, anpm)
    {
      // The project must not be null, because the application model is read through its
      // ProjectManager.
      ApplicationModel = project.ProjectManager.ApplicationModel;
      Project = project;
    }

    public void Add(IDesignStandardMessage element)
    {
    }

    public void Insert()
    {
      // Adding a row is left entirely to the base class's InsertNewCore.
      InsertNewCore();
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
      ((IObjectListManager)ElementManager).Elements().Clear();

      // The manager's elements are emptied first; the id list may not exist yet, so it is only
      // cleared when present.
      if (ElementIds != null)
      {
        ElementIds.Clear();
      }
    }

    public override string GetRowLabelAt(int aindex)
    {
      return DesignStandardMessageAt(aindex).Label;
    }

    /// <summary>
    /// Gets the index of image at.
    /// </summary>
    /// <param name="aposition">The position.</param>
    /// <returns></returns>
    /// <remarks></remarks>
    public int GetIndexOfImageAt(int aposition)
    {
      // The image index is the numeric value of the message's Level, so the view's image list must
      // be ordered to match those values.
      return (int)DesignStandardMessageAt(aposition).Level;
    }

    public IDesignStandardMessage DesignStandardMessageAt(int position)
    {
      if (ElementManager == null)
      {
        return null;
      }

      int elementid = ElementIdAt(position);

      // A negative id means no element sits at that position, and null is returned; otherwise the
      // id is used directly as an index into the manager's elements.
      if (elementid > -1)
      {
        return (IDesignStandardMessage)DetailedMessagesManager.Elements()[elementid];
      }

      return null;
    }

    public int MessageElementId(int aintIndex)
    {
      int checkedelementid = ElementIdAt(aintIndex);
      // This returns the ElementId stored on the message itself, not the list id that was used to
      // find it.
      return ((IDesignStandardMessage)DetailedMessagesManager.Elements()[checkedelementid]).ElementId;
    }

    /// <summary>
    /// Initializes the field definitions.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      // Clearing first means that running initialization again rebuilds the five fields instead of
      // appending duplicates.
      FieldDefinitions.Clear();

      // The first four fields read named attributes through the object list manager; each is
      // marked read-only straight after being added by casting the last entry in the list.
      IField attribute = new ObjectListAttributeModel(new DisconnectedAttributeDefinition(DesignStandardMessagesFieldName.StandardLabel, typeof(string)), (IObjectListManager)ElementManager, DesignStandardMessagesFieldName.StandardLabel);
      FieldDefinitions.Add(new FieldDefinition(this, attribute, attribute.Name));
      ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      attribute = new ObjectListAttributeModel(new DisconnectedAttributeDefinition(DesignStandardMessagesFieldName.DomainElementTypeIDString, typeof(string)), (IObjectListManager)ElementManager, DesignStandardMessagesFieldName.DomainElementTypeIDString);
      FieldDefinitions.Add(new FieldDefinition(this, attribute, attribute.Name));
      ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      attribute = new ObjectListAttributeModel(new DisconnectedAttributeDefinition(DesignStandardMessagesFieldName.ElementID, typeof(int)), (IObjectListManager)ElementManager, DesignStandardMessagesFieldName.ElementID);
      FieldDefinitions.Add(new FieldDefinition(this, attribute, attribute.Name));
      ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      attribute = new ObjectListAttributeModel(new DisconnectedAttributeDefinition(DesignStandardMessagesFieldName.ElementLabel, typeof(string)), (IObjectListManager)ElementManager, DesignStandardMessagesFieldName.ElementLabel);
      FieldDefinitions.Add(new FieldDefinition(this, attribute, attribute.Name));
      ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      // The display message field is backed by the messages manager rather than by a named list
      // attribute; its Name must equal DisplayMessage for the column lookup to find it.
      attribute = new DesignStandardDisplayMessageField(DetailedMessagesManager);
      FieldDefinitions.Add(new FieldDefinition(this, attribute, attribute.Name));
      ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
    }

    /// <summary>
    ///Initialize the Column Definition
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      // Columns are found by field name, with widths 25, 15, 10, 15 and 90; the alignment indexes
      // 0 to 4 below follow this add order.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(DesignStandardMessagesFieldName.StandardLabel), 25));
      ColumnDefinitions.Add(new ColumnDefinition(
        FieldDefinitionNamed(DesignStandardMessagesFieldName.DomainElementTypeIDString), 15));
      ColumnDefinitions.Add(new ColumnDefinition(
        FieldDefinitionNamed(DesignStandardMessagesFieldName.ElementID), 10));
      ColumnDefinitions.Add(new ColumnDefinition(
        FieldDefinitionNamed(DesignStandardMessagesFieldName.ElementLabel), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(DesignStandardMessagesFieldName.DisplayMessage), 90));

      ((ColumnDefinition)ColumnDefinitions[0]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Left;
      ((ColumnDefinition)ColumnDefinitions[1]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Left;
      ((ColumnDefinition)ColumnDefinitions[2]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Left;
      ((ColumnDefinition)ColumnDefinitions[3]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Left;
      ((ColumnDefinition)ColumnDefinitions[4]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Left;
    }

    /// <summary>
    /// Returning false here and from SupportsCheckBoxes tells the view not to offer editing, and
    /// the matching setters return false to report that nothing changed.
    /// </summary>
    public bool SupportsRowLabelEditing
    {
      get { return false; }
    }

    public bool SupportsCheckBoxes
    {
      get { return false; }
    }

    public bool GetCheckedAt(int aposition)
    {
      return false;
    }

    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      return false;
    }

    public bool SetRowLabelAt(int aposition, string alabel)
    {
      return false;
    }

    public DesignStandardQueryBasedMessagesManager DetailedMessagesManager
    {
      get
      {
        // A direct cast: it throws if ElementManager is not a
        // DesignStandardQueryBasedMessagesManager, and it yields null if ElementManager is null.
        return (DesignStandardQueryBasedMessagesManager)ElementManager;
      }
    }

    #region Private Members
    private IApplicationModel ApplicationModel { get; set; }
    private IDomainProject Project { get; set; }

    #endregion
  }
}
