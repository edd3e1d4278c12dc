/*
 * Builds the Storm Sewer flavour of the alternative record table form model, adding report
 * display, help lookup and creation of the editor models that back each alternative's table or
 * system record. ShowReport picks a report path from the kind of editor model it is given, wraps
 * one report generator in a collection, and runs it through an XtraGenericReportModel between
 * paired BeginRuleOfThirds and EndRuleOfThirds notifications. NewAlternativeTableEditorModel and
 * NewSystemRecordEditorModel are the factory overrides called by the base class, and the latter
 * uses GetPosition to pass the alternative's index in its manager. Two extra dependencies are kept
 * in fields for subclasses.
 */
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.EditorModel.Alternatives;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.DockingManagers
{
    /// <summary>
    /// Used by the Alternative Data Table docking manager. An ADT model will house the table
    /// that corresponds to the alternative type.
    /// </summary>
    public abstract class StormSewerAlternativeRecordTableFormModelBase : AlternativeRecordTableFormModelBase
    {
        /// <summary>
        /// Set once by either constructor and never reassigned here; subclasses reach it only
        /// through the protected FeatureManager property.
        /// </summary>
        private IFeatureManager m_featureManager;
        private IParentFormUIModel m_parentFormUIModel;

        /// <summary>
        /// Tree-based constructor: the base receives the tree editor model and node, while the
        /// parent form model and feature manager, which the base does not take, are kept locally.
        /// </summary>
        public StormSewerAlternativeRecordTableFormModelBase(
            IParentFormUIModel parentFormUIModel,
            AlternativesTreeEditorModel treeEditorModel,
            ITreeNodeModel treeNodeModel,
            string astringName,
            IApplicationModel amodel,
            IFeatureManager featureManager,
            ZoomToElementHandler zoomToElement,
            ISelectionInteraction selectionInteraction,
            ISelectionSetInteraction selectionSetInteraction)
            : base( treeEditorModel, treeNodeModel, astringName, amodel , zoomToElement, selectionInteraction, selectionSetInteraction)
        {
            m_parentFormUIModel = parentFormUIModel;
            m_featureManager = featureManager;
        }

        /// <summary>
        /// Constructor for a form bound directly to a given alternative rather than to a tree node;
        /// it keeps the same two local dependencies as the other constructor.
        /// </summary>
        public StormSewerAlternativeRecordTableFormModelBase(
            IParentFormUIModel parentFormUIModel,
            string astringName,
            IApplicationModel amodel,
            IAlternative aalternative,
            IFeatureManager featureManager,
            ZoomToElementHandler zoomToElement,
            ISelectionInteraction selectionInteraction,
            ISelectionSetInteraction selectionSetInteraction)
            : base( astringName, amodel, aalternative, zoomToElement, selectionInteraction, selectionSetInteraction)
        {
            m_parentFormUIModel = parentFormUIModel;
            m_featureManager = featureManager;
        }

        /// <summary>
        /// Chooses a report path from the runtime type of the editor model. System record models
        /// are tested first, then table models; anything else, including null, falls through to a
        /// warning message box and no report is built.
        /// </summary>
        public override void ShowReport(IEditorModel aeditormodel)
        {
            if (aeditormodel is SystemAlternativeRecordEditorModelBase)
            {
                // The outer try/finally makes sure EndRuleOfThirds is sent after BeginRuleOfThirds
                // even if generating or running the report throws; the early return below still
                // runs that finally.
                try
                {
                    DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.BeginRuleOfThirds);

                    IReportGenerator agenerator = ((SystemAlternativeRecordEditorModelBase)aeditormodel).NewReportGenerator(Alternative.Id);

                    ReportGeneratorCollection xxx = new ReportGeneratorCollection();
                    xxx.Add(agenerator);
                    // The collection takes the generator's own label, so the report is titled
                    // after the single record being reported.
                    xxx.Label = agenerator.Label;

                    using (XtraGenericReportModel areportmodel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, xxx))
                    {
                        areportmodel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;
                        areportmodel.UsePageBreak = false;

                        // Built around the report model before RunReport; the finally block below
                        // closes every form held by FormManager.Current once the run ends, whether
                        // or not it succeeded.
                        EyeCandyProgressForm form = new EyeCandyProgressForm(areportmodel);

                        try
                        {
                            // OpenReport is called only when RunReport returns true, so a run that
                            // returns false leaves nothing on screen.
                            if (areportmodel.RunReport())
                            {
                                areportmodel.OpenReport();
                            }
                        }
                        finally
                        {
                            FormManager.Current.CloseAll();
                        }
                    }

                    return;
                }
                finally
                {
                    DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndRuleOfThirds);
                }
            }

            if (aeditormodel is ITableEditorModel)
            {
                try
                {
                    DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.BeginRuleOfThirds);

                    ITableEditorModel atableeditormodel = (ITableEditorModel)aeditormodel;

                    // Requires the table editor model to be a
                    // StormSewerAlternativeRecordTableEditorModel; any other ITableEditorModel
                    // makes this cast throw, and the finally still sends EndRuleOfThirds.
                    IReportGenerator generator = ((StormSewerAlternativeRecordTableEditorModel)atableeditormodel).NewReportGenerator(Alternative.Id);

                    ReportGeneratorCollection IDontLikeYou = new ReportGeneratorCollection();
                    ((ITableReportSection)generator.ReportSections[0]).DisplayGroupHeader = false;
                    // Both header flags are switched off on the first report section, which must
                    // exist and must be an ITableReportSection for the cast above it to succeed.
                    // Unlike the system record path, no label is copied onto this collection.
                    generator.ReportSections[0].UseGroupHeader = false;
                    IDontLikeYou.Add(generator);

                    using (XtraGenericReportModel areportmodel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, IDontLikeYou))
                    {
                        areportmodel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;
                        areportmodel.UsePageBreak = false;

                        EyeCandyProgressForm form = new EyeCandyProgressForm(areportmodel);

                        try
                        {
                            if (areportmodel.RunReport())
                            {
                                areportmodel.OpenReport();
                            }
                        }
                        finally
                        {
                            FormManager.Current.CloseAll();
                        }
                    }

                    return;
                }
                finally
                {
                    DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndRuleOfThirds);
                }
            }

            MessageBoxLibrary.ShowWarning(TextManager.Current["alternativereportNoData"],
                ApplicationDescription.Label);
        }

        /// <summary>
        /// Design alternatives always use the custom editor; every other type leaves the decision
        /// to the base class.
        /// </summary>
        public override bool UseCustomEditor()
        {
            AlternativeType atype = (AlternativeType)this.Alternative.AlternativeTypeID;

            if (atype == AlternativeType.DesignAlternative)
            {
                return true;
            }

            return base.UseCustomEditor();
        }

        /// <summary>
        /// Maps the alternative type to a help topic id string. Types with no case get an empty
        /// string. OutletTail and P34PartialResultsID both return the same id.
        /// </summary>
        public override string HelpId
        {
            get
            {
                switch ((AlternativeType)Alternative.AlternativeTypeID)
                {
                    case AlternativeType.Scenario:
                        return "31030";
                    case AlternativeType.UnitHydrograph:
                        return "45016";
                    case AlternativeType.RainfallID:
                        return "45012";
                    case AlternativeType.LoadBuilder:
                        return "45014";
                    case AlternativeType.PondVolumeCurveId:
                        return "45017";
                    case AlternativeType.StormSewerPondId:
                        return "45024";
                    case AlternativeType.StormSewerInletId:
                        return "45018";
                    case AlternativeType.OutletTail:
                        return "45019";
                    case AlternativeType.PipeJunctionPartialResultsID:
                        return "45015";
                    case AlternativeType.CulvertPartialResultsID:
                        return "45020";
                    case AlternativeType.BridgePartialResultsID:
                        return "45022";
                    case AlternativeType.HeadlossAlternative:
                        return "45013";
                    case AlternativeType.SummaryHydrographPartialResultsID:
                        return "45023";
                    case AlternativeType.DesignAlternative:
                        return "45025";
                    case AlternativeType.SystemFlowsAlternative:
                        return "45026";
                    case AlternativeType.PartialResultsCulvertDistributionSummaryId:
                        return "45030";
                    case AlternativeType.P34PartialResultsID:
                        return "45019";
                    default:
                        return string.Empty;
                }
            }
        }

        #region Protected Methods

        /// <summary>
        /// Table editor model factory called by the base class. It casts DomainApplicationModel to
        /// GraphicalApplicationModel and its EditorModelFactory to StormSewerEditorModelFactory, so
        /// either cast throws when a different implementation is present. The per-type editor model
        /// is found by domainElementType.Id, and the rest of the current project's services are
        /// passed through.
        /// </summary>
        protected override ITableEditorModel NewAlternativeTableEditorModel(
            IDomainElementManager domainElementManager,
            IDomainElementType domainElementType,
            IAlternative alternative)
        {
            return new StormSewerAlternativeRecordTableEditorModel(
                ((StormSewerEditorModelFactory)(((GraphicalApplicationModel)DomainApplicationModel).EditorModelFactory)).GetAlternativeTableEditorModel(domainElementType.Id),
                alternative,
                domainElementType,
                domainElementManager,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                DomainApplicationModel.DomainElementEventChannel,
                (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject
                );
        }

        /// <summary>
        /// Only headloss, design and system flows alternatives get a system record editor model;
        /// every other type returns null. The three constructors take the same arguments, including
        /// the alternative's index from GetPosition.
        /// </summary>
        protected override IEditorModel NewSystemRecordEditorModel(IAlternative aalternative)
        {
            switch (aalternative.AlternativeType().Id)
            {
                case (int)AlternativeType.HeadlossAlternative:
                    return new HeadlossSystemAlternativeEditorModel(
                        aalternative.Manager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.ModelingElementEventChannel,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        aalternative,
                        DomainApplicationModel, GetPosition(aalternative));
                case (int)AlternativeType.DesignAlternative:
                    return new DesignSystemAlternativeEditorModel(
                        aalternative.Manager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.ModelingElementEventChannel,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        aalternative,
                        DomainApplicationModel, GetPosition(aalternative));

                case (int)AlternativeType.SystemFlowsAlternative:
                    return new SystemFlowsSystemAlternativeEditorModel(
                        aalternative.Manager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.ModelingElementEventChannel,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        aalternative,
                        DomainApplicationModel, GetPosition(aalternative));

                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the index of the alternative's id in its manager's ElementIDs list by linear
        /// search, stopping at the first match. For example, with ids [7, 12, 30] and an
        /// alternative id of 12, the loop matches at i = 1 and returns 1. An id not in the list, or
        /// an empty list, returns -1.
        /// </summary>
        protected int GetPosition(IAlternative aalternative)
        {
            HmIDCollection ids = aalternative.Manager.ElementIDs();

            // -1 stays the result unless a matching id is found.
            int returnId = -1;

            for (int i = 0; i < ids.Count; i++)
            {
                if (ids[i] == aalternative.Id)
                {
                    returnId = i;
                    break;
                }
            }

            return returnId;
        }

        #endregion

        #region Protected Properties

        protected IParentFormUIModel ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;
            }
        }

        protected IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }

        #endregion
    }
}
