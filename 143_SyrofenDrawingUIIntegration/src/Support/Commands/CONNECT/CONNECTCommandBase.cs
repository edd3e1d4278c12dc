/*
 * Provides a base for ribbon commands whose availability depends on an open project and a licensed
 * cloud-services feature. CanExecute combines the lock-state check for the command name with
 * GetCanExecute, which subclasses may override. InitializeEvents subscribes to project changes, so
 * that opening a project raises CanExecuteChanged and the ribbon queries CanExecute again.
 */
using System;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
   public abstract class CONNECTCommandBase : RibbonCommandBase
   {
      #region Constructors

      /// <summary>
      /// Instantiate a new <see cref="CONNECTCommandBase"/>.
      /// </summary>
      /// <param name="commandName">Name of the command.</param>
      public CONNECTCommandBase(string commandName, SyrofenParentFormUIModelBase parentFormUIModel)
         : base(commandName, parentFormUIModel) 
      {
      }
      #endregion

      #region Overriden methods

      public override bool CanExecute(object parameter) 
      {
         // Short-circuits: when the lock state forbids the command, GetCanExecute and its licence
         // query are skipped.
         return CanExecuteForLockState(CommandName) && GetCanExecute();
      }

      protected virtual bool GetCanExecute()
      {
         return IsCurrentProjectOpen && GetIsBentleyCloudServicesAvailable();
      }

      protected override void InitializeEvents() 
      {
         // Without this subscription, opening a project would not prompt the ribbon to re-evaluate
         // CanExecute.
         DomainApplicationModel.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;
         base.InitializeEvents();
      }
      #endregion

      #region Methods

      protected bool GetHasCONNECTEDProject()
      {
         bool hasConnectProject = false;
         if (IsCurrentProjectOpen)
         {
            // The project is queried only when one is open; with none open the method returns
            // false.
            hasConnectProject = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject4).HasCONNECTProject();
         }
         return hasConnectProject;
      }

      protected bool GetIsBentleyCloudServicesAvailable() => ParentFormUIModel.ApplicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable();

      #endregion

      #region Properties

      protected IMessageHandler MessageHandler { get { return ParentFormUIModel; } }

      protected IntPtr Handle { get { return ((System.Windows.Forms.IWin32Window)DomainApplicationModel.UserInterface.OwnerWindow).Handle; } }

      #endregion

      #region Event handler

      protected override void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
      {
         // A change to a null or closed project raises no notification here.
         if (apea.Project != null && apea.Project.IsOpen)
         {
            OnCanExecuteChanged();
         }
      }
      #endregion
   }
}
