/*
 * Carries out one link morph as an action: the constructor stores the link element type ID and the
 * identifier of the existing link, and ExecuteImpl passes both to the layout controller's domain
 * manager.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Drawing
{
  public class MorphLinkAction : ActionBase<bool, IQueryGraphicalApplicationState>
  {
    #region Constructors

    /// <summary>
    /// The type ID and identifier are only stored here and are read through the private properties
    /// each time the action executes.
    /// </summary>
    public MorphLinkAction(string name, IQueryGraphicalApplicationState queryApplicationState, int linkElementTypeID, ElementIdentifier previousLinkIdentifier)
      : base(name, queryApplicationState)
    {
      m_intElementTypeID = linkElementTypeID;
      m_previousLinkIdentifier = previousLinkIdentifier;
    }

    #endregion

    #region ActionBase implementation
    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
    {
      var paradigmDataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;
      var domainManager = queryApplicationState.QueryLayoutController<Syrofen.Drawing.Domain.LayoutControllerBase>().DomainManager;
      // Passes null as the third argument, and the current project as ILabeledElementDomainProject
      // as the last. Any result of MorphLink is not read, so the action returns true whenever the
      // call does not throw.
      domainManager.MorphLink(LinkElementTypeID, 
        PreviousLinkIdentifier, 
        null, 
        queryApplicationState.QueryCurrentProject<ILabeledElementDomainProject>());
      return true;
    }
    #endregion

    #region Private Properties

    private int LinkElementTypeID
    {
      get { return m_intElementTypeID; }
    }

    private ElementIdentifier PreviousLinkIdentifier
    {
      get { return m_previousLinkIdentifier; }
    }

    #endregion

    #region Private Member Variables

    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    private int m_intElementTypeID;
    private ElementIdentifier m_previousLinkIdentifier;

    #endregion
  }
}
