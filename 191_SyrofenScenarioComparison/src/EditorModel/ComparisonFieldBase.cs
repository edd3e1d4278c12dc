/*
 * Common base for the text fields that show one scenario's value in a comparison table. Subclasses
 * supply only GetValue. The label comes from the scenario passed to the constructor, the id is
 * always 0 and the name is a fixed string, so instances differ only by scenario.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public abstract class ComparisonFieldBase : IField 
   {
      private IScenario scenario;
      public abstract object GetValue(int id);
      #region IField Members

      public string Category
      {
         get { throw new NotSupportedException(); }
         set { throw new NotSupportedException(); }
      }

      public FieldDataType FieldDataType
      {
         get {return FieldDataType.Text;}
      }

      /// <summary>
      /// Both GetValues overloads return a new empty Hashtable, so bulk reads yield nothing and
      /// values are read one at a time through GetValue.
      /// </summary>
      public IDictionary GetValues(HmIDCollection ids)
      {
         return new Hashtable();
      }

      public IDictionary GetValues()
      {
         return new Hashtable(); ;
      }

      public int Id
      {
         get { return 0; }
      }

      public string Label
      {
         get { return Scenario.Label; }
         set { throw new NotSupportedException(); }
      }

      public string Name
      {
         get { return "ComparisonField"; }
      }

      public string Notes
      {
         get { throw new NotSupportedException(); }
         set { throw new NotSupportedException(); }
      }
      #endregion

      #region Constructor
      public ComparisonFieldBase(IScenario scenario)
      {
         this.scenario = scenario;
      }
      #endregion
      
      #region Public Properties
      protected IScenario Scenario
      {
         get{return scenario;}
      }
      #endregion
   }
}
