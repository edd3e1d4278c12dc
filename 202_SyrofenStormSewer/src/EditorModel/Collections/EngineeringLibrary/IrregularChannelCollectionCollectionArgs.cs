/*
 * Collection event arguments that carry a roughness type field definition and expose its value as
 * a typed enum.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    /// <summary>
    /// Passed to collection models along with the application model.
    /// </summary>
    public class IrregularChannelCollectionCollectionArgs : CollectionEventArgs
    {
        #region Fields/Attributes

        /// <summary>
        /// Kept as the definition and not as a copied value, so reads see its current value.
        /// </summary>
        IBindingFieldDefinition m_fieldDefinitionRoughnessType;

        #endregion


        /// <summary>
        /// The application model goes to the base class.
        /// </summary>
        public IrregularChannelCollectionCollectionArgs(
            IBindingFieldDefinition fieldDefinition,
            IApplicationModel applicationModel
            )
            : base(applicationModel)
        {
            // Stored as given; a null definition only fails later, when RoughnessType is read.
            m_fieldDefinitionRoughnessType = fieldDefinition;
        }

        /// <summary>
        /// The value is read from the definition on each access.
        /// </summary>
        public CatalogConduitRoughnessTypeEnum RoughnessType
        {
            get
            {
                // The unboxing cast throws InvalidCastException if Value holds anything other than
                // this enum or a matching boxed underlying value.
                return (CatalogConduitRoughnessTypeEnum)m_fieldDefinitionRoughnessType.Value;
            }
        }
    }
}
