/*
 * Abstract base for the editor models of load build methods. It holds the method data object, the
 * input data context, a label and an initializing flag, and exposes them to subclasses. Field
 * setup goes through the abstract InitializeFieldDefinitionsImpl hook, which the constructor
 * calls, while the inherited InitializeFieldDefinitions is overridden to do nothing.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

using Syrofen.Domain;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Adapting
{
  // Base class for all load build method EditorModels
  public abstract class LoadBuildMethodModelBase : DisconnectedElementEditorModelBase
	{
    #region Member Variables

    /// <summary>
    /// Starts true; subclasses read and change it only through the protected RefreshTable property.
    /// </summary>
    private bool        m_boolRefreshTable = true;
    
    private InputDataContext m_context;
    private bool             m_blnInitializing;
    private string           m_strLabel;

    /// <summary>
    /// Subclasses read this through LoadBuilderMethod and cast it to their own method type; it may
    /// be null when no stored method was supplied.
    /// </summary>
    private LoadBuildMethodBase m_method;

    #endregion

    #region Public Properties

    public abstract int ElementTypeID { get; }

    /// <summary>
    /// Returns the <see cref="LoadBuilderMethods"/> value for This method.
    /// </summary>

    public abstract LoadBuilderMethods LoadBuilderMethodType { get; }

    #endregion

    #region Constructors

    public LoadBuildMethodModelBase(LoadBuildMethodBase amethod, string astringName, IDisconnectedElementManager amanager,
      NumericPresentationManager anpm, InputDataContext acontext) : base(astringName, amanager, anpm)
    {
      m_context = acontext;
      m_method  = amethod;

      // The hook runs inside this base constructor, before any subclass constructor body. Subclass
      // field initializers have already run, but values assigned in subclass constructor bodies
      // are not yet set.
      InitializeFieldDefinitionsImpl();

      // Cleared only after the hook has built the field definitions.
      Initializing = false;
    }

    #endregion

    #region Public Methods

    protected override object ElementAt(int aiIndex)
    {
      // The element manager must be a LoadBuilderManagerBase, or the cast throws
      // InvalidCastException.
      return ((LoadBuilderManagerBase)ElementManager).ElementAt(aiIndex);
    }

    public void SetLabel(string newlabel)
    {
      m_strLabel = newlabel;
    }

    #endregion

    #region Public Properties

    public bool Initializing
    {
      get
      {
        return m_blnInitializing;
      }
      set
      {
        m_blnInitializing = value;
      }
    }

    /// <summary>
    /// Returns null until SetLabel has been called.
    /// </summary>
    public override string Label
    {
      get
      {
        return m_strLabel;
      }
    }

    #endregion

    #region Protected Methods

    protected override void InitializeFieldDefinitions()
    {
    }

    #endregion

    #region Protected Abstract Methods

    protected abstract void InitializeFieldDefinitionsImpl();
    protected abstract void InitializeDefaultValues();

    #endregion

    #region Protected Properties

    protected InputDataContext Context
    {
      get
      {
        return m_context;
      }
    }

    protected bool RefreshTable
    {
      get
      {
        return m_boolRefreshTable;
      }
      set
      {
        m_boolRefreshTable = value;
      }
    }

    protected LoadBuildMethodBase LoadBuilderMethod
    {
      get
      {
        return m_method;
      }
    }

    #endregion
  }
}
