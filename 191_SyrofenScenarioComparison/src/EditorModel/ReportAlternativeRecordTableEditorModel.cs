/*
 * Read-only report table comparing one alternative's records across the two scenarios of a
 * comparison. Each row pairs a field type with an element id from the lists given to the
 * constructor. The columns show the element's label, its element type, the field label, its unit,
 * and the field's value in each scenario, read under that scenario's alternative of the given
 * type. Value-column fields come from GetField through a delegate, which subclasses override to
 * pick fields differently. NewReportGenerator turns the table into a one-section printed report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;


namespace Syrofen.ScenarioComparison.EditorModel
{
   public class ReportAlternativeRecordTableEditorModel: SelectableDomainElementTableEditorModelBase, ITableEditorModel
   {
      #region Private Variables
      private   IList  columnDefinitions = new ArrayList();
      private IField labelFld;
      int alternativeTypeID;
      IField elementTypeField;
      #endregion
      
      #region Public Constructor
      /// <summary>
      /// When manager is null, the element type id passed to the base is 0, and GetField here would
      /// then ask for fields of type 0. The subclass for mixed element types passes null and
      /// overrides GetField.
      /// </summary>
      public ReportAlternativeRecordTableEditorModel(IDomainElementManager manager, DomainElementEventChannel adeec, IDomainProject project, IScenarioComparison comparison, 
         int alternativeTypeID, HmIDCollection elementIds, FieldTypeCollection  fieldTypes) : base("ReportAlternativeRecordTableEditorModel", 
         manager == null ? 0 : manager.DomainElementType().Id, manager, project.NumericPresentationManager, adeec, project.UndoManager, project)
      { 
         this.comparison = comparison;         
         this.globalFieldList = fieldTypes;
         this.alternativeTypeID = alternativeTypeID;
         // Element ids are set before InitializeFieldDefinitions because the value columns capture
         // base.ElementIds when they are built.
         base.ElementIds = elementIds;
         InitializePosition();
         InitializeFieldDefinitions();
      }
      #endregion

      #region Overriden Properties
      /// <summary>
      /// Left empty: this model gets its element ids only from the constructor.
      /// </summary>
      protected  override void InitializeElementIds()
      {
      }

      protected override void InitializeFieldDefinitions()
      {
         // Without a field type list there is nothing to show, so no columns are created.
         if(globalFieldList == null)
            return;
         // Columns are added in display order, with widths in characters: label 15, element type
         // 10, field label 15, unit 5, then 15 for each scenario's value.
         DomainFieldDefinition lblFldDfn = new DomainFieldDefinition(this, LabelField, LabelField.Name, string.Empty);
         FieldDefinitions.Add(lblFldDfn);
         ColumnDefinitions.Add(new ColumnDefinition(lblFldDfn, 15));


         DomainFieldDefinition elemTypeFldDfn = new DomainFieldDefinition(this, ElementTypeField, ElementTypeField.Name, string.Empty);
         FieldDefinitions.Add(elemTypeFldDfn);
         ColumnDefinitions.Add(new ColumnDefinition(elemTypeFldDfn, 10));

         IAttributeDefinition attrDfn =  new DisconnectedAttributeDefinition("FieldLabel", typeof(string));
         attrDfn.Label = TextManager.Current["hsc.info.ReportFieldLabel"];
         FieldLabelFieldDefinition fldDfn = new FieldLabelFieldDefinition(this, attrDfn, globalFieldList);
         FieldDefinitions.Add(fldDfn);
         ColumnDefinitions.Add(new ColumnDefinition(fldDfn, 15));          
         
         attrDfn = new DisconnectedAttributeDefinition("FieldUnit", typeof(string));
         attrDfn.Label = TextManager.Current["hsc.info.ReportFieldUnitLabel"];
         FieldUnitFieldDefinition unitDfn = new FieldUnitFieldDefinition(this, attrDfn, globalFieldList);
         FieldDefinitions.Add(unitDfn);
         ColumnDefinitions.Add(new ColumnDefinition(unitDfn, 5));
         
         // The scenarios are looked up by the comparison's two scenario ids. Each value column
         // then reads under that scenario's alternative of AlternativeTypeID, which is what makes
         // the two columns differ.
         IScenario compScenario1 = (IScenario) DomainDataSet.ScenarioManager.Element(Comparison.ScenarioID1);
         IScenario compScenario2 = (IScenario) DomainDataSet.ScenarioManager.Element(Comparison.ScenarioID2);

         attrDfn = new DisconnectedAttributeDefinition("FieldValue1", typeof(string));
         attrDfn.Label = TextManager.Current["hsc.info.ReportFieldValueLabel", compScenario1.Label];
         // Both value columns share the same field type list, element ids and field delegate; only
         // the label and the alternative id differ.
         FieldValueFieldDefinition valDfn1 = new FieldValueFieldDefinition(this, attrDfn, globalFieldList,  
            base.ElementIds, new FieldByTypeDelegate(GetField), DomainDataSet, compScenario1.AlternativeID(AlternativeTypeID));
            
         FieldDefinitions.Add(valDfn1);
         ColumnDefinitions.Add(new ColumnDefinition(valDfn1, 15));
         
         attrDfn = new DisconnectedAttributeDefinition("FieldValue2", typeof(string));
         attrDfn.Label = TextManager.Current["hsc.info.ReportFieldValueLabel", compScenario2.Label];
         FieldValueFieldDefinition valDfn2 = new FieldValueFieldDefinition(this, attrDfn, globalFieldList,  
            base.ElementIds, new FieldByTypeDelegate(GetField), DomainDataSet, compScenario2.AlternativeID(AlternativeTypeID));
             
         FieldDefinitions.Add(valDfn2);
         ColumnDefinitions.Add(new ColumnDefinition(valDfn2, 15));

         // Every column is marked read-only once all six exist, so this loop must stay after the
         // last Add.
         for(int iIndex = 0; iIndex < columnDefinitions.Count; iIndex++)
            ((ColumnDefinition) columnDefinitions[iIndex]).ColumnReadOnly = true;
      }

      /// <summary>
      /// Looks up the alternative field by field type name for this model's single element type.
      /// System record field types are not handled here and throw.
      /// </summary>
      protected virtual IField GetField(IFieldType fieldType, int elementID)
      {         
         if(fieldType is ISystemRecordFieldType)
            throw new NotSupportedException();
               
         return DomainDataSet.FieldManager.AlternativeField(fieldType.Name, AlternativeTypeID, this.ElementTypeID, 0);
      }
      #endregion 

      #region ITableEditorModel Overriden Properties
      public  IList ColumnDefinitions
      {
         get{return columnDefinitions;} 
      }

      /// <summary>
      /// Row headers show the element id as text.
      /// </summary>
      public string GetRowLabelAt(int aindex)
      {
         return ElementIdAt(aindex).ToString();
      }
      /// <summary>
      /// Unlike the comparison base model, this report table allows no resizing, reordering,
      /// sorting or editing.
      /// </summary>
      public bool SupportsColumnLabelEditing
      {
          get{return false;}
      }
      public bool SupportsColumnReordering
      {
          get{return false;}
      }
      public bool SupportsColumnWidthResizing
      {
          get{return false;}
      }
      public bool SupportsRowHeightResizing
      {
          get{return false;}
      }
      public bool SupportsRowReordering
      {
          get{return false;}
      }
      public bool SupportsSorting
      {
          get{return false;}
      }
      public override bool AllowEdit
      {
         get{return false;}
      }
      public override bool AllowNew
      {
         get{return false;}
      }
      public override bool AllowRemove
      {
         get{return false;}
      }
      #endregion
        
      #region Public Methods
      /// <summary>
      /// Builds a generator with one collection section titled after the alternative type. The
      /// section uses borders, wraps the table, shows group headers and sizes columns by the
      /// character widths set in InitializeFieldDefinitions, with no page break before it.
      /// </summary>
      public IReportGenerator NewReportGenerator()
      {
         string sectionTitle  = TextManager.Current["hsc.info.ReportAlternativeRecordTableSectionTitle", DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeID).Label];
        
         IReportGenerator generator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name,  
            sectionTitle, 0, 0);  
         ITableReportSection section = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(Name, 
            sectionTitle, generator, this); 
      
         section.AddPageBreak = false;
         section.IsFlexTable = false;
       
         section.UseBorders = true;
         section.UseColumnWidthInCharacters = true;
         section.UseGroupHeader = true;
         section.WrapTable = true;
         section.DisplayGroupHeader = true;

         generator.ReportSections.Add(section);

         return generator;
      }
      #endregion

      #region Protected Methods and Properties
      protected Syrofen.ScenarioComparison.Domain.IScenarioComparison Comparison
      {
         get { return comparison; }  
      }
      protected int AlternativeTypeID
      {
         get{return alternativeTypeID;}
      }
      /// <summary>
      /// Created on first use and kept, so every access returns the same generic Label field.
      /// </summary>
      protected IField LabelField 
      { 
         get 
         {  if(labelFld == null)
            labelFld = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
            return labelFld;
         } 
      }
      /// <summary>
      /// Likewise created once per table model and reused.
      /// </summary>
      protected IField ElementTypeField
      {
         get
         {
            if(elementTypeField == null)
               elementTypeField =  new DomainElementTypeField(Project.DomainDataSet);
            return elementTypeField;
         }
      }
      protected IDomainDataSet DomainDataSet 
      { 
         get{return Project.DomainDataSet;}
      }
      #endregion

      #region Private Data Members
      private Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison;
      #endregion
      #region stuff Data 
      private FieldTypeCollection globalFieldList;
      #endregion
   }
}
