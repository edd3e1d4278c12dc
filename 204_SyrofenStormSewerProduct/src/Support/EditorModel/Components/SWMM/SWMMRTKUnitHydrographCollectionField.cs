/*
 * Exposes a per-element collection field whose value for each element id is a
 * SWMMRTKUnitHydrographCollectionFieldListManager built over the shared domain data set. GetValue
 * creates a manager the first time an id is asked for and keeps it in a lazily created map. Later
 * reads for that id get the same object, along with any edits made to it. SetValue stores a passed
 * manager only when the id has none yet, then commits whichever manager the map holds. Name, label
 * and data type are fixed, and the bulk and filtered get and set members throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographCollectionField : ISupportElementField, ICollectionField
    {
        /// <summary>
        /// Data set passed to every list manager this field creates, both the cached ones and the
        /// default one.
        /// </summary>
        IDomainDataSet m_domainDataSet;

        #region Constructors

        public SWMMRTKUnitHydrographCollectionField(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }

        #endregion

        #region ISupportElementField Members

        public string Category
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return Syrofen.Support.Support.FieldDataType.Collection;
            }
        }

        public int Id
        {
            get
            {
                return 0;
            }
        }

        public string Label
        {
            get
            {
                // The label is looked up in TextManager under the fixed name
                // "MonthlyOverrideList", and assigning a label has no effect.
                return TextManager.Current[this.Name];
            }
            set
            {
            }
        }

        public string Name
        {
            get
            {
                return "MonthlyOverrideList";
            }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public object DefaultValue
        {
            get
            {
                // Each read builds a new, uncached manager with element id 0, so two reads return
                // different objects.
                return GetEmptyCollectionFieldListManager();
            }
        }

        #endregion

        #region ISupportElementField Members


        public ISupportElementType SupportElementType
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region ISupportableField Members

        #region Get

        /// <summary>
        /// Lazily fills the cache: the first call for id 7 constructs a manager for element 7 and
        /// stores it, and every later call for 7 returns that same instance.
        /// </summary>
        public object GetValue(int id)
        {
            if (!CollectionFieldListManagerMap.ContainsKey(id))
                CollectionFieldListManagerMap.Add(id, new SWMMRTKUnitHydrographCollectionFieldListManager(m_domainDataSet, id));
            
            return CollectionFieldListManagerMap[id];
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IDictionary GetValues()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Set

        /// <summary>
        /// Values of any other type are dropped silently. If the map already holds a manager for
        /// the id, the passed one is not stored, and the cached manager is the one committed.
        /// </summary>
        public void SetValue(int id, object value)
        {
            if (!(value is SWMMRTKUnitHydrographCollectionFieldListManager)) return;
            if (!this.CollectionFieldListManagerMap.ContainsKey(id))
                this.CollectionFieldListManagerMap.Add(id, (SWMMRTKUnitHydrographCollectionFieldListManager)value);
            
            ((SWMMRTKUnitHydrographCollectionFieldListManager)this.CollectionFieldListManagerMap[id]).Commit();
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #endregion

        #region ICollectionField members

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
          // With element id 0 the manager reads no existing override collection and fills itself
          // with twelve groups of four rows whose field lookups all resolve to null.
          return  new SWMMRTKUnitHydrographCollectionFieldListManager(m_domainDataSet, 0);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Cache of one list manager per element id, created on first use by the property below and
        /// never cleared in this class.
        /// </summary>
        private IDictionary<int, ICollectionFieldListManager> m_cflmMap;

        private IDictionary<int, ICollectionFieldListManager> CollectionFieldListManagerMap 
        {
            get 
            {
                if (m_cflmMap == null)
                {
                    m_cflmMap = new Dictionary<int, ICollectionFieldListManager>();
                }

                return m_cflmMap; 
            }
        }

        #endregion
    }
}
