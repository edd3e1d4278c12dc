/*
 * Concrete broker for generic system record field types. It declares no members of its own, so all
 * behaviour is inherited and its only work is passing the connection to the base.
 */
using System.Xml.Serialization;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;

namespace Syrofen.Domain.DataObjects.Dao
   {
   #region Class DaoGenericSystemRecordFieldTypeDataBroker
   internal class DaoGenericSystemRecordFieldTypeDataBroker : DaoSystemRecordFieldTypeDataBrokerBase
      {
      #region Constructors

      public DaoGenericSystemRecordFieldTypeDataBroker(IDaoDataConnection dataConnection)
         : base(dataConnection)
         { }
      #endregion
      }
   #endregion
   }
