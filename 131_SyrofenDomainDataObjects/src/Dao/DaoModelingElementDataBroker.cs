/*
 * Concrete modeling-element broker bound to ModelingElementType.All. It takes its connection from
 * the base and adds no disposal work of its own. It refuses every table-naming and table-creation
 * hook by throwing NotSupportedException, so any base path that reaches them fails at runtime. The
 * only concrete data it supplies are the element type and the foreign-key column name used for
 * collection attribute rows.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using System.Xml.Serialization;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;

namespace Syrofen.Domain.DataObjects.Dao
   {
   #region Class DaoModelingElementDataBroker
   internal class DaoModelingElementDataBroker : DaoModelingElementDataBrokerBase
      {
      #region Constructors
      public DaoModelingElementDataBroker(IDaoDataConnection dataConnection)
         : base(dataConnection)
         { }
      #endregion

      #region Overridden Methods
      protected override void Dispose(bool disposing)
         {
         base.Dispose(disposing);
         }
      #endregion

      #region Abstract base class methods
      /// <summary>
      /// All three hooks throw, so this broker cannot build data tables or name collection or
      /// enumerated-member tables.
      /// </summary>
      protected override DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
         {
         throw new NotSupportedException();
         }
      protected override string GetCollectionTableName(int elementTypeID, int attributeTypeID)
         {
         throw new NotSupportedException();
         }
      protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID)
         {
         throw new NotSupportedException();
         }
      #endregion

      #region Abstract properties
      protected override string CollectionAttributeForeignKeyFieldName
         {
         get { return "SupportElementID"; }
         }
      protected override ModelingElementType ModelingElementTypeImpl
         {
         get { return Syrofen.Domain.ModelingElementType.All; }
         }
      #endregion
      }
   #endregion
   }
