/*
 * Base for report-only text fields computed per element. Subclasses provide GetValue, Label and
 * Name. The id is fixed at 0 and the data type is always Text, while Category and Notes throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public abstract class CustomReportFieldBase : IField
   {
      #region Abstract Methods
      public abstract object GetValue(int id);
      #endregion

      #region Abstract Properties
      public abstract string Label
      {
         get;
         set;
      }
      public abstract string Name
      {
         get;
      }
      #endregion

      #region IField Members

      public string Category
      {
         get { throw new NotSupportedException(); }
         set { throw new NotSupportedException(); }
      }

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Text; }
      }

      /// <summary>
      /// Unlike ComparisonFieldBase, which returns empty tables, both GetValues overloads throw, so
      /// callers must read values one id at a time through GetValue.
      /// </summary>
      public IDictionary GetValues(HmIDCollection ids)
      {
         throw new Exception("The method or operation is not implemented.");
      }

      public IDictionary GetValues()
      {
         throw new Exception("The method or operation is not implemented.");
      }

      public int Id
      {
         get { return 0; }
      }

      public string Notes
      {
         get { throw new NotSupportedException(); }
         set { throw new NotSupportedException(); }
      }
      #endregion
   }
}
