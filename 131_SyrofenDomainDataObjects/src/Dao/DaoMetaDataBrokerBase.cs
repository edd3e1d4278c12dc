/*
 * Base for brokers that read metadata. MetaDataCache returns the cache supplied at construction
 * when there is one. Otherwise it returns the data connection's current schema version cache, read
 * again on every access rather than stored.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
   {
   #region Class DaoMetaDataBrokerBase
   public abstract class DaoMetaDataBrokerBase : DaoDataBrokerBase, IMetaDataBroker
      {
      private MetaDataCache metaDataCache;
      #region Constructors

      public DaoMetaDataBrokerBase(IDaoDataConnection dataConnection)
         : base(dataConnection)
         { }

      /// <summary>
      /// Passes null as the connection to the base. The supplied cache is what MetaDataCache
      /// returns, and if it is null the getter falls back to DataConnection, which this constructor
      /// never set.
      /// </summary>
      public DaoMetaDataBrokerBase(MetaDataCache metaDataCache)
         : base(null)
         {
         this.metaDataCache = metaDataCache;
         }
      #endregion

      #region IMetaDataBroker Members
      public MetaDataCache MetaDataCache
         {
         get 
            { 
            if (this.metaDataCache == null)
               return DataConnection.CurrentSchemaVersion.MetaDataCache;
            
               return metaDataCache;
            }
         }
      #endregion
      }
   #endregion
   }
