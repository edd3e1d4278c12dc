using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
  /// <summary>
  /// Defines the common function for all tree library type elements.
  /// </summary>
  public abstract class TreeEngineeringElementBase : ITreeElement, IModelingElement, IEditLabeled
  {
    #region Fields
    private IEngineeringLibraryDataBroker dataBroker;
    private int id;
    private IModelingElementManager manager;
    private IEditField labelField;
    private IEditField notesField; 
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs an <seealso cref="TreeEngineeringElementBase"/>.
    /// </summary>
    /// <param name="id">The library element's ID.</param>
    /// <param name="manager">The library's <see cref="IModelingElementManager"/>.</param>
    /// <param name="dataBroker">The library's engineering data broker.</param>
    public TreeEngineeringElementBase(int id, IModelingElementManager manager, IEngineeringLibraryDataBroker dataBroker)
    {
      this.id = id; 
      this.dataBroker = dataBroker;
      this.manager = manager;
      // The Label and Notes fields are looked up from the broker once, at construction, and are
      // cached for the element's lifetime. The broker must already expose them at this point.
      labelField = (IEditField)EngineeringLibraryDataBroker.Field("Label");
      notesField = (IEditField)EngineeringLibraryDataBroker.Field("Notes");
    } 
    #endregion

    #region Properties
    protected IEngineeringLibraryDataBroker EngineeringLibraryDataBroker
    {
      get { return dataBroker; }
    }

    /// <summary>
    /// Gets or sets the label for the element.
    /// </summary>
    public string Label
    {
      // Values are read and written through the shared field, keyed by this element's Id, so the
      // element itself holds no label state.
      get { return (string)LabelField.GetValue(Id); }
      set { LabelField.SetValue(Id, value); }
    }

    /// <summary>
    /// Gets the identifier for the current element.
    /// </summary>
    public int Id
    {
      get { return id; }
    }

    protected IEditField LabelField
    {
      get { return labelField; }
    }

    /// <summary>
    /// Gets or sets the standard notes for an engineering element.
    /// </summary>
    public string Notes
    {
      get { return (string)NotesField.GetValue(Id); }
      set { NotesField.SetValue(Id, value); }
    }

    protected IEditField NotesField
    {
      get { return notesField; }
    }
    
    /// <summary>
    /// Gets the type of the current modeling element.
    /// </summary>
    public ModelingElementType ModelingElementType
    {
      get { return ModelingElementType.EngineeringLibrary; }
    }

    /// <summary>
    /// Gets the manager which holds the current modeling element.
    /// </summary>
    public IModelingElementManager Manager
    {
      get { return manager; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Returns a copy of the supported fields collection.
    /// </summary>
    /// <returns>The supported fields.</returns>
    public FieldCollection SupportedFields()
    {
      return EngineeringLibraryDataBroker.SupportedFields();
    }

    /// <summary>
    /// Gets or sets the parent ID for tree elements.
    /// </summary>
    public int ParentID
    {
      get { return EngineeringLibraryDataBroker.GetParentID(Id); }
      set { EngineeringLibraryDataBroker.SetParentID(Id, value); }
    }

    /// <summary>
    /// Gets a collection of child-elements of the current tree element.
    /// </summary>
    /// <returns>A collection of child-elements of the current tree element.</returns>
    public virtual ModelingElementCollection Children()
    {
      // Children are resolved through the manager by ID, so the returned collection holds the
      // manager's element instances.
      HmIDCollection childIDs = EngineeringLibraryDataBroker.GetChildrenOfElement(Id);
      ModelingElementCollection children = new ModelingElementCollection(childIDs.Count);
      for (int i = 0; i < childIDs.Count; i++)
      {
        // Any ID the broker returns must be resolvable by the manager, because Element is called
        // for each one without a check.
        children.Add(Manager.Element(childIDs[i]));
      }
      return children;
    }
    #endregion
  }
}
