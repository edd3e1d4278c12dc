/*
 * Subclass of LinkInfiltrationLoadObject with nothing of its own: the constructor hands manager,
 * member and id to the base constructor, then calls an AssignFields override whose body is empty.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    #region Using Directives

    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Support.Support;
    using Syrofen.Domain.ModelingObjects;

    #endregion

    public class LinkInfiltrationLoadObject_RiseLengthType : LinkInfiltrationLoadObject
    {
        public LinkInfiltrationLoadObject_RiseLengthType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }

        protected override void AssignFields()
        {
        }
    }
}
