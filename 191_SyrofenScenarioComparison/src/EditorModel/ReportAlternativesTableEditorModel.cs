/*
 * Variant of the alternative record report whose rows may mix element types. It passes no element
 * manager, so the base model's element type id is 0. It resolves each row's field from that row's
 * own element type instead.
 */
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class ReportAlternativesTableEditorModel : ReportAlternativeRecordTableEditorModel
   {
      #region Public Constructor
      public ReportAlternativesTableEditorModel(DomainElementEventChannel adeec, IDomainProject project, IScenarioComparison comparison,  
         int alternativeTypeID,  HmIDCollection elementIds, FieldTypeCollection  fieldTypes) : base(null, adeec, project, comparison, alternativeTypeID, elementIds, fieldTypes)
      { }
      #endregion

      #region Overriden Methods
      protected override IField GetField(IFieldType fieldType, int elementID)
      {         
         // System record field types go to the base, which throws NotSupportedException for them.
         if(fieldType is ISystemRecordFieldType)
            return base.GetField(fieldType, elementID);

         int iElemTypeId = DomainDataSet.DomainElementTypeID(elementID);
         return DomainDataSet.FieldManager.AlternativeField(fieldType.Name, AlternativeTypeID, iElemTypeId, 0);
      }


      #endregion
   }
}
