namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support
{
  /// <summary>
  /// Class that holds information about a context menu item.  This type is used
  /// to create a context menu.
  /// </summary>
  public class CanvasContextMenuInfo
  {
    #region Fields

    private int m_id;
    private string m_label;
    private CanvasContextMenuItemClickedEventHandler m_clickedHandler;
    /// <summary>
    /// Items start enabled; group start and checked state start off.
    /// </summary>
    private bool m_enabled = true;
    private bool m_startsGroup;
    private bool m_checked;
    private CanvasContextMenuInfo[] m_children;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// A constructor for an instance of the CanvasContextMenuInfo.
    /// </summary>
    public CanvasContextMenuInfo()
    {
      // With no arguments the label is "-", which makes this entry a separator with ID 0, no
      // handler and no children.
      m_label = "-";
    }


    /// <summary>
    /// A constructor for an instance of the CanvasContextMenuInfo.
    /// </summary>
    /// <param name="id">The unique integer identifier associated with this menu item.</param>
    /// <param name="label">The label of this menu item.</param>
    public CanvasContextMenuInfo( int id, string label, CanvasContextMenuItemClickedEventHandler clickedHandler )
    {
      m_id = id;
      m_label = label;
      m_clickedHandler = clickedHandler;
    }

    /// <summary>
    /// A constructor for an instance of the CanvasContextMenuInfo.
    /// </summary>
    /// <param name="id">The unique integer identifier associated with this menu item.</param>
    /// <param name="label">The label of this menu item.</param>
    /// <param name="children">The submenu items..</param>
    public CanvasContextMenuInfo( int id, string label, CanvasContextMenuInfo[] children )
    {
      m_id = id;
      m_label = label;
      m_children = children;
    }
    #endregion Constructors

    #region Properties

    /// <summary>
    /// The unique integer identifier associated with this menu item.
    /// </summary>
    public int ID
    {
      get { return m_id; }
    }

    /// <summary>
    /// The menu label.
    /// </summary>
    public string Label
    {
      get { return m_label; }
    }

    public CanvasContextMenuItemClickedEventHandler ClickedHandler
    {
      get { return m_clickedHandler; }
    }

    /// <summary>
    /// Whether the menu item is enabled.
    /// </summary>
    public bool Enabled
    {
      get { return m_enabled; }
      set { m_enabled = value; }
    }

    /// <summary>
    /// Whether the menu item starts a new group of items in the context menu.
    /// </summary>
    public bool StartsGroup
    {
      get { return m_startsGroup; }
      set { m_startsGroup = value; }
    }

    /// <summary>
    /// Whether the menu item is checked.
    /// </summary>
    public bool Checked
    {
      get { return m_checked; }
      set { m_checked = value; }
    }

    /// <summary>
    /// Gets any of this item's sub-items.
    /// </summary>
    public CanvasContextMenuInfo[] Children
    {
      get { return m_children; }
    }
    #endregion Properties
  }
}
