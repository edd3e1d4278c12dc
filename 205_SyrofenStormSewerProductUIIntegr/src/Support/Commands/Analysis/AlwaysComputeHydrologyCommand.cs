/*
 * Two ribbon commands built on RibbonCommandBase. AlwaysComputeHydrologyCommand is enabled only
 * while the project manager has a current project, and it raises CanExecuteChanged whenever the
 * project changes so the ribbon asks again. AlwaysValidateDesignStandards flips the
 * design-standards validation flag in the global user options on each run. It is enabled only when
 * the lock state allows its command name and a project is open.
 */
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Analysis
{
    public class AlwaysComputeHydrologyCommand : RibbonCommandBase
    {
        public AlwaysComputeHydrologyCommand(SyrofenParentFormUIModelBase parentFormUIModel)
            : base("AnalysisAlwaysComputeHydrology", parentFormUIModel)
        { }

        public override bool CanExecute(object parameter)
        {
            return DomainApplicationModel.ProjectManager.CurrentProject != null;
        }

        protected override void InitializeEvents()
        {
            // Each ProjectChanged event reaches the handler below, which turns it into a
            // CanExecuteChanged notification, so the button's enabled state follows CurrentProject
            // switching between null and non-null.
            DomainApplicationModel.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;

            base.InitializeEvents();
        }

        protected override bool ShouldInitializeProjectEvents
        {
            get { return true; }
        }

        protected override void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            OnCanExecuteChanged();
        }
    }

    public class AlwaysValidateDesignStandards : RibbonCommandBase
    {
        public AlwaysValidateDesignStandards(SyrofenParentFormUIModelBase parentFormUIModel)
            : base("AnalysisAlwaysValidateDesignStandards", parentFormUIModel)
        { }

        /// <summary>
        /// Execute reads and writes the same options object, so each run inverts the flag: true
        /// becomes false, and false becomes true.
        /// </summary>
        public override void Execute(object parameter)
        {
            ((IGraphicalGlobalUserOptions)ParentFormUIModel.SyrofenParentFormModel.LazyGlobalUserOptions).ValidateDesignStandards = !((IGraphicalGlobalUserOptions)ParentFormUIModel.SyrofenParentFormModel.LazyGlobalUserOptions).ValidateDesignStandards;
        }

        public override bool CanExecute(object parameter)
        {
            return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
        }
    }
}
