/*
 * Base form model for the water application's alternative record tables. It runs a report for a
 * chosen editor model and builds customer demand and customer unit demand table editor models for
 * the current alternative. Each of those table models is wrapped in a
 * GenericAlternativeRecordTableEditorModel that is tied to the current project's managers.
 * Subclasses supply the element type lookup, the support checks and the basic table construction.
 * The feature manager passed to either constructor is kept here, because the base class
 * constructors do not receive it.
 */
#region Using directives

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using DomainElementEventChannel = Syrofen.Framework.Support.DomainElementEventChannel;

#endregion

namespace Syrofen.Water.Forms.Application.Alternatives
{
    public abstract class WaterAlternativeRecordTableFormModelBase : AlternativeRecordTableFormModelBase
    {
        /// <summary>
        /// Set once by whichever constructor runs, and then read only through the FeatureManager
        /// property.
        /// </summary>
        private IFeatureManager m_featureManager;


        public abstract int ElementTypeIDForIndex(int index);
        public abstract bool SupportsElementType(DomainElementType elementType);
        public abstract bool SupportsUnitDemands{ get;}

        /// <summary>
        /// Use this constructor when the form is opened from a node of the alternatives tree. The
        /// tree and node models go to the base class, and only the feature manager is kept here.
        /// </summary>
        public WaterAlternativeRecordTableFormModelBase(AlternativesTreeEditorModel treeEditorModel, ITreeNodeModel treeNodeModel, string astringName, IApplicationModel amodel, IFeatureManager featureManager, ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction) :
            base(treeEditorModel, treeNodeModel, astringName, amodel, zoomToElement, selectionInteraction, selectionSetInteraction)
        {
            m_featureManager = featureManager;
        }

        /// <summary>
        /// Use this constructor when the alternative is already known and no tree node is involved.
        /// </summary>
        public WaterAlternativeRecordTableFormModelBase(string astringName, IApplicationModel amodel, IAlternative aalternative,
            IFeatureManager featureManager, ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction) :
            base(astringName, amodel, aalternative, zoomToElement, selectionInteraction, selectionSetInteraction)
        {
            m_featureManager = featureManager;
        }

        #region Public methods

        /// <summary>
        /// The branch is chosen by the runtime type of the editor model.
        /// SystemAlternativeRecordEditorModelBase is tested first, so a model that also implements
        /// ITableEditorModel takes the first branch. Any other model only shows a warning, and no
        /// running or completed notification is sent for it.
        /// </summary>
        public override void ShowReport(IEditorModel aeditormodel)
        {
            if (aeditormodel is SystemAlternativeRecordEditorModelBase)
            {
                try
                {
                    // ReportRunning is paired with ReportCompleted in the outer finally, so
                    // listeners see completion even if building the generator or running the
                    // report throws.
                    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ReportRunning);

                    // The generator is scoped to this form's alternative Id. The collection's
                    // label is copied from it, which the table branch below does not do.
                    IReportGenerator reportGenerator = ((SystemAlternativeRecordEditorModelBase)aeditormodel).NewReportGenerator(Alternative.Id);
                    ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
                    reportGeneratorCollection.Add(reportGenerator);
                    reportGeneratorCollection.Label = reportGenerator.Label;

                    // The report model is disposed when this block exits, after the forms are
                    // closed in the inner finally.
                    using (XtraGenericReportModel xtraModel = new XtraGenericReportModel(ProjectApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
                    {
                        xtraModel.MeasureStringDelegate = (MeasureStringDelegate)MeasureStringDelegate;
                        // Make a blank report since only 1 item is being reported.
                        xtraModel.UsePageBreak = false;
                        var dialog = new EyeCandyProgressForm(xtraModel, ApplicationModel.UserInterface.OwnerWindow);
                        try
                        {
                            // OpenReport is called only when RunReport returns true. A false
                            // result ends quietly, still closing the forms and still sending
                            // ReportCompleted.
                            if (xtraModel.RunReport())
                            {
                                xtraModel.OpenReport();
                            }
                        }
                        finally
                        {
                            // Closes every form that FormManager tracks, including the progress
                            // form created just above. This happens on success, on a false result
                            // and on an exception alike.
                            FormManager.Current.CloseAll();
                        }
                    }
                }
                finally
                {
                    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ReportCompleted);
                }
            }
            else if (aeditormodel is ITableEditorModel)
            {
                try
                {
                    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ReportRunning);


                    ITableEditorModel editor = (ITableEditorModel)aeditormodel;

                    // This cast requires the table editor model to also implement
                    // IReportEditorModelEx, or it throws InvalidCastException. The outer finally
                    // still sends ReportCompleted in that case.
                    IReportGenerator reportGenerator = ((IReportEditorModelEx)editor).NewReportGenerator(Alternative.Id);
                    // The first report section of the generator must be an ITableReportSection.
                    // Its group header is turned off before the generator is added to the
                    // collection.
                    ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();

                    ((ITableReportSection)reportGenerator.ReportSections[0]).DisplayGroupHeader = false;
                    ((ITableReportSection) reportGenerator.ReportSections[0]).UseGroupHeader = false;

                    reportGeneratorCollection.Add( reportGenerator );

                    using (XtraGenericReportModel xtraReportModel = new XtraGenericReportModel(ProjectApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
                    {
                        xtraReportModel.MeasureStringDelegate = (MeasureStringDelegate)MeasureStringDelegate;
                        // Make a blank report since only 1 item is being reported.
                        xtraReportModel.UsePageBreak = false;
                        var dialog = new EyeCandyProgressForm(xtraReportModel, ApplicationModel.UserInterface.OwnerWindow);
                        try
                        {
                            if (xtraReportModel.RunReport())
                            {
                                xtraReportModel.OpenReport();
                            }
                        }
                        finally
                        {
                            FormManager.Current.CloseAll();
                        }
                    }
                }
                finally
                {
                    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ReportCompleted);
                }
            }
            else
            {
                // Reached when the editor model is neither of the two reportable kinds.
                MessageBoxLibrary.ShowWarning(TextManager.Current["alternativereportNoData"], ApplicationDescription.Label);
            }
        }

