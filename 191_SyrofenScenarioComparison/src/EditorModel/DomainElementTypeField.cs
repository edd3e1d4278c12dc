/*
 * Report field that turns a domain element id into the label of that element's type, so a table
 * can show what kind of element each row is.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public  class DomainElementTypeField : CustomReportFieldBase
   {
      #region Overriden Methods
      /// <summary>
      /// Two lookups: the data set maps the element id to its type id, then the data set type maps
      /// that id to the type whose label is returned.
      /// </summary>
      public override object GetValue(int id)
      {
         int iElemTypeID = DomainDataSet.DomainElementTypeID(id);
         return DomainDataSet.DomainDataSetType().DomainElementType(iElemTypeID).Label;
      }
      public override string Label
      {
         get { return TextManager.Current["hsc.info.ElementTypeLabel"]; }
         set { throw new NotSupportedException(); }
      }

      public override string Name
      {
         get { return "DomainElementTypeField"; }
      }

      #endregion

      #region Constructor
      public DomainElementTypeField(IDomainDataSet domainDataSet)
      {
         this.domainDataSet = domainDataSet;
      }
      #endregion
      
      #region Public Properties
      public IDomainDataSet  DomainDataSet
      {
         get{ return domainDataSet;}
      }
      #endregion

      #region Private Member Variables
      private IDomainDataSet domainDataSet;
      #endregion


   }
}
