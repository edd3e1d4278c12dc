/*
 * Attribute model over an object-list manager's elements that resolves the named property on
 * DomainQueryElement itself, not on the manager's element type; index i maps to Elements()[i].
 */
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
  public class DomainQueryElementAttributeModel : ObjectAttributeModelBase
  {
    public DomainQueryElementAttributeModel(IAttributeDefinition aiad,IObjectListManager manager,
      string astringField) : base(aiad,typeof(DomainQueryElement),astringField)
    {
      m_manager=manager;
    }

    #region IAttributeModel Members

    protected override int Count
    {
      get {return m_manager.Count;}
    }

    protected override object ObjectAt(int aiIndex)
    {
      return m_manager.Elements()[aiIndex];
    }
    #endregion

    private readonly IObjectListManager   m_manager;
  }
}