        public ITableEditorModel NewCustomerDemandAlternativeEditorModel()
        {
            // Both customer demand tables use the customer node element type and manager; the
            // factory method decides whether the table shows demands or unit demands.
            int domainElementTypeID = (int)DomainElementType.CustomerNodeElementManager;
            IAlternativeTableEditorModel tableModel = WaterEditorModelFactory.NewCustomerDemandAlternativeTableEditorModel();
            // The manager and the element type both come from the data set for the same customer
            // node element manager ID. This keeps the wrapped table and its element type
            // consistent.
            return NewWrapperedAlternativeTableEditorModel(tableModel, DomainDataSet.DomainElementManager(domainElementTypeID),
                Alternative, DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID));
        }

        public ITableEditorModel NewCustomerUnitDemandAlternativeEditorModel()
        {
            int domainElementTypeID = (int)DomainElementType.CustomerNodeElementManager;
            // This differs from the method above only in the factory call, which picks the unit
            // demand table model.
            IAlternativeTableEditorModel tableModel = WaterEditorModelFactory.NewCustomerUnitDemandAlternativeTableEditorModel();
            return NewWrapperedAlternativeTableEditorModel(tableModel, DomainDataSet.DomainElementManager(domainElementTypeID),
                Alternative, DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passes through the domain application model's channel.
        /// NewWrapperedAlternativeTableEditorModel casts it to the concrete
        /// DomainElementEventChannel class.
        /// </summary>
        public IDomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                return DomainApplicationModel.DomainElementEventChannel;
            }
        }

        #endregion

        /// <summary>
        /// Returns the zero-based index of the alternative's Id in its manager's ElementIDs, in
        /// whatever order that collection holds them, or -1 if the Id is absent. For example, with
        /// IDs [4, 9, 12], alternative 9 gives 1 and alternative 7 gives -1. The scan is linear and
        /// stops at the first match.
        /// </summary>
        protected int GetPosition(IAlternative aalternative)
        {
            HmIDCollection sortedIds = aalternative.Manager.ElementIDs();
            int retval = -1;
            for (int i = 0; i < sortedIds.Count; i++)
            {
                if (sortedIds[i] == aalternative.Id)
                {
                    retval = i;
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// Virtual, so subclasses can substitute their own wrapper. The table model is given the
        /// current project's numeric presentation and undo managers, the event channel, and the
        /// project itself.
        /// </summary>
        protected virtual ITableEditorModel NewWrapperedAlternativeTableEditorModel(IAlternativeTableEditorModel tableModel, IDomainElementManager domainElementManager,
            IAlternative alternative, IDomainElementType domainElementType)
        {
            // The current project must be an IDomainProject, or this cast throws.
            IDomainProject currentProject = (IDomainProject) ProjectApplicationModel.ProjectManager.CurrentProject;
            return new GenericAlternativeRecordTableEditorModel(tableModel, alternative, domainElementType,
                domainElementManager, currentProject.NumericPresentationManager, currentProject.UndoManager, (Syrofen.Framework.Support.DomainElementEventChannel)DomainElementEventChannel, currentProject);
        }

        #region Properties

        /// <summary>
        /// Read-only access to the manager stored by the constructors.
        /// </summary>
        protected IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        protected override HmIDCollection SortedDomainElementTypeIds
        {
            // The water application model holds no element type order of its own here
            // (IWaterApplicationModel has no DomainElementTypeIds), so the data set's order is used.
            get { return base.SortedDomainElementTypeIds; }
        }

        /// <summary>
        /// The cast requires the domain application model's editor model factory to be a
        /// WaterEditorModelFactory.
        /// </summary>
        protected WaterEditorModelFactory WaterEditorModelFactory
        {
            get { return (WaterEditorModelFactory) ((DomainApplicationModel)DomainApplicationModel).EditorModelFactory; }
        }

        #endregion

        /// <summary>
        /// Each subclass builds its plain table editor model for one element manager, alternative
        /// and element type.
        /// </summary>
        protected abstract ITableEditorModel NewAlternativeTableEditorModelBasic(IDomainElementManager domainElementManager, IAlternative alternative, IDomainElementType domainElementType);
    }
}
