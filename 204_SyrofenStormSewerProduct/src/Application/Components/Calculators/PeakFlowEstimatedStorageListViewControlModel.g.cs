namespace Syrofen.StormSewerProduct.Application.Components.Calculators {
    using System.Windows.Forms;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HydrologyAndHydraulics;
    using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
    using Syrofen.Domain;
    using Syrofen.Drawing.Control.EditorModel.Domain;
    using Syrofen.Drawing.Domain;
    using Syrofen.Drawing.Support;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Mapping.Support;
    using Syrofen.StormSewer;
    using Syrofen.StormSewerProduct.EditorModel.Components.Calculators;
    using Syrofen.StormSewerProduct.EditorModel.Components;
    using Syrofen.StormSewerProduct.Support.EditorModel.Domain;
    using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
    using Syrofen.StormSewerProduct.Support.EditorModel.Collections;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using System.Collections.Generic;
    using System.Globalization;
    using Syrofen.Framework.Windows.Forms.Grid;
    using Syrofen.StormSewerProduct.Application;
    /// <remarks>
    /// This class code has been auto-generated, any changes will be lost upon regeneration.
    /// </remarks>
    public class PeakFlowEstimatedStorageListViewControlModel : StormSewerProductListViewControlModelBase {
        private bool m_boolIsBatchCompute = false;
        private bool m_boolIsLicensed = true;
        private IList<IUserNotification> m_userNotifications;
        
        public PeakFlowEstimatedStorageListViewControlModel(IApplicationModel aapplicationmodel) : 
                base("PeakFlowEstimatedStorageListViewControlModel", aapplicationmodel) {
        }
        
        public override void Compute(int position, object ownerWindow, params object[] args) {
            ComputeImpl(SupportElementType.PeakFlowEstimatedStorage, DataType.FRMESTPNDSTOR, position, ownerWindow, args);
        }
        
        public override bool Validate(int position, object ownerWindow, bool isComputing, params object[] args) {
            return ValidateImpl(SupportElementType.PeakFlowEstimatedStorage, DataType.FRMESTPNDSTOR, position, ownerWindow, isComputing, args);
        }
        
        public PeakFlowEstimatedStorageListViewEditorModel PeakFlowEstimatedStorageListViewEditorModel {
            get {
                return (this.ListViewEditorModel as PeakFlowEstimatedStorageListViewEditorModel);
            }
        }
        
        public override string[] StandardEngineeringLibraryTypes {
            get {
                return new string[0];
            }
        }
        
        protected override IListViewEditorModel GetListViewEditorModel() {
            IDomainProject domainProject = this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new PeakFlowEstimatedStorageListViewEditorModel(domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.PeakFlowEstimatedStorage), domainProject.NumericPresentationManager, this.DomainApplicationModel.SupportElementEventChannel, domainProject.UndoManager, this.DomainApplicationModel);
        }
        
        protected void ComputeImpl(SupportElementType supportType, DataType checkForm, int position, object ownerWindow, params object[] args) {
            // This is to avoid superfluous license checks when a user is running a batch computation against unlicensed engines.
            IsLicensed = true;
            this.ListViewEditorModel.Commit();
            GraphicalSupportElementEditorModelBase editorModel = (GraphicalSupportElementEditorModelBase)this.ListViewEditorModel;
            int elementId = editorModel.ElementIdAt(position);
            IUserNotification userNotification = VerifyPondEngineLicense(elementId);
            if (userNotification != null) {
                IsLicensed = false;
                ShowUserNotifications(new IUserNotification[] {
                                userNotification}, ownerWindow);
                return;
            }
            IHHModelingElement element = new HHModelingElement(elementId, ((int)(supportType)), ((IModelingElementManager)(((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject)).DomainDataSet.SupportElementManager(((int)(supportType))))), editorModel.ElementLabel, string.Empty, checkForm);
            INumericalEngine numericalEngine = ((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject)).DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            this.SetOwnerSize(numericalEngine);
            ModelingElementCollection elements = new ModelingElementCollection();
            elements.Add(element);
            NumericalEngineProgressAdapter progressAdapter = new NumericalEngineProgressAdapter((numericalEngine as IHHNumericalEngine));
            EyeCandyProgressForm eyeCandyProgressForm = null;
            if(!(Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())) {
                eyeCandyProgressForm = new EyeCandyProgressForm(progressAdapter, this.ApplicationModel.UserInterface.OwnerWindow);
            }
            try {
                numericalEngine.Run(elements);
            }
            catch (Syrofen.Calculations.Support.EngineFatalErrorException ex) {
                if (!IsBatchCompute) {
                    ShowUserNotifications(ex.UserNotifications, ownerWindow);
                }
                else {
                    ((List<IUserNotification>)UserNotifications).AddRange(ex.UserNotifications);
                }
            }
            finally {
                Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
            }
        }
        
        protected bool ValidateImpl(SupportElementType supportType, DataType checkForm, int position, object ownerWindow, bool isComputing, params object[] args) {
            // This is to avoid superfluous license checks when a user is running a batch computation against unlicensed engines.
            IsLicensed = true;
            this.ListViewEditorModel.Commit();
            GraphicalSupportElementEditorModelBase editorModel = (GraphicalSupportElementEditorModelBase)this.ListViewEditorModel;
            int elementId = editorModel.ElementIdAt(position);
            // Here we are leaving out validating the license for the sake of validation
            // speed.  When 'Validate Component' is chosen, we just skip the licensing part
            // of the numerical engine and just continue on with validation.
            IHHModelingElement element = new HHModelingElement(elementId, ((int)(supportType)), ((IModelingElementManager)(((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject)).DomainDataSet.SupportElementManager(((int)(supportType))))), editorModel.ElementLabel, string.Empty, checkForm);
            IHHNumericalEngine numericalEngine = ((IHHNumericalEngine)(((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject)).DomainDataSet.NumericalEngine("PondPackNumericalEngine")));
            ModelingElementCollection elements = new ModelingElementCollection(1);
            elements.Add(element);
            bool boolHasError = false;
            NumericalEngineProgressAdapter progressAdapter = new NumericalEngineProgressAdapter(numericalEngine);
            EyeCandyProgressForm eyeCandyProgressForm = null;
            if(!(Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())) {
                eyeCandyProgressForm = new EyeCandyProgressForm(progressAdapter, this.ApplicationModel.UserInterface.OwnerWindow);
            }
            try {
                numericalEngine.Validate(elements);
            }
            catch (Syrofen.Calculations.Support.EngineFatalErrorException ex) {
                boolHasError = true;
                if (!IsBatchCompute) {
                    ShowUserNotifications(ex.UserNotifications, ownerWindow);
                }
                else {
                    ((List<IUserNotification>)UserNotifications).AddRange(ex.UserNotifications);
                }
            }
            finally {
                Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
            }
            if (!boolHasError && (!isComputing && !(Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()))) {
                MessageBoxLibrary.ShowInfo((this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window), Syrofen.Support.Support.TextManager.Current["NoValidationMessages"], this.ApplicationModel.Description.Label);
            }
            return !boolHasError;
        }
        
        protected IUserNotification VerifyPondEngineLicense(int id) {
            if (!this.DomainApplicationModel.LicensedFeatureSet.IsAnalysisEnabled(null, 0, null, 0)) {
                IUserNotification userNotification = new CalculationUserNotification(2, NotificationLevel.Warning, "AnalysisNotEnabled", "PreCalculationSource".ToString(CultureInfo.InvariantCulture), id, string.Empty, this.CurrentDomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[0], new Unit[0], new string[0], -1);
                return userNotification;
            }
            return null;
        }
        
        protected void ShowUserNotifications(IUserNotification[] un, object ownerWindow) {
            // Don't show anything if in test unit mode.
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()) {
                return;
            }
            IUserNotificationManager userNotificationManager = new UserNotificationManager(this.DomainApplicationModel.ProjectManager, this.DomainApplicationModel.ProjectManager.CurrentProject);
            userNotificationManager.AddRange(un);
            StandardUserNotificationUserControlModel userControlModel = new StandardUserNotificationUserControlModel(this.DomainApplicationModel, userNotificationManager, null);
            UserNotificationDetailEditorFormModel formModel = new UserNotificationDetailEditorFormModel(userControlModel, userNotificationManager, null);
            UserNotificationDetailEditorForm userNotificationEditorForm = new UserNotificationDetailEditorForm(formModel);
            FormLibrary.Show(userNotificationEditorForm, ownerWindow);
        }
        
        protected void SetOwnerSize(INumericalEngine numericalEngine) {
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()) {
                return;
            }
            if (this.ApplicationModel.UserInterface.OwnerWindow is Form) {
                Form mainForm = (Form)this.ApplicationModel.UserInterface.OwnerWindow;
                IHHNumericalEngine hhNumericalEngine = ((IHHNumericalEngine)(numericalEngine));
            }
        }
        
        private IDomainProject CurrentDomainProject {
            get {
                return ((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject));
            }
        }
        
        private bool IsBatchCompute {
            get {
                return m_boolIsBatchCompute;
            }
            set {
                m_boolIsBatchCompute = value;
            }
        }
        
        private bool IsLicensed {
            get {
                return m_boolIsLicensed;
            }
            set {
                m_boolIsLicensed = value;
            }
        }
        
        private IList<IUserNotification> UserNotifications {
            get {
                if ((m_userNotifications == null)) {
                    m_userNotifications = new List<IUserNotification>();
                }
                return m_userNotifications;
            }
        }
    }
}
