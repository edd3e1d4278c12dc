/*
 * Configures a link virtual enforcer for pressure pipes by registering two physical-alternative
 * setters: the virtual flag and the user-defined-length flag.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PressurePipeVirtualEnforcer : LinkVirtualEnforcer
    {
        #region Constructor

        public PressurePipeVirtualEnforcer(IDomainDataSet dataSet)
            : base(dataSet, DomainElementType.PressurePipeElementManager)
        { }

        #endregion // Constructor

        #region Overrides

        /// <summary>
        /// Unlike PressurePipeCloner, this override does not call the base method, so only these
        /// two setters are registered.
        /// </summary>
        protected override void InitializeAlternativeFields()
        {
            AddSetter("Physical_IsVirtual", AlternativeType.PhysicalAlternative, true);
            AddSetter("Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, true);
        }

        #endregion // Overrides
    }
}
