using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Base class for SyrofenFormModelFactory
    /// </summary>
    public abstract class SyrofenEditorFormModelFactory : IMessageHandler
    {
        /// <summary>
        /// Stored without a null check; subclasses receive it through DomainApplicationModel.
        /// </summary>
        private IDomainApplicationModel m_domainApplicationModel;

        /// <summary>
        /// Displays warning message.
        /// </summary>
        /// <param name="astringMessage"></param>
        public abstract void ShowWarning( string astringMessage );


        #region Docking panels - add dynamically

        /// <summary>
        /// Returns a <see cref="SyrofenDockingUserControlModel"/> for the scenario manager.
        /// </summary>
        /// <returns></returns>
        public abstract SyrofenDockingUserControlModel NewScenarioManagerUserControlModel();

        /// <summary>
        /// Returns a <see cref="SyrofenDockingUserControlModel"/> for the alternatives, using the given zoom To Element delegate.
        /// </summary>
        /// <param name="zoomToHandler"></param>
        /// <returns></returns>
        public abstract SyrofenDockingUserControlModel NewAlternativesUserControlModel( Syrofen.Framework.Adapting.ZoomToElementHandler zoomToHandler );


        /// <summary>
        /// Returns SyrofenDockingUserControlModel object for cacluation options manager tree view.
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewCalculationOptionsManagerUserControlModel();

        /// <summary>
        /// Returns a NotificationsUserControlModel
        /// </summary>
        /// <returns>user notification UserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewUserNotificationUserControlModel();

        /// <summary>
        /// Returns the selectionset panel control model
        /// </summary>
        /// <returns>The selectionset panel control model</returns>
        public abstract SyrofenDockingUserControlModel NewSelectionSetUserControlModel();

        /// <summary>
        /// Abstract; every concrete factory must supply a drawing navigator panel model.
        /// </summary>
        public abstract SyrofenDockingUserControlModel NewDrawingNavigatorUserControlModel();

        /// <summary>
        /// Method to get PropertyGridControlModel for UserControl.
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewPropertyGridUserControlModel();

        /// <summary>
        /// Method to get ElementSymbologyUserControlModel for UserControl.
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewElementSymbologyUserControlModel();

        /// <summary>
        /// Returns a SyrofenDockingUserControlModel for background layer tree (GIS visualization).
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewBackgroundLayerTreeUserControlModel();

        /// <summary>
        /// FlexTable Manager control model creation.
        /// </summary>
        public abstract SyrofenDockingUserControlModel NewFlexTableManagerUserControlModel();

        /// <summary>
        /// Graph list view creation.
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewGraphListViewUserControlModel();

        /// <summary>
        /// Method to create profile manager list view control model.
        /// </summary>
        /// <returns></returns>
        public abstract SyrofenDockingUserControlModel NewProfileManagerListViewControlModel();

        /// <summary>
        /// Method to display option control for scenario.
        /// </summary>
        public abstract SyrofenDockingUserControlModel NewScenarioAnimationOptionsControlModel();

        #endregion
       

        #region App Mgmt - add dynamically


        /// <summary>
        /// Method to display PrototypeForm control model.  
        /// </summary>
        /// <param name="aelementIds"></param>
        /// <returns></returns>
        public abstract SyrofenDockingUserControlModel NewPrototypeUserControlModel( HmIDCollection aelementIds );


        /// <summary>
        /// Displays a Query Option
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewQueryUserControlModel();

        /// <summary>
        /// Method to display NamedViewUserControl.
        /// </summary>
        /// <returns></returns>
        public abstract SyrofenDockingUserControlModel NewNamedViewUserControlModel();

        /// <summary>
        /// Abstract; every concrete factory must supply an aerial view panel model.
        /// </summary>
        public abstract SyrofenDockingUserControlModel NewAerialViewUserControlModel();

        /// <summary>
        /// Creates an EngineeringProfileAnnotationControlModel
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public virtual SyrofenDockingUserControlModel NewEngineeringProfileAnnotationControlModel( params object[] args )
        {
            // The default gives no panel, so callers must handle null unless a subclass overrides
            // this.
            return null;
        }

        /// <summary>
        /// Creates a SyrofenDockingUserControlModel for Hydraulic Contour Control Model
        /// </summary>
        /// <returns>SyrofenDockingUserControlModel</returns>
        public abstract SyrofenDockingUserControlModel NewContourControlModel();
        #endregion


        #region Drawing Context - Add Dynamically

        /// <summary>
        /// Returns SyrofenFormModel object for show MDIDrawingExplorer menu item
        /// </summary>
        /// <returns>SyrofenFormModel</returns>
        public abstract SyrofenFormModel NewMDIDrawingFormModel();

        /// <summary>
        /// Returns SyrofenFormModel object for BatchRunEditor
        /// </summary>
        /// <returns>SyrofenFormModel</returns>
        public abstract BatchRunEditorFormModel NewBatchRunEditorFormModel( BatchRunType atypeBatchRun, int aintSelectedId );

        #endregion


        /// <summary>
        /// Creates a new SyrofenFormModelFactory
        /// </summary>
        /// <param name="domainApplicationModel">The DomainApplicationModel.</param>
        public SyrofenEditorFormModelFactory( IDomainApplicationModel domainApplicationModel )
        {
            // Kept as given; null is accepted here and only fails when a subclass uses it.
            m_domainApplicationModel = domainApplicationModel;
        }

        /// <summary>
        /// DomainApplicationModel.
        /// </summary>
        protected IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                return m_domainApplicationModel;
            }
        }
    }
}
