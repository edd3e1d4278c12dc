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

        #region Methods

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
