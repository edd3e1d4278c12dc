/*
 * Abstract base for non-network elements such as Rainfall. It offers helpers that wrap a label
 * into a collection or reference field definition, and each subclass must report its support
 * element type.
 */
using Syrofen.Domain;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public abstract class SupportElement : BentleyElement
    {
        #region Creation

        protected void AddCollectionFieldDefintion(string fieldLabel, params FieldDefinition[] definitions)
        {
            Fields.AddCollectionFieldDefinition(new CollectionFieldDefinition(fieldLabel, definitions));
        }

        /// <summary>
        /// The reference definition goes into the primitive list, not into a list of its own.
        /// </summary>
        protected void AddReferenceFieldDefinition(string fieldLabel)
        {
            Fields.AddPrimitiveFieldDefinition(new ReferenceFieldDefinition(fieldLabel));
        }
        #endregion

        #region Domain Information

        public abstract SupportElementType SupportElementType { get; }

        #endregion
    }
}
