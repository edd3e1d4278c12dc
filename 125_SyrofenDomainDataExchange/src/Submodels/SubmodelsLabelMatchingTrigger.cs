using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataExchange.Submodels
{
    /// <summary>
    /// Should-add trigger that matches submodel elements to existing target elements by label.
    /// </summary>
    public class SubmodelsLabelMatchingTrigger : GenericShouldAddTrigger
    {
        #region Fields

        SubmodelToDomainDataSource m_dataSource;
        IDictionary m_labelToIDsDic;
        ModelingElementType m_currentTypeInLabelDic;
        int m_currentElementTypeInLabelDic;

        #endregion

        #region Constructors

        /// <summary>
        /// Matching needs the labels of a submodel being imported; with any other source (a
        /// submodel being written) the trigger adds like the generic one.
        /// </summary>
        public SubmodelsLabelMatchingTrigger( IDomainDataSet ds, DataExchangeBase dataExchange )
            : base( ds, dataExchange )
        {
            m_dataSource = dataExchange.ImporterDataSource as SubmodelToDomainDataSource;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A source element that is not mapped yet is matched to the first target element of its
        /// type with the same label: it is then mapped to that element, marked as matched in the
        /// data source, and not added. Elements with no namesake are added.
        /// </summary>
        public override bool ShouldAdd( string managerType, IDictionary managerAttributes, int sourceElementID, ref int targetElementID )
        {
            if ( !base.ShouldAdd( managerType, managerAttributes, sourceElementID, ref targetElementID ) )
                return false;
            if ( m_dataSource == null )
                return true;

            ModelingElementType type;
            int elementTypeID;
            DataExchangeBase.GetModelingElementTypeOf( m_domainDataSet, managerType, (string)managerAttributes["type"], out type, out elementTypeID );

            HmIDCollection namesakes = (HmIDCollection)GetExistingLabelsDic( type, elementTypeID )[m_dataSource.GetLabel( sourceElementID )];
            if ( namesakes == null )
                return true;

            targetElementID = namesakes[0];
            m_dataExchange.SetAssignedIDForSourceID( sourceElementID, targetElementID );
            m_dataSource.AddSourceElementIDMatched( sourceElementID );
            return false;
        }

        /// <summary>
        /// Used to return a collection of labels for all elements in the specified type in
        /// the target file. Creates a collection new collection and caches it if
        /// the requested type differs from the cached one.
        /// </summary>
        private IDictionary GetExistingLabelsDic( ModelingElementType type, int elementTypeID )
        {
            // The cache holds one type and element type pair at a time, so alternating requests
            // rebuild it each time.
            if ( m_labelToIDsDic == null || m_currentTypeInLabelDic != type ||
                m_currentElementTypeInLabelDic != elementTypeID )
            {
                IHmIDToObjectDictionary fieldDic = (IHmIDToObjectDictionary)
                    m_domainDataSet.FieldManager.ModelingElementField(
                    "Label", type, elementTypeID ).GetValues();

                IHmIDToObjectDictionaryEnumerator enumerator = fieldDic.GetEnumerator();

                m_labelToIDsDic = new Hashtable( fieldDic.Count );

                while ( enumerator.MoveNext() )
                {
                    // Labels are not unique, so each label maps to every element ID that carries
                    // it.
                    HmIDCollection idColl = (HmIDCollection)m_labelToIDsDic[enumerator.Value];
                    if ( idColl != null )
                    {
                        idColl.Add( enumerator.Int32Key );
                    }
                    else
                    {
                        idColl = new HmIDCollection(1);
                        idColl.Add( enumerator.Int32Key );
                        m_labelToIDsDic[enumerator.Value] = idColl;
                    }
                }

                m_currentTypeInLabelDic = type;
                m_currentElementTypeInLabelDic = elementTypeID;
            }

            return m_labelToIDsDic;
        }

        #endregion
    }
}
