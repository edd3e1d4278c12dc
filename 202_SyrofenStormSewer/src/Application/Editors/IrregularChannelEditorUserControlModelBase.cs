/*
 * Builds the shared editor model behind the irregular-channel section editors, including the
 * window title, the friction-method choice and a printable section report. GetTitle and the report
 * path read fields from the wrapped domain element editor model. The report path combines a report
 * generator from an overridable factory with a PNG image exported from a TeeChart graph. The
 * active scenario's solver decides which roughness column name FrictionMethodFieldName returns,
 * and that name is cached on first use. Derived classes supply every field name by overriding the
 * virtual properties, whose base getters throw NotImplementedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Support.Support;
using Steema.TeeChart;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.StormSewer.Application.Editors
{
    /// <summary>
    /// Derived classes must override each field-name property they use, because the base getters
    /// throw instead of returning a default.
    /// </summary>
    public abstract class IrregularChannelEditorUserControlModelBase : SyrofenUserControlModel
    {
        #region Fields (3)
        /// <summary>
        /// An empty string means the friction-method field name has not been worked out yet;
        /// FrictionMethodFieldName fills it on first read.
        /// </summary>
        private string m_FrictionMethodFieldName = string.Empty;
        private Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate m_measureStringDelegate;

        /// <summary>
        /// Created on first access through the IrregularSectionOverbankControlModel property, so a
        /// derived factory override is used for it.
        /// </summary>
        private IrregularSectionOverbankControlModel m_IrregularSectionOverbankControlModel;

        private string m_strTitleKey;


        /// <summary>
        /// This is the cached reference to the editor model.
        /// </summary>
        private readonly IDomainElementEditorModel m_domainElementEditorModel;
        private readonly IDomainDataSet m_domainDataSet;
        #endregion Fields

        #region Constructors (1)
        /// <summary>
        /// Only stores its arguments; no field lookups or solver queries happen until a member
        /// needs them.
        /// </summary>
        public IrregularChannelEditorUserControlModelBase(IDomainElementEditorModel adomainElementEditorModel, IApplicationModel aapplicationModel, IDomainDataSet adomainDataSet, string astrName, string astrTitleKey)
            : base(astrName, aapplicationModel)
        {
            m_domainElementEditorModel = adomainElementEditorModel;
            m_domainDataSet = adomainDataSet;

            m_strTitleKey = astrTitleKey;
        }
        #endregion Constructors

        #region Public Methods (5)
        /// <summary>
        /// Builds the title by formatting the text stored under TitleKey with two arguments: the
        /// localized element type name and the element's current "Label" field value, cast to
        /// string.
        /// </summary>
        public string GetTitle()
        {
            string stringTitle = string.Empty;
            IBindingFieldDefinition bfd = (IBindingFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed("Label");

            // Support elements and domain elements keep their type names in separate lookups, so
            // the element type ID is resolved through whichever one fits the editor model's
            // runtime type.
            if (DomainElementEditorModel is GraphicalSupportElementEditorModelBase)
            {
                stringTitle = TextManager.Current[TitleKey,
                    TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(DomainElementEditorModel.ElementTypeID), new string[] { }],
                    (string)bfd.Value];
            }
            else
            {
                stringTitle = TextManager.Current[TitleKey,
                    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainElementEditorModel.ElementTypeID), new string[] { }],
                    (string)bfd.Value];
            }

            return stringTitle;
        }

        /// <summary>
        /// Builds the roughness and collection sections from the report editor model, then adds the
        /// graph image as a third section, runs the report, and opens it only when RunReport
        /// returns true.
        /// </summary>
        public void LaunchIrregularSectionReport(object graph, string reportTitle)
        {
            Syrofen.Framework.EditorModel.IrregularSectionReportEditorModel ersrem = NewIrregularSectionReportEditorModel(reportTitle);
            // The factory result is cast to the generic report editor model, so any override of
            // NewIrregularSectionReportEditorModel must return that type or an
            // InvalidCastException is thrown here.
            IReportGenerator generator = ((IrregularChannelReportEditorModel.GenericIrregularSectionReportEditorModel)ersrem).NewReportGenerator(DomainElementEditorModel.ElementId);

            using (MemoryStream msPng = new MemoryStream())
            {
                TChart chart = (TChart)graph;
                // The graph argument must be a TChart, otherwise the cast above throws; the chart
                // is written as PNG bytes into memory rather than to a file.
                chart.Export.Image.PNG.Save(msPng);
                // Writing leaves the stream at its end, so it is rewound before Image.FromStream
                // reads it back.
                msPng.Position = 0;
                System.Drawing.Image pngImage = System.Drawing.Image.FromStream(msPng);

                // The image section is added after the sections NewReportGenerator already
                // created, so it follows them in the report and carries the same title as
                // GetTitle.
                IReportSection irs = new XtraReportImageSection(this.Name, GetTitle(), generator, pngImage, true, false);
                generator.ReportSections.Add(irs);

                ReportGeneratorCollection rgc = new ReportGeneratorCollection();
                rgc.Add(generator);

                // The report runs inside the memory-stream block, so the stream behind the image
                // stays open while the report uses the image.
                using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, rgc))
                {
                    reportModel.MeasureStringDelegate = MeasureStringDelegate as MeasureStringDelegate;
                    // The progress form is built around the report model and owned by the
                    // application's main window.
                    EyeCandyProgressForm form = new EyeCandyProgressForm(reportModel, DomainApplicationModel.UserInterface.OwnerWindow);

                    try
                    {
                        if (reportModel.RunReport())
                        {
                            reportModel.OpenReport();
                        }
                    }
                    finally
                    {
                        // Runs even when the report fails or is cancelled, so no progress window
                        // is left open.
                        FormManager.Current.CloseAll();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the integer value indicating the way Hm (total friction head) should be calculated. This is based upon the
        /// solver that is currently selected for the active scenario.
        /// </summary>
        /// <returns></returns>
        public virtual int GetFrictionMethodValueForSelectedSolver()
        {
            // Finds which engine the composite "IxsalioProductEngine" currently uses for the
            // active scenario; the returned type name picks the switch case below.
            int intActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            string strEngineTypeName =
                ((CompositeNumericalEngineBase)DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(intActiveScenarioID).NumericalEngineTypeName;

            IScenario scenario = ((IScenario)DomainDataSet.ScenarioManager.Element(intActiveScenarioID));
            Syrofen.Support.Support.IField field = null;
            // The calculation options ID belongs to the scenario, and the field read below takes
            // its value for that ID.
            int intCalculationOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
            int intValueToReturn = 0;

            // For GVF engines the stored HmFrictionMethod option is returned; for
            // CivilStormDynamicEngine Manning is returned; any other engine name leaves the result
            // at 0.
            switch (strEngineTypeName)
            {
                case "GVFEngine":
                case "GVFPressureEngine":
                    field = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField(
                        "HmFrictionMethod");
                    intValueToReturn = (int)field.GetValue(intCalculationOptionsID);
                    break;
                case "CivilStormDynamicEngine":

                    // Always return Manning's Equation (at least for now).
                    intValueToReturn = (int)
                                       FrictionMethodTypeEnum.Manning;
                    break;
            }

            return intValueToReturn;
        }
        #endregion Public Methods

        #region Virtual Methods (24)

        /// <summary>
        /// The base returns null for any arguments; derived classes that have roughness values
        /// override it.
        /// </summary>
        public virtual object GetRoughnessValues(params object[] args)
        {
            return null;
        }

        /// <summary>
        /// Names the field holding the roughness type; GetCurrentRoughtnessTypeValue reads it, so
        /// IsOverbankType and IsHorizontalSegmentType depend on an override.
        /// </summary>
        public virtual string RoughnessTypeFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelTypeLeftBankStationFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelTypeRightBankStationFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelManningNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string LeftManningNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string RightManningNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelHazenWilliamsCFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string RightHazenWilliamsCFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string LeftHazenWilliamsCFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelDarcyWeisbachEFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string LeftDarcyWeisbachEFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string RightDarcyWeisbachEFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelKuttersNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string LeftKuttersNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string RightKuttersNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string StationFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ElevationFieldName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Names the collection field that the report, the graph viewer model and the roughness
        /// section category are all read from.
        /// </summary>
        public virtual string IrregularChannelCollectionListFieldName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This and the next three collection names are the values GetFractionMethodFieldName
        /// chooses from, one per friction method.
        /// </summary>
        public virtual string IrregularChannelCollection_ManningsNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string IrregularChannelCollection_DarcyWeisbachEFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string IrregularChannelCollection_HazenWilliamsCFieldName
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string IrregularChannelCollection_KuttersNFieldName
        {
            get { throw new NotImplementedException(); }
        }

        #endregion Virtual Methods

        #region Properties (14)

        /// <summary>
        /// Built once, on the first read, through the virtual
        /// NewIrregularSectionOverbankControlModel; later reads return the same instance.
        /// </summary>
        public IrregularSectionOverbankControlModel IrregularSectionOverbankControlModel
        {
            get
            {
                if (m_IrregularSectionOverbankControlModel == null)
                {
                    m_IrregularSectionOverbankControlModel = NewIrregularSectionOverbankControlModel();
                }
                return m_IrregularSectionOverbankControlModel;
            }
        }

        /// <summary>
        /// Gets the constant identifying HorizontalSegmentType.
        /// See roughnessTypeEnum.cs for details
        /// </summary>
        public int HorizontalSegmentTypeID
        {
            get { return (int)RoughnessTypeEnum.HorizontalSegment_RoughnessType; }
        }

        /// <summary>
        /// Gets the constant identifying SingleRoughnessType.
        /// See roughnessTypeEnum.cs for details
        /// </summary>
        public int SingleRoughnessTypeID
        {
            get { return (int)RoughnessTypeEnum.Single_RoughnessType; }
        }

        /// <summary>
        /// Gets the constant identifying BankChannelType.
        /// See roughnessTypeEnum.cs for details
        /// </summary>
        public int BankChannelTypeID
        {
            get { return (int)RoughnessTypeEnum.BankChannel_RoughnessType; }
        }

        /// <summary>
        /// Gets whether the current Roughness Type is a OverbankType.
        /// </summary>
        public bool IsOverbankType
        {
            // True only when the stored roughness type equals the bank-channel constant; a null
            // stored value counts as single roughness, so this gives false.
            get { return GetCurrentRoughtnessTypeValue() == BankChannelTypeID; }
        }


        /// <summary>
        /// Gets whether the current Roughness Type is a HorisontalSegmentType.
        /// </summary>
        public bool IsHorizontalSegmentType
        {
            // Same comparison as IsOverbankType but against the horizontal-segment constant.
            get { return GetCurrentRoughtnessTypeValue() == HorizontalSegmentTypeID; }
        }

        /// <summary>
        /// Gets the DomainElementEditorModel.
        /// </summary>
        public IDomainElementEditorModel DomainElementEditorModel
        {
            get { return m_domainElementEditorModel; }
        }

        public MeasureStringDelegate MeasureStringDelegate
        {
            get { return m_measureStringDelegate; }
            set { m_measureStringDelegate = value; }
        }

        public Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManager
        {
            // ApplicationModel must also be an IProjectApplicationModel, otherwise the cast
            // throws.
            get { return ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.NumericPresentationManager; }
        }

        public string FrictionMethodFieldName
        {
            get
            {
                // Worked out once per instance: if the solver or its friction option changes
                // later, this property keeps returning the first name it found.
                if (m_FrictionMethodFieldName == string.Empty)
                {
                    // For example, a GVF engine whose HmFrictionMethod is Kutter yields the
                    // Kutter's n collection field name.
                    int FractionMethodEnumValue = GetFrictionMethodValueForSelectedSolver();

                    m_FrictionMethodFieldName = GetFractionMethodFieldName(FractionMethodEnumValue);
                }

                return m_FrictionMethodFieldName;
            }
        }


        /// <summary>
        /// Returns a list containing FieldDefinitions to be used for a 
        /// report on this IrregularSectionEditorModel.
        /// </summary>
        public virtual IList ReportEditorFieldDefinitions
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether this IrregularChannelEditorUserControlModelBase OverBanks.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Boolean"/> representing whether the editormodel supports overbanks.
        /// </returns>
        public virtual bool SupportOverBankType
        {
            // The base reports no overbank support; derived editors that handle overbanks override
            // this to return true.
            get { return false; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Maps a friction method value to the collection field holding that method's roughness
        /// coefficient.
        /// </summary>
        private string GetFractionMethodFieldName(int FractionMethodTypeID)
        {
            switch ((FrictionMethodTypeEnum)FractionMethodTypeID)
            {
                case FrictionMethodTypeEnum.Manning:
                    return IrregularChannelCollection_ManningsNFieldName;
                case FrictionMethodTypeEnum.HazenWilliams:
                    return IrregularChannelCollection_HazenWilliamsCFieldName;
                case FrictionMethodTypeEnum.DarcyWeisbach:
                    return IrregularChannelCollection_DarcyWeisbachEFieldName;
                case FrictionMethodTypeEnum.Kutter:
                    return IrregularChannelCollection_KuttersNFieldName;
                // Any value that is not one of the four listed methods, including the 0 returned
                // for other engines, falls back to the Manning's n field.
                default:
                    return IrregularChannelCollection_ManningsNFieldName;
            }
        }
        #endregion Properties

        #region Methods (4)

        /// <summary>
        /// The report editor model is named "IrregularSection" and gets this editor's collection
        /// field name and ReportEditorFieldDefinitions, so both overrides must be in place before a
        /// report is launched.
        /// </summary>
        protected virtual Syrofen.Framework.EditorModel.IrregularSectionReportEditorModel NewIrregularSectionReportEditorModel(string areportTitle)
        {
            return new IrregularChannelReportEditorModel.GenericIrregularSectionReportEditorModel("IrregularSection", areportTitle, DomainElementEditorModel, IrregularChannelCollectionListFieldName,
                                                                ReportEditorFieldDefinitions);
        }

        /// <summary>
        /// Passes this model as the owner, so the overbank model reads the domain editor model
        /// through it.
        /// </summary>
        protected virtual IrregularSectionOverbankControlModel NewIrregularSectionOverbankControlModel()
        {
            return new IrregularSectionOverbankControlModel("IrregularSectionOverbankControlModel", DomainApplicationModel, this);
        }

        /// <summary>
        /// Idn determining Roughness Type value.
        /// </summary>
        /// <returns></returns>
        public virtual int GetCurrentRoughtnessTypeValue()
        {
            // Looks up the field whose name RoughnessTypeFieldName returns; the cast assumes it is
            // a binding field definition.
            IBindingFieldDefinition roughnessTypeFieldNameBfd = (IBindingFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed(RoughnessTypeFieldName);

            object enumValue = roughnessTypeFieldNameBfd.Value;

            // A null value stands for single roughness; any other value is unboxed to its integer
            // form.
            return (int)(enumValue == null ? RoughnessTypeEnum.Single_RoughnessType : enumValue);
        }
        /// <summary>
        /// The collection field's value must be a CollectionElementTableEditorModelBase; it becomes
        /// the data of a graph viewer form model named after this model.
        /// </summary>
        private SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            CollectionDomainFieldDefinition cfd1 =
                (CollectionDomainFieldDefinition)aeditormodelDomain.FieldDefinitionNamed(IrregularChannelCollectionListFieldName);

            CollectionElementTableEditorModelBase mdoelTableEditor =
                (CollectionElementTableEditorModelBase)cfd1.Value;

            SyrofenFormModel formModelGraphViewer =
                new GenericGraphViewerFormModel(Name, astringLabel, mdoelTableEditor);

            return formModelGraphViewer;
        }


        /// <summary>
        /// Asks the application's editor model factory for a table editor model of the same element
        /// type as the edited element, then prepares its sort and filter state.
        /// </summary>
        private IDomainElementEditorModel NewDomainEditorModel()
        {
            IDomainElementEditorModel domainelementeditormodel =
                (IDomainElementEditorModel)
                ((DomainApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel(DomainElementEditorModel.ElementTypeID);

            // The factory result must also be an ISelectableTableEditorModel or this cast throws.
            InitializeEditorModel((ISelectableTableEditorModel)domainelementeditormodel);

            return domainelementeditormodel;
        }

        /// <summary>
        /// Replaces a null filter or sort context with an empty array so ApplySortFilter always
        /// receives arrays; contexts already set are kept as they are.
        /// </summary>
        private void InitializeEditorModel(ISelectableTableEditorModel editorModel)
        {
            if (editorModel.FilterContext == null)
            {
                editorModel.FilterContext = new TableEditorFilterContext[] { };
            }

            if (editorModel.SortContext == null)
            {
                editorModel.SortContext = new TableEditorSortContext[] { };
            }

            editorModel.ApplySortFilter();
        }
        #endregion Methods

        #region Properties (2)

        /// <summary>
        /// The text key passed to the constructor; GetTitle uses it as the format key for the
        /// window title.
        /// </summary>
        private string TitleKey
        {
            get { return m_strTitleKey; }
        }

        #endregion Properties
    }
}
