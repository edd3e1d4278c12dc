/*
 * Edits the rows of an element's sanitary loads collection as a table. Every row has a
 * LoadDefinition value that chooses a hydrograph, a pattern load or a unit load. That value
 * decides which fields the row shows, its row label and the report section built for it. The
 * constructor saves the field, the project, the owning element's editor model and the parent
 * collection definition. It gets the unit sanitary load and pattern managers from the project's
 * data set if they are unset, then builds field definitions and, after them, columns. Rows cannot
 * be added here, but they can be edited and removed. Pattern choices and the description column
 * read the two managers.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using System.Collections;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.EditorModel.Collections
{
   public class SanitaryLoadsCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase, IListViewEditorModel, IInflowListCollectionTableEditorModel
   {
      /// <summary>
      /// Support element managers used for pattern choices and for building the description column;
      /// they are settable through public properties.
      /// </summary>
      IModelingElementManager m_managerUnitSanitaryLoad;
      IModelingElementManager m_managerPattern;
      ISanitaryLoadsCollectionField m_sanitaryLoadsCollectionField;
      IDomainProject m_project;
      IDomainElementEditorModel m_domainElementEditorModel;
      /// <summary>
      /// Collection definition that opened this table; its ParentPosition is passed on to the
      /// nested hydrograph definition when reporting.
      /// </summary>
      InflowListCollectionFieldDefinition m_parentCollectionFieldDefinition;

      public SanitaryLoadsCollectionTableEditorModel(ICollectionFieldListManager aicflm,
          String stringName, NumericPresentationManager anpm, ISanitaryLoadsCollectionField sanitaryLoadsCollectionField,
          IDomainElementEditorModel domainElementEditorModel, IDomainProject project,
          InflowListCollectionFieldDefinition parentCollectionFieldDefinition,
          CollectionEventArgs e)
          : base(aicflm, stringName, anpm, e)
      {
         m_project = project;
         m_sanitaryLoadsCollectionField = sanitaryLoadsCollectionField;
         m_domainElementEditorModel = domainElementEditorModel;
         m_parentCollectionFieldDefinition = parentCollectionFieldDefinition;

         // Each manager is looked up from the project's data set only if it is still null at this
         // point.
         if (UnitSanitaryLoadManager == null)
         {
            UnitSanitaryLoadManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
         }

         if (PatternLoadManager == null)
         {
            PatternLoadManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
         }

         // Field definitions must exist first, because the column setup finds the LoadDefinition
         // definition by name.
         InitializeFieldDefinitions();
         InitializeColumnDefinitions();
      }

      public Int32 DomainElementID()
      {
         // Element id of the owning editor; a delegate to this method is given to the description
         // field.
         return ParentEditorModel.ElementId;
      }
      public Int32 DomainElementID(Int32 position)
      {
         return ParentEditorModel.ElementIdAt(position);
      }

      public Int32 ItemIDAt(Int32 position)
      {
         // Returns the hydrograph index stored in the row, which identifies the hydrograph and is
         // not the row's position.
         IField sanitaryHydrographIndexField = CollectionFieldListManager.Field("SanitaryHydrographType_HydrographIndex");
         return (Int32)sanitaryHydrographIndexField.GetValue(position);
      }
      /// <summary>
      /// Returns the text to display in the row portion of the grid.
      /// </summary>
      /// <param name="aintIndex">Row index to be displayed.</param>
      public override String GetRowLabelAt(Int32 aintIndex)
      {
         // Negative indexes, and rows whose load definition is null, get an empty label.
         if (aintIndex > -1)
         {
            IPositioningFieldDefinition loadDefinitionField = (IPositioningFieldDefinition)FieldDefinitionNamed("LoadDefinition");
            Object value = loadDefinitionField.GetValueAt(aintIndex);

            if (value != null)
            {
               LoadDefinitionEnum loadDefinitionEnum = (LoadDefinitionEnum)loadDefinitionField.GetValueAt(aintIndex);
               // The text key is the prefix plus the lowercased enum name, so SanitaryUnitLoadType
               // looks up "loaddefinitiontype_sanitaryunitloadtype".
               return TextManager.Current["loaddefinitiontype_" + loadDefinitionEnum.ToString().ToLowerInvariant()];
            }
         }
         return String.Empty;
      }

      /// <summary>
      /// Retrives a report section for the specified row
      /// </summary>
      /// <param name="reportGenerator">report generator</param>
      /// <param name="row">row</param>
      /// <returns>report section</returns>
      public override IReportSection ReportSectionForRow(IReportGenerator reportGenerator, int row)
      {
         IPositioningFieldDefinition loadDefinitionField = (IPositioningFieldDefinition)FieldDefinitionNamed("LoadDefinition");

         // If the row's value matches no case, this empty section is what is returned, still given
         // the position and page break settings below.
         IReportSection reportSection = new NullReportSection();

         LoadDefinitionEnum loadDefinitionEnum = (LoadDefinitionEnum)loadDefinitionField.GetValueAt(row);

         switch (loadDefinitionEnum)
         {
            case LoadDefinitionEnum.SanitaryHydrographType:
                // editId is set to -1 only while the nested hydrograph table is fetched and is put
                // back afterwards, so the outer table's edit id is unchanged once the section is
                // built.
                int origId = editId;
                editId = -1;

                SanitaryHydrographCollectionFieldDefinition sanitaryHydrographCollectionFieldDefinition =
                    (SanitaryHydrographCollectionFieldDefinition)FieldDefinitionNamed("SanitaryInflowHydrographCurve");
                  // The nested hydrograph definition takes the parent collection's position before
                  // its table is requested for this row.
                  sanitaryHydrographCollectionFieldDefinition.ParentPosition = ParentCollectionFieldDefinition.ParentPosition;
                  ITableEditorModel hydrographTableEditorModel = (ITableEditorModel)sanitaryHydrographCollectionFieldDefinition.GetValueAt(row);
                  editId = origId;

               // A hydrograph row is reported as a nested table of its curve, with group header,
               // borders and character-based column widths, and without wrapping.
               reportSection = new
                  XtraReportCollectionSection("SanitaryInflowHydrographCurve",
                  TextManager.Current["SanitaryInflowHydrographCurve"], reportGenerator,
                  hydrographTableEditorModel);

               ((ITableReportSection)reportSection).DisplayGroupHeader = true;
               ((ITableReportSection)reportSection).UseBorders = true;
               ((ITableReportSection)reportSection).UseColumnWidthInCharacters = true;
               ((ITableReportSection)reportSection).UseGroupHeader = true;
               ((ITableReportSection)reportSection).WrapTable = false;
               break;
            case LoadDefinitionEnum.SanitaryPatternLoadType:
               // Pattern rows report their base flow and pattern; unit load rows report the unit
               // load and number of loading units.
               reportSection = new
                  XtraReportSection("SanitaryLoads", TextManager.Current["SanitaryLoads"], reportGenerator);

               reportSection.FieldDefinitions.Add(FieldDefinitionNamed("SanitaryPatternLoadType_SanitaryBaseFlow"));
               reportSection.FieldDefinitions.Add(FieldDefinitionNamed("SanitaryPatternLoadType_PatternID"));
               break;
            case LoadDefinitionEnum.SanitaryUnitLoadType:
               reportSection = new
                  XtraReportSection("SanitaryLoads", TextManager.Current["SanitaryLoads"], reportGenerator);

               reportSection.FieldDefinitions.Add(FieldDefinitionNamed("SanitaryUnitLoadType_UnitSanitaryLoadId"));
               reportSection.FieldDefinitions.Add(FieldDefinitionNamed("SanitaryUnitLoadType_LoadingUnitNumber"));
               break;
         }
         // Every returned section, the empty default included, is laid out by position and without
         // a page break of its own.
         reportSection.UsePosition = true;
         reportSection.AddPageBreak = false;

         return reportSection;
      }

      /// <summary>
      /// Returns a list of field definitions for the specified element.
      /// </summary>
      /// <param name="aintRow">Index of the current row.</param>
      /// <returns>List of field definitions for the specified row.</returns>
      public override System.Collections.IList FieldDefinitionsForRow(Int32 aintRow)
      {
         IPositioningFieldDefinition loadDefinitionField = (IPositioningFieldDefinition)FieldDefinitionNamed("LoadDefinition");

         // Sized to the full definition count, although each row uses at most two definitions.
         IList fieldDefinitions = new ArrayList(FieldDefinitions.Count);

         LoadDefinitionEnum loadDefinitionEnum = (LoadDefinitionEnum)loadDefinitionField.GetValueAt(aintRow);
         // Same mapping as the report sections: a hydrograph row shows only its curve collection,
         // and pattern and unit load rows show two fields each. A value matching no case gives an
         // empty list.
         switch (loadDefinitionEnum)
         {
            case LoadDefinitionEnum.SanitaryHydrographType:
               fieldDefinitions.Add(FieldDefinitionNamed("SanitaryInflowHydrographCurve"));
               break;
            case LoadDefinitionEnum.SanitaryPatternLoadType:
               fieldDefinitions.Add(FieldDefinitionNamed("SanitaryPatternLoadType_SanitaryBaseFlow"));
               fieldDefinitions.Add(FieldDefinitionNamed("SanitaryPatternLoadType_PatternID"));
               break;
            case LoadDefinitionEnum.SanitaryUnitLoadType:
               fieldDefinitions.Add(FieldDefinitionNamed("SanitaryUnitLoadType_UnitSanitaryLoadId"));
               fieldDefinitions.Add(FieldDefinitionNamed("SanitaryUnitLoadType_LoadingUnitNumber"));
               break;
         }
         return fieldDefinitions;
      }

      /// <summary>
      /// Retrieves the checked state of the chosen item.
      /// </summary>
      /// <param name="aposition">The item's index.</param>
      /// <returns>Returns true if checked, false otherwise.</returns>
      public bool GetCheckedAt(int aposition)
      {
         // The list view members are fixed: no item is checked, every image index is 0, and
         // setting a label or a check is refused by returning false. This matches
         // SupportsRowLabelEditing and SupportsCheckBoxes.
         return false;
      }

      /// <summary>
      /// Gets the image index of the image located at the specified index.
      /// </summary>
      /// <param name="aposition">Index of the image in the Image collection of an associated Image Provider.</param>
      /// <returns>Returns the index of the image, at the specified row index.</returns>
      public int GetIndexOfImageAt(int aposition)
      {
         return 0;
      }

      /// <summary>
      /// Sets the row label of the item.
      /// </summary>
      /// <param name="aposition">The item's index.</param>
      /// <param name="alabel">The new value for the item's row label.</param>
      /// <returns>Returns true if set, false otherwise.</returns>
      public bool SetRowLabelAt(int aposition, string alabel)
      {
         return false;
      }

      /// <summary>
      /// Sets the checked state of the item.
      /// </summary>
      /// <param name="aposition">The item's index.</param>
      /// <param name="aboolchecked"></param>
      /// <returns>Returns true if checked, false otherwise.</returns>
      public bool SetCheckedAt(int aposition, bool aboolchecked)
      {
         return false;
      }

      public ISanitaryLoadsCollectionField SanitaryLoadsCollectionField
      {
         get
         {
            return m_sanitaryLoadsCollectionField;
         }
      }

      public override Boolean AllowNew
      {
         get
         {
            // New rows cannot be added through this table; editing and removal are allowed by the
            // two properties below.
            return false;
         }
      }

      public override Boolean AllowEdit
      {
         get
         {
            return true;
         }
      }

      public override Boolean AllowRemove
      {
         get
         {
            return true;
         }
      }

      public IModelingElementManager UnitSanitaryLoadManager
      {
         get
         {
            return m_managerUnitSanitaryLoad;
         }
         set
         {
            m_managerUnitSanitaryLoad = value;
         }
      }

      public IModelingElementManager PatternLoadManager
      {
         get
         {
            return m_managerPattern;
         }
         set
         {
            m_managerPattern = value;
         }
      }

      public override CollectionType CollectionType
      {
         get
         {
            // Reported as a standard collection type.
            return CollectionType.Standard;
         }
      }

      /// <summary>
      /// Represents a flag indicating wheter the collection supports indexed row
      /// label editing.
      /// </summary>
      public bool SupportsRowLabelEditing
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Represents a flag indicating wheter the collection supports check boxes.
      /// </summary>
      public bool SupportsCheckBoxes
      {
         get { return false; }
      }

      protected override void InitializeFieldDefinitions()
      {
         // With no collection field, no definitions are created; column setup returns early in the
         // same case, so the table has no fields and no columns.
         if (SanitaryLoadsCollectionField == null)
         {
            return;
         }

         IEditField field = null;

         field = (IEditField)CollectionFieldListManager.Field("LoadDefinition");
         // The load definition is shown as a choice built from the enumerated field's values.
         FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field));

         field = (IEditField)CollectionFieldListManager.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
         // The unit sanitary load reference gets support element reference commands; its delegate
         // reads ElementId again on each call rather than once here.
         FieldDefinitions.Add(
            GenericFieldDefinitionFactory.NewDomainFieldDefinition(
            this,
            NumericPresentationManager,
            (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject,
            field as IDomainField,
         GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field,
                        CollectionArguments.ApplicationModel,
                        delegate() { return ElementId; },
                        this)));

         field = (IEditField)CollectionFieldListManager.Field("SanitaryUnitLoadType_LoadingUnitNumber");
         // Loading units are formatted with the unclassified numeric formatter. The base flow
         // below uses the flow formatter, so it is displayed in flow units.
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
            field.DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Unclassified.ToString().ToLowerInvariant()]));

         field = (IEditField)CollectionFieldListManager.Field("SanitaryPatternLoadType_SanitaryBaseFlow");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
            field.DefaultValue,
            this.NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]
            ));

         field = (IEditField)CollectionFieldListManager.Field("SanitaryPatternLoadType_PatternID");
         // The pattern reference must stay the last definition added before the lines that follow,
         // because they change the definition at Count - 1. That definition is cast to
         // ChoiceDomainFieldDefinition. It shows each choice's Key, stores its Value, allows
         // picking only and gets its list from GetPatternList.
         FieldDefinitions.Add(
            GenericFieldDefinitionFactory.NewDomainFieldDefinition(
            this,
            NumericPresentationManager,
            (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject,
            field as IDomainField,
      GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field,
                     CollectionArguments.ApplicationModel,
                     delegate() { return ElementId; },
                     this)));

         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
                       new ChoicesDelegate(GetPatternList);

         // The nested hydrograph collection is added last, after the pattern choice settings have
         // been applied.
         FieldDefinitions.Add(NewSanitaryHydrographCollection());
      }

      protected override void InitializeColumnDefinitions()
      {
         if (SanitaryLoadsCollectionField == null)
         {
            return;
         }

         // Only two columns are shown: the load definition and a computed description.
         ColumnDefinitions.Add(new ColumnDefinition(
            FieldDefinitionNamed("LoadDefinition"), 23));

         // The description field uses both managers, so it relies on the constructor having set
         // them before this method runs. It gets the element id through DomainElementID.
         IField fieldDescription = new StormSewer.Support.Domain.SanitaryLoadsCollectionDescriptionField(this.SanitaryLoadsCollectionField, this.CollectionFieldListManager,
            m_managerUnitSanitaryLoad, m_managerPattern, new StormSewer.Support.Domain.ElementIDDelegate(DomainElementID) );

         IFieldDefinition fieldDefinitionDescription = new DomainFieldDefinition(this, fieldDescription, fieldDescription.Name, String.Empty);
         ColumnDefinitions.Add(new ColumnDefinition(fieldDefinitionDescription, 20));
      }

        private IList GetPatternList(IFieldDefinition fd, Int32 id)
      {
         // Used for patterns.
         IField patternCategoryField = ((ISupportElementManager)PatternLoadManager).SupportElementField("PatternCategory");
         FilterContextCollection filter = new FilterContextCollection();
         // Only patterns whose category field equals 0 are selected.
         filter.Add(patternCategoryField, ComparisonOperator.EqualTo, 0); // Fixed

         HmIDCollection selectedIds = (HmIDCollection)((ISupportElementManager)PatternLoadManager).SelectElementIDs(new SortContextCollection(), filter);

        // The selected patterns are wrapped together with an extra localized "fixed" entry of
        // value 0. Labels follow the project's element identifier format.
        ModelingElementManagerWrapper wrapper =
            new ModelingElementManagerWrapper(selectedIds,
              PatternLoadManager, true, new DictionaryEntryEx(TextManager.Current["fixed"], 0, DictionaryEntryExStringType.Key),
              Project.Options.ElementIdentifierFormat);

         return wrapper.AvailableChoices(fd, id);
      }

        private void EditUnitLoads()
        {
            // The unit sanitary load editor model is created with -1 as its second argument.
            Application.Support.UnitSanitaryLoadEditorFormModel unitSanitaryLoadEditorFormModel = new Application.Support.UnitSanitaryLoadEditorFormModel(CollectionArguments.ApplicationModel, -1);
            Syrofen.StormSewer.Forms.Support.UnitSanitaryLoadEditorForm form = new Forms.Support.UnitSanitaryLoadEditorForm(unitSanitaryLoadEditorFormModel);
            FormLibrary.ShowDialog(form, unitSanitaryLoadEditorFormModel.OwnerWindow, true); // don't suspendevents so we see the added/resetted list.

            OnPositionChanged(Position); // update the list in terms of validity.
        }

        private void EditPatterns()
        {
            // first we store changes , otherwise an exception will occur.
            Commit();

            // The pattern editor is limited to the Fixed and LoadingUnit categories; only the keys
            // matter, so the values are null.
            IDictionary fixedOnlyHash = new Hashtable();
            fixedOnlyHash.Add(Syrofen.Domain.LibraryObjects.PatternCategoryEnum.Fixed, null);
            fixedOnlyHash.Add(Syrofen.Domain.LibraryObjects.PatternCategoryEnum.LoadingUnit, null);

            Water.Forms.Application.Components.Patterns.PatternEditorFormModel patternEditorFormModel =
               new Water.Forms.Application.Components.Patterns.PatternEditorFormModel(Project.ProjectManager.ApplicationModel, fixedOnlyHash);

            Syrofen.Domain.ModelingObjects.ReferenceField referenceField = new Syrofen.Domain.ModelingObjects.ReferenceField(CollectionFieldListManager.Field("SanitaryPatternLoadType_PatternID") as IEditField);
            // The editor opens with the current row's pattern already highlighted.
            patternEditorFormModel.InitiallyHighlightedPatternId = (Int32)referenceField.GetValue(Position);

            Water.Forms.Forms.Components.Patterns.PatternEditorForm form = new Syrofen.Water.Forms.Forms.Components.Patterns.PatternEditorForm(patternEditorFormModel);
            FormLibrary.ShowDialog(form, Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true); // don't suspendevents so we see the added/resetted list.

            OnPositionChanged(Position); // update the list in terms of validity.
        }

      private CollectionDomainFieldDefinition NewSanitaryHydrographCollection()
      {
         // Both arguments are -1; the returned field supplies the name used as the definition name
         // and the attribute name.
         IField sanitaryInflowHydrographCurveHydrographCollectionField = SanitaryLoadsCollectionField.GetHydrographFieldFor(-1, -1);

         // The hydrograph definition receives this table as its editor model and the sanitary
         // loads field as its owner.
         CollectionDomainFieldDefinition collectionDomainFieldDefinition =
             new SanitaryHydrographCollectionFieldDefinition(
            sanitaryInflowHydrographCurveHydrographCollectionField.Name,
            typeof(SanitaryHydrographCurveCollectionTableEditorModel), this,
            NumericPresentationManager, sanitaryInflowHydrographCurveHydrographCollectionField,
            sanitaryInflowHydrographCurveHydrographCollectionField.Name,
            SanitaryLoadsCollectionField);

         return collectionDomainFieldDefinition;
      }

      /// <summary>
      /// Private accessors for the context saved by the constructor.
      /// </summary>
      private IDomainElementEditorModel ParentEditorModel
      {
         get
         {
            return m_domainElementEditorModel;
         }
      }

      private IDomainProject Project
      {
         get
         {
            return m_project;
         }
      }

      private InflowListCollectionFieldDefinition ParentCollectionFieldDefinition
      {
         get
         {
            return m_parentCollectionFieldDefinition;
         }
      }
   }
}
