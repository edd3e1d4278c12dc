/*
 * Carries one SchemaVersion as event data: the constructor stores it once and the read-only
 * property returns it unchanged, so handlers cannot replace it.
 */
using System;

namespace Syrofen.Domain.DataObjects
{
   public class SchemaVersionEventArgs : EventArgs
   {
      #region Fields

      private SchemaVersion schemaVersion;

      #endregion


      #region Constructors

      public SchemaVersionEventArgs(SchemaVersion schemaVersion)
      {
         this.schemaVersion = schemaVersion;
      }

      #endregion


      #region Properties

      public SchemaVersion SchemaVersion
      {
         get { return schemaVersion; }
      }

      #endregion

   }
}
