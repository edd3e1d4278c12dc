/*
 * Reference node geometry field that also implements IAlternativeField. Unlike the point
 * single-coordinate field, it stores its active alternative ID locally instead of forwarding it to
 * another field.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericGeometryReferenceNodeAlternativeField

    /// <summary>
    /// The generic concrete implementation of a reference node geometry alternative field.
    /// </summary>
    /// 
    internal sealed class GenericGeometryReferenceNodeAlternativeField : GeometryReferenceNodeFieldBase, IAlternativeField
    {
        #region Fields (1) 

        /// <summary>
        /// Holds 0 until ActiveAlternativeID is set, because no constructor assigns it.
        /// </summary>
        private int activeAlternativeID;

        #endregion Fields 
        #region Constructors (1) 

        public GenericGeometryReferenceNodeAlternativeField(IDomainDataSet domainDataSet,
            IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        #endregion Constructors 
        #region Public Properties 

        public int ActiveAlternativeID
        {
            get { return activeAlternativeID; }
            // Stores any value as given, with no range check and no notification.
            set {activeAlternativeID = value ; }
        }

        #endregion Public Properties
    }

    #endregion
}
