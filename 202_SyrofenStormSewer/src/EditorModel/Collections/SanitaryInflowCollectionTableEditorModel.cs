using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.Domain;

using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    /// <summary>
    /// Editor model for the table of sanitary inflows on one element. Each row has an inflow type,
    /// and that type decides which fields the row reports and which report section it builds.
    /// </summary>
    public class SanitaryInflowCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase, IInflowListCollectionTableEditorModel, ICollectionFieldListManagerEditorModel
    {
        private IInflowListCollectionField m_inflowListCollectionField;
        private IDomainElementEditorModel m_domainElementEditorModel;
        private IDomainProject m_project;

        /// <summary>
        /// Stays -1 until a caller sets it. It is passed to the hydrograph field definition each
        /// time a hydrograph report section is built.
        /// </summary>
        private int m_intParentPosition = -1;

        public SanitaryInflowCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, IDomainProject project, NumericPresentationManager anpm, IInflowListCollectionField inflowListCollectionField, IDomainElementEditorModel domainElementEditorModel)
            : base(aicflm, stringName, anpm, new CollectionEventArgs(project.ProjectManager.ApplicationModel))
        {
            m_inflowListCollectionField = inflowListCollectionField;
            m_domainElementEditorModel = domainElementEditorModel;

            m_project = project;

            // Field definitions must exist before the column definitions, because the columns look
            // them up by name through FieldDefinitionNamed.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #region IInflowListCollectionTableEditorModel Members
        public int DomainElementID()
        {
            return ParentEditorModel.ElementId;
        }

        public int DomainElementID(int position)
        {
            return ParentEditorModel.ElementIdAt(position);
        }

        /// <summary>
        /// Reads the hydrograph index stored in the row at the given position. The cast assumes
        /// that field holds an int for every row it is asked about.
        /// </summary>
        public int ItemIDAt(int position)
        {
            IField hydIndexField = CollectionFieldListManager
                .Field("HydrographLoadType_HydrographIndex");

            return (int)hydIndexField.GetValue(position);
        }
        #endregion

        #region ICollectionEditorModel Members

        /// <summary>
        /// Gets a value indicating whether <see cref="AddNew"/> method can be called to create a new collection element.
        /// </summary>
        /// <value>
        /// Returns <see langword="True"/> if you can add new elements from the list
        /// by using the <see cref="AddNew"/> method; otherwise, returns <see langword="False"/>.
        /// </value>
        public override bool AllowNew
        {
            get
            {
                // Rows are never added through this table, so AddNew is not offered.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection allows editing of elements.
        /// </summary>
        /// <value>
        /// Returns <see langword="True"/> if you can edit elements of the collection;
        /// otherwise, returns <see langword="False"/>.
        /// </value>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the type of collection.
        /// </summary>
        /// <value>The type of collection.</value>
        public override CollectionType CollectionType
        {
            get
            {
                return CollectionType.Standard;
            }
        }
        #endregion

        #region IElementTypeCollection Members
        public bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return false;
            }
        }

        public IModelingElementManager PatternLoadManager
        {
            get
            {
                // The pattern manager is fetched from the data set on every access, not cached.
                // The description column and the pattern choice list both read from it.
                return DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            }
        }
        #endregion

        #region ICummulativeBuildupEditorModel Members

        public ICalculationOptionsManager CalculationOptionsManager
        {
            get
            {
                return DomainDataSet.ScenarioManager.CalculationOptionsManager("GVFPressureEngine");
            }
        }
        #endregion

        #region IParentPositionEditorModel Members

        public int ParentPosition
        {
            get
            {
                return m_intParentPosition;
            }
            set
            {
                m_intParentPosition = value;
            }
        }

        #endregion

        #region CollectionEditorModelBase Members
        /// <summary>
        /// Initializes the field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Both initializers return without adding anything when no inflow list field was
            // supplied. Such a model has no fields or columns, and lookups by name will find
            // nothing.
            if (InflowListCollectionField == null)
            {
                return;
            }

            IEditField ief = null;

            ief = (IEditField)CollectionFieldListManager.Field("InflowType");
            FieldDefinitions.Add(
                ChoiceFieldDefinitionFactory.New(ief.Name, this, (IEnumeratedField)ief));

            ief = (IEditField)CollectionFieldListManager.Field("FixedLoadType_FixedLoad");
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue,
                                                  NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]));

            ief = (IEditField)CollectionFieldListManager.Field("InflowPatternType_BaseInflow");
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue,
                                                  NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]));

            // The pattern field is wrapped as a collection reference so its value can be picked
            // from a list of support elements. The commands added below belong to this wrapped
            // field.
            ief = new CollectionReferenceField((IEditField)CollectionFieldListManager.Field("InflowPatternType_InflowPattern"));
            FieldDefinitions.Add(
                new ChoiceDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue));

            CommandItemCollection cic = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(ief, CollectionArguments.ApplicationModel, delegate() { return ElementId; }, this);
            // The definition just added is always the last entry, so FieldDefinitions.Count - 1
            // addresses the pattern definition. Inserting another Add before these lines would
            // configure the wrong definition.
            for (int x = 0; x < cic.Count; x++)
            {
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(cic[x]);
            }

            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandlePatternList);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(InflowPattern_ValueSet);

            // Passing -1, -1 asks for the hydrograph field without a specific element or index.
            // Only its name and type are needed to create the list definition.
            IField hydField = InflowListCollectionField.GetHydrographFieldFor(-1, -1);
            FieldDefinitions.Add(new InflowHydrographListCollectionFieldDefinition(hydField.Name,
                             typeof(InflowHydrographListCollectionTableEditorModel),
                             this, NumericPresentationManager, hydField, hydField.Name,
                             InflowListCollectionField));
        }

        /// <summary>
        /// Initializes the column definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if (InflowListCollectionField == null)
            {
                return;
            }

            // Column widths are given as 20 characters. The second column derives its text from
            // each row's inflow data, not from a single stored field.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(
                            "InflowType"), 20));

            // The description field reads the element id through a delegate. It therefore follows
            // whichever element the parent editor model currently shows.
            IField idf = new SanitaryInflowCollectionDescriptionField(InflowListCollectionField, 
                CollectionFieldListManager, PatternLoadManager,
                new Syrofen.StormSewer.Support.Domain.ElementIDDelegate(GetElementID));

            IFieldDefinition ifd = new DomainFieldDefinition(this, idf, idf.Name, "");

            ColumnDefinitions.Add(new ColumnDefinition(ifd, 20));
        }
        #endregion

        private int GetElementID()
        {
            return ParentEditorModel.ElementId;
        }

        private void EditPatternLoad()
        {
            // Only Inflow and BaseFlow patterns are offered. The Hashtable is used as a set, so
            // every value is null.
            IDictionary categoryDictionary = new Hashtable();
            categoryDictionary.Add(PatternCategoryEnum.Inflow, null);
            categoryDictionary.Add(PatternCategoryEnum.BaseFlow, null);

            // Passing -1 opens the editor without a highlighted pattern. The position is re-raised
            // afterward so the row is read again after edits.
            ActionBase<bool, IQueryApplicationState> pefa = CollectionArguments.ApplicationModel.GetActionFactory<StormSewerActionFactory>()
                .GetOpenPatternEditorAction(categoryDictionary, -1);

            pefa.Execute();

            base.OnPositionChanged(this.Position);
        }

        private CollectionDomainFieldDefinition NewHydrographLoadCollection()
        {
            return null;
        }

        private void EditPatterns()
        {
            // Pending edits are committed first, so the highlighted pattern id read below reflects
            // the current row.
            base.Commit();

            IDictionary categoryDictionary = new Hashtable();
            categoryDictionary.Add(PatternCategoryEnum.Inflow, null);
            categoryDictionary.Add(PatternCategoryEnum.BaseFlow, null);
            Water.Forms.Application.Components.Patterns.PatternEditorFormModel pefm =
                new Water.Forms.Application.Components.Patterns.PatternEditorFormModel(Project.ProjectManager.ApplicationModel, categoryDictionary);

            ReferenceField rf = new ReferenceField(CollectionFieldListManager.Field("InflowPatternType_InflowPattern") as IEditField);
            // The cast assumes the row stores an int pattern id. When no pattern is set, 0 would
            // be read, which is the id used by the fixed-load entry in HandlePatternList.
            pefm.InitiallyHighlightedPatternId = (int)rf.GetValue(Position);
            Water.Forms.Forms.Components.Patterns.PatternEditorForm pef = new Water.Forms.Forms.Components.Patterns.PatternEditorForm(pefm);
            FormLibrary.ShowDialog(pef, Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true);

            base.OnPositionChanged(this.Position);
        }

        private IList HandlePatternList(IFieldDefinition fd, int id)
        {
            // Only patterns whose PatternCategory equals 0 are listed.
            IField categoryField = ((ISupportElementManager)PatternLoadManager).SupportElementField("PatternCategory");

            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(categoryField, ComparisonOperator.EqualTo, 0);

            HmIDCollection patternIDs = (HmIDCollection)((ISelectableManager)PatternLoadManager).SelectElementIDs(new SortContextCollection(), filters);

            // An extra entry with value 0, labelled "FixedLoadPattern", is added to the choices.
            // Picking it stores 0 as the pattern id.
            ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(patternIDs, PatternLoadManager, true,
                new DictionaryEntryEx(TextManager.Current["FixedLoadPattern"], 0, default(DictionaryEntryExStringType)),
                Project.Options.ElementIdentifierFormat);

            return wrapper.AvailableChoices(fd, id);
        }

        private void InflowPattern_ValueSet(object sender, EventArgs e)
        {
        }

        #region Properties

        private IInflowListCollectionField InflowListCollectionField
        {
            get
            {
                return m_inflowListCollectionField;
            }
        }

        private IDomainElementEditorModel ParentEditorModel
        {
            get
            {
                return m_domainElementEditorModel;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return Project.DomainDataSet;
            }
        }

        private IDomainProject Project
        {
            get
            {
                return m_project;
            }
        }

        #endregion

        #region ICollectionManagerEditorModel members

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        #endregion

        #region IListViewEditorModel Members

        /// <summary>
        /// Gets the localized label of the inflow type of the row located at the specified position.
        /// </summary>
        /// <param name="aintIndex">An <see langword="int"/> that represents the zero-based index within
        /// the collection of the row whose label is being retrieved.</param>
        /// <returns>A <see langword="string"/> that represents the label for the specified row,
        /// or an empty string if the index is negative.</returns>
        public override string GetRowLabelAt(int aintIndex)
        {
            // A negative index yields an empty label. Otherwise the text key is "inflowtype_"
            // followed by the lower-cased enum name, for example "inflowtype_fixedloadtype".
            if (aintIndex > -1)
            {
                IPositioningFieldDefinition ipfd =
                    (IPositioningFieldDefinition)FieldDefinitionNamed("InflowType");

                InflowTypeEnum uit = (InflowTypeEnum)ipfd.GetValueAt(aintIndex);

                return TextManager.Current[
                    String.Concat("inflowtype_", uit.ToString().ToLowerInvariant())];
            }

            return String.Empty;
        }

        /// <summary>
        /// Gets the state of the check box that appears in the first column of the row
        /// located at the specified position.
        /// </summary>
        /// <param name="aposition">An <see langword="int"/> that represents the zero-based index within
        /// the collection of the row whose unique key is being retrieved.</param>
        /// <returns><see langword="True"/> if the specified row is selected or checked;
        /// otherwise, returns <see langword="False"/>.</returns>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
        /// Sets the label text at the specified position.
        /// </summary>
        /// <param name="aposition">An <see langword="int"/> that represents the zero-based index within
        /// the collection of the row whose unique key is being retrieved.</param>
        /// <param name="alabel">A <see langword="string"/> that specifies the new label text to be displayed
        /// in the first column of the specified row.</param>
        /// <returns><see langword="True"/> if <paramref name="alabel"/> contains valid text to be used
        /// as the label text; otherwise, returns <see langword="False"/>.</returns>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Sets whether the check box that appears in the first column of the row
        /// located at the specified position is checked.
        /// </summary>
        /// <param name="aposition">An <see langword="int"/> that represents the zero-based index within
        /// the collection of the row whose unique key is being retrieved.</param>
        /// <param name="aboolchecked">A <see langword="bool"/> value indicating whether to check or uncheck
        /// the indicated row.
        /// <para><see langword="True"/> to have the first column checkbox checked;
        /// otherwise, <see langword="False"/>.</para></param>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        #endregion

        #region IReportCapable Members

        /// <summary>
        /// Gets the report section for the row at the indicated position.
        /// </summary>
        /// <param name="reportGenerator">A <see cref="IReportGenerator"/> that will
        ///     "own" the report section obtained by this method.</param>
        /// <param name="row">An <see langword="int"/> that represents the
        /// zero-based index within the collection of the row whose unique key
        /// is being retrieved.</param>
        /// <returns>The <see cref="IReportSection"/> for the indicated row.</returns>
        public override IReportSection ReportSectionForRow(IReportGenerator reportGenerator, int row)
        {
            // Each inflow type gets its own section layout. A type not handled here produces a
            // NullReportSection rather than null.
            IPositioningFieldDefinition ipfd =
                    (IPositioningFieldDefinition)FieldDefinitionNamed("InflowType");

            IReportSection result = null;

            switch ((InflowTypeEnum)ipfd.GetValueAt(row))
            {
                case InflowTypeEnum.FixedLoadType:
                    XtraReportSection sect = new XtraReportSection(
                        "FixedLoadType_FixedLoad",
                        TextManager.Current["FixedLoadType_FixedLoad"], reportGenerator);

                    sect.FieldDefinitions.Add(FieldDefinitionNamed("FixedLoadType_FixedLoad"));
                    result = sect;
                    sect.UsePosition = true;
                    sect.SupportsRegeneration = true;
                    break;

                case InflowTypeEnum.HydrographLoadType:
                    InflowHydrographListCollectionFieldDefinition fd = (InflowHydrographListCollectionFieldDefinition)FieldDefinitionNamed("InflowHydrographList");
                    // The hydrograph definition is shared across rows. It is given the current
                    // parent position before the section is built, so the section lists the right
                    // element's hydrographs.
                    fd.ParentPosition = this.ParentPosition;

                    XtraReportCollectionSection sect2 = new XtraReportCollectionSection("InflowHydrographList",
                                    TextManager.Current["InflowHydrographList"], reportGenerator,
                                    fd);

                    sect2.AddPageBreak = false;
                    sect2.DisplayGroupHeader = true;
                    sect2.UseBorders = true;
                    sect2.UseColumnWidthInCharacters = true;
                    sect2.UseGroupHeader = true;
                    sect2.WrapTable = false;
                    sect2.UsePosition = true;
                    result = sect2;
                    sect2.SupportsRegeneration = true;
                    break;

                case InflowTypeEnum.InflowPatternType:
                    XtraReportSection sect3 = new XtraReportSection(
                        "InflowPatternType_BaseInflow",
                        TextManager.Current["inflowtype_inflowpatterntype"], reportGenerator);

                    sect3.FieldDefinitions.Add(FieldDefinitionNamed("InflowPatternType_BaseInflow"));
                    sect3.FieldDefinitions.Add(FieldDefinitionNamed("InflowPatternType_InflowPattern"));
                    result = sect3;
                    sect3.UsePosition = true;
                    sect3.SupportsRegeneration = true;
                    break;
            }

            if (result == null)
            {
                return new NullReportSection();
            }

            return result;
        }

        /// <summary>
        /// Gets the dictionary of field definitions indicating which
        /// field definitions are to be reported based on the row that
        /// the report generator is iterating.
        /// </summary>
        /// <param name="aintRow">An <see langword="int"/> that represents the
        /// zero-based index currently being iterated by the report generator.</param>
        /// <returns>The dictionary of field definitions to be reported
        /// within the current row.</returns>
        public override IList FieldDefinitionsForRow(int aintRow)
        {
            // The fields returned must match the ones ReportSectionForRow puts in that type's
            // section. A type with no match returns null, not an empty list.
            IList result = new ArrayList(6);

            IPositioningFieldDefinition ipfd =
                    (IPositioningFieldDefinition)FieldDefinitionNamed("InflowType");

            switch ((InflowTypeEnum)ipfd.GetValueAt(aintRow))
            {
                case InflowTypeEnum.FixedLoadType:
                    result.Add(FieldDefinitionNamed("FixedLoadType_FixedLoad"));
                    break;

                case InflowTypeEnum.HydrographLoadType:
                    result.Add(FieldDefinitionNamed("InflowHydrographList"));
                    break;

                case InflowTypeEnum.InflowPatternType:
                    result.Add(FieldDefinitionNamed("InflowPatternType_BaseInflow"));
                    result.Add(FieldDefinitionNamed("InflowPatternType_InflowPattern"));
                    break;
            }

            if (result.Count == 0)
            {
                return null;
            }

            return result;
        }

        #endregion
    }
}
