/*
 * Provides a base for data brokers that sit on one DAO database connection, plus static helpers
 * that inspect and change a database's schema. An instance keeps the connection it was built with
 * and gives subclasses its Database for opening tables and creating query definitions. Close,
 * Dispose and the finalizer all route into the virtual Dispose(bool), which subclasses override to
 * release their own resources. The static helpers find tables, fields, properties and relations by
 * name, add or remove foreign keys, and drop a table together with every table that references it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
    public abstract class DaoDataBrokerBase : IDataBroker, IDisposable
    {
        public const int Null = 0;

        readonly IDaoDataConnection dataConnection;
        /// <summary>
        /// Explicit implementation, so callers see the connection only through the IDataBroker
        /// interface; subclasses use DataConnection instead.
        /// </summary>
        IDataConnection IDataBroker.Connection => dataConnection;

        /// <summary>
        /// Unlike Dispose(), this does not suppress finalization, so an override of Dispose(bool)
        /// may later run again from the finalizer with false.
        /// </summary>
        public void Close()
        {
            Dispose(true);
        }

        public DaoDataBrokerBase( IDaoDataConnection dataConnection )
        {
            this.dataConnection = dataConnection;
        }

        ~DaoDataBrokerBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Receives true from Close and Dispose and false from the finalizer; the base version does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Only values are examined; any value implementing IDisposable is disposed, then every
        /// entry, disposable or not, is removed.
        /// </summary>
        protected void DisposeDictionary(IDictionary dictionary)
        {
            IDictionaryEnumerator DictEnumer = dictionary.GetEnumerator();
            while ( DictEnumer.MoveNext() )
                if ( DictEnumer.Value is IDisposable )
                    ((IDisposable) DictEnumer.Value).Dispose();
            dictionary.Clear();
        }

        protected virtual DaoRecordset OpenTable(string tableName)
        {
            return Database.OpenTable(tableName);

        }

        protected virtual DaoQueryDef NewQuery(string queryText)
        {
            return Database.CreateQueryDef(queryText);
        }

        protected IDaoDataConnection DataConnection => dataConnection;

        protected DaoDatabase Database => dataConnection.Database;

        /// <summary>
        /// The else-if means a relation whose primary and foreign table are both tableName lands
        /// only in relsAsPrimary. Each relation is counted at most once, so the result equals the
        /// two list counts added together.
        /// </summary>
        public static int RelationsForTable( DaoDatabase database, string tableName, out List<DaoRelation> relsAsPrimary, out List<DaoRelation> relsAsForeign )
        {
            int numRelations = 0;
            relsAsPrimary = new List<DaoRelation>();
            relsAsForeign = new List<DaoRelation>();

            foreach ( DaoRelation rel in database.Relations )
            {
                if ( rel.PrimaryTableName == tableName )
                {
                    relsAsPrimary.Add(rel);
                    ++numRelations;
                }
                else if ( rel.ForeignTableName == tableName )
                {
                    relsAsForeign.Add(rel);
                    ++numRelations;
                }
            }

            return numRelations;
        }

        /// <summary>
        /// Compares names with ordinal, case-sensitive equality and stops at the first match.
        /// </summary>
        public static bool PropertyExists( DaoDatabase database, string propertyName)
        {
            foreach ( DaoProperty p in database.Properties )
                if ( p.Name == propertyName )
                    return true;

            return false;
        }

        public static bool RelationExists( DaoDatabase database, string relationName )
        {
            foreach ( DaoRelation r in database.Relations )
                if ( r.Name == relationName )
                    return true;

            return false;
        }

        /// <summary>
        /// Removes every foreign key that links tableName to another table through fieldName. The
        /// field may sit on either side of the pair. Names are gathered in a first pass and keys
        /// dropped only after the scan.
        /// </summary>
        public static void IsolateField( DaoDatabase database, string tableName, string fieldName)
        {
            List<string> relationsToDrop = new List<string>(0);

            for (int relindx = 0; relindx < database.Relations.Length; ++relindx)
            {
                DaoRelation rel = database.Relations[relindx];

                if ( rel.PrimaryTableName == tableName || rel.ForeignTableName == tableName )
                {
                    foreach ( DaoField field in rel.Fields )
                    {
                        if ( field.Name == fieldName || field.ForeignName == fieldName )
                        {
                            relationsToDrop.Add(rel.Name);
                            // A relation is recorded once even when several of its field pairs
                            // match.
                            break;
                        }
                    }
                }
            }
            foreach ( string relName in relationsToDrop )
                database.DropForeignKey(relName);
        }



        /// <summary>
        /// Only the name is checked; an existing relation with that name is kept even if it joins
        /// different tables or fields.
        /// </summary>
        public static void CreateRelationIfDoesNotExist(DaoDatabase database, string relationName, string tableName, string fieldName, string foreignTableName, string foreignFieldName)
        {
            if(RelationExists(database, relationName))
                return;


            database.CreateForeignKey(relationName, tableName, fieldName, foreignTableName, foreignFieldName);
        }


        public static bool TableExists( DaoDatabase database, string tableName)
        { return TableExists(database, new[] { tableName })[0]; }

        /// <summary>
        /// Matching is case-sensitive, unlike FieldExists. Each requested name is checked
        /// separately, so duplicates all get true and unmatched names stay false.
        /// </summary>
        public static bool[] TableExists( DaoDatabase database, string[] tableNames )
        {
            string[] existingTableNames = database.GetTableNames();
            bool[] tableExists = new bool[tableNames.Length];
            for ( int existingIndx = 0; existingIndx < existingTableNames.Length; ++existingIndx )
                for (int requestIndx = 0; requestIndx < tableNames.Length; ++requestIndx)
                    if (existingTableNames[existingIndx] == tableNames[requestIndx])
                        tableExists[requestIndx] = true;
            return tableExists;
        }

        public static bool FieldExists(DaoDatabase database, string tableName, string fieldName)
        {
            string[] fieldNames = database.GetTableFieldNames(tableName);
            // Both sides are upper-cased with the invariant culture, so "orderId" matches
            // "ORDERID".
            string fieldNameUpper = fieldName.ToUpper(CultureInfo.InvariantCulture);
            for (int fieldIndx = 0; fieldIndx < fieldNames.Length; ++fieldIndx)
                if (fieldNames[fieldIndx].ToUpper(CultureInfo.InvariantCulture) == fieldNameUpper)
                    return true;

            return false;
        }


        /// <summary>
        /// Drops the table after removing every foreign key that touches it. Tables on the foreign
        /// side of its relations are dropped first, recursively. Example: dropping Orders,
        /// referenced by OrderLines, removes that key, then OrderLines, then Orders.
        /// </summary>
        public static void DropTable(DaoDatabase database, string tableName)
        {
            DaoRelation[] rels = database.Relations;
            ArrayList relsToDrop = new ArrayList();
            ArrayList foreignTablesToDrop = new ArrayList();

            for(int relindx = 0; relindx < rels.Length; ++relindx)
            {
                DaoRelation rel = rels[relindx];

                if ( rel.ForeignTableName == tableName )
                    relsToDrop.Add(rel.Name);
                else if ( rel.PrimaryTableName == tableName )
                {
                    relsToDrop.Add(rel.Name);
                    foreignTablesToDrop.Add(rel.ForeignTableName);
                }
            }
            foreach ( string relName in relsToDrop )
                database.DropForeignKey(relName);

            foreach ( string foreignTableName in foreignTablesToDrop )
                if ( TableExists(database, foreignTableName) )
                    DropTable(database, foreignTableName);

            // The name is wrapped in backticks and any backtick inside it is doubled.
            database.Execute(string.Format(CultureInfo.InvariantCulture, "DROP TABLE `{0}`;", tableName?.Replace("`", "``")));
        }

        public static void RenameTable(DaoDatabase database, string oldName, string newName)
        {
            database.ChangeTableName(oldName, newName);
        }


        public static void RenameField(DaoDatabase database, string tableName, string oldFieldName, string newFieldName)
        {
            database.ChangeFieldName(tableName, oldFieldName, newFieldName);
        }

        public static string RelationName( DaoDatabase database, string parentTableName, string childTableName, string childFieldName)
        {
            for (int relIndx = 0; relIndx < database.Relations.Length; ++relIndx)
            {
                DaoRelation rel = database.Relations[relIndx];
                // Only the first field pair of each relation is compared; the method returns null
                // when no relation matches.
                if ( rel.PrimaryTableName == parentTableName && rel.ForeignTableName == childTableName && rel.Fields[0].ForeignName == childFieldName)
                    return rel.Name;
            }
            return null;
        }

        public void Dispose()
        {
            Dispose( true );
            // Cleanup has already run with disposing true, so the finalizer is suppressed.
            GC.SuppressFinalize( this );
        }
    }
}
