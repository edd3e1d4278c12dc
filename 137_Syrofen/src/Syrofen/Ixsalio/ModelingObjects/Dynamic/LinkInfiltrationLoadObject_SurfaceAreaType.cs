/*
 * Same shape as the rise-length variant: the constructor forwards manager, member and id to
 * LinkInfiltrationLoadObject, then runs its own AssignFields override, which is empty, so every
 * value comes from the base class.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    #region Using Directives

    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Support.Support;
    using Syrofen.Domain.ModelingObjects;

    #endregion

    public class LinkInfiltrationLoadObject_SurfaceAreaType : LinkInfiltrationLoadObject
    {
        public LinkInfiltrationLoadObject_SurfaceAreaType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }

        protected override void AssignFields()
        {
        }
    }
}
