/*
 * Models the grid of demands for one element, where each row is a base flow and a demand pattern.
 * The constructor stores the parent form UI model first and then builds the field and column
 * definitions. Both initializers return early when that model is null, which leaves the grid with
 * no fields and no columns. Pattern choices come from the open project's pattern manager, leaving
 * out demand-proportion patterns and adding a "fixed pattern" entry with value 0. The edit command
 * opens the pattern manager on the currently selected pattern. The capability properties fix the
 * grid as sortable and resizable, with rows that can be added, edited and removed, while columns
 * and rows cannot be reordered.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class DemandCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {

        private IParentFormUIModel m_parentFormUIModel;

        #region Public Constructors

        public DemandCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IParentFormUIModel parentFormUIModel)
            :
            base(aicflm, stringName, anpm)
        {
            // This must come before the two Initialize calls, because both of them read
            // ParentFormUIModel.
            m_parentFormUIModel = parentFormUIModel; 
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #endregion // Public Constructors

        #region Public Methods

        public override string GetTabularReportDisplayValue()
        {
            // The tabular report shows a localized summary built from the row count; for example,
            // 3 rows pass "3" into the "CollectionMoreItems" text.
            return TextManager.Current["CollectionMoreItems", Count.ToString()];
            
        }

        #endregion // Public Methods

        #region Public Properties

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }
        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }
        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }
        public override bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }
        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }
        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }


        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        #endregion // Public Properties

        #region Protected Methods

        protected override void InitializeFieldDefinitions()
        {
            if (ParentFormUIModel == null)
                return;
            
            IEditField iedf = null;
            IField ifield = null;

            iedf = (IEditField)CollectionFieldListManager.Field("DemandCollection_BaseFlow");

            // The base flow uses the formatter stored under the lower-case name of
            // StandardNumericFormatters.UnitizedDouble, not one taken from the field's own type.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iedf, iedf.Name, iedf.DefaultValue, NumericPresentationManager[StandardNumericFormatters.UnitizedDouble.ToString().ToLowerInvariant()]));

            IEditField ref1 = (IEditField)CollectionFieldListManager.Field("DemandCollection_DemandPattern");
            // The pattern field is wrapped in a ReferenceField so that the choice column stores a
            // pattern element ID.
            ifield = new ReferenceField(ref1);

            // The list for this choice column comes from HandleGetPatternList.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ifield.Name, this, ifield, new ChoicesDelegate(this.HandleGetPatternList), true, 0)); 
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count -1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate=true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;

            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPattern"], new SimpleCommand(this.EditDemandPattern)));     


        }

        protected override void InitializeColumnDefinitions()
        {
            if (ParentFormUIModel == null)
                return;

            // Both columns are 25 wide, and each is found by the field name used in
            // InitializeFieldDefinitions.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DemandCollection_BaseFlow"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DemandCollection_DemandPattern"), 25));
        }

        #endregion // Protected Methods

        #region Private Properties

        private IParentFormUIModel ParentFormUIModel
        {
            get { return m_parentFormUIModel; }
        }

        #endregion // Private Properties

        #region Private Methods

        private void EditDemandPattern()
        {
            // Takes the pattern ID currently bound to the pattern field and passes it with the
            // DemandPatternManager command, so that the manager is opened for that value.
            IBindingFieldDefinition fd = FieldDefinitionNamed("DemandCollection_DemandPattern") as IBindingFieldDefinition;
            Object idPattern = fd.Value;

            ParentFormUIModel.ExecuteCommand(CommandType.DemandPatternManager, idPattern );
        }

        private IList HandleGetPatternList(IFieldDefinition afd, int aintId)
        {
            //Need to protect for no project situations like if somebody is creating
            //a new node class or pipe class that includes a demand collection
            if ((ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject != null) && (ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject.IsOpen))
            {

                // The current project is cast to IDomainProject to reach its domain data set.
                IDomainDataSet dds = ((Framework.Application.IDomainProject)ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
                IField fieldCategory = dds.SupportElementManager((int)SupportElementType.IdahoPatternElementManager)
                                                                                                 .SupportElementField("PatternCategory");
                // The filter keeps every pattern whose category differs from DemandProportion, so
                // patterns in that category never appear in this list.
                IFilterContext filter = new FilterContext(fieldCategory,
                                                            ComparisonOperator.NotEqualTo,
                                                            (int)Syrofen.Domain.LibraryObjects.PatternCategoryEnum.DemandProportion);

                FilterContextCollection fcc = new FilterContextCollection(new IFilterContext[] { filter });
                
                // Selects the filtered pattern IDs, with an empty sort collection.
                HmIDCollection idPatterns = (HmIDCollection)dds.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(new SortContextCollection(),fcc);

                IField labelField = dds.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoPatternElementManager);

                // The choices are limited to the filtered IDs and start with a "FixedPattern"
                // entry whose value is 0, which stands for no pattern curve; labels follow the
                // project's element identifier format.
                ModelingElementManagerWrapper choices = new ModelingElementManagerWrapper(
                    idPatterns,
                    dds.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
                    true,
                    new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0),
                    ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat);

                return choices.AvailableChoices(afd, aintId);
            }
            else
                return new ArrayList();

        }

        #endregion // Private Methods

    }
}
