/*
 * Gives a pond-dimension dialog its actions, which are computing dimensions, validating and
 * accepting them on OK, and deciding whether Compute can be enabled, while the work itself is
 * delegated to an editor model. The editor model is reached through a user control model that is
 * created lazily on first use from the ids, engine wrapper, factory and domain undo manager given
 * to the constructor. Engine and validation failures are caught and shown to the user, and the
 * method returns false instead of letting them escape. HandleOK expects the dimension fields to
 * have been edited first, because it commits them before validating.
 */
using System;
using System.Linq;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Application.PondMaker
{
    public class PondMakerGeneratePondDimensionFormModel:SyrofenFormModel
    {
        private PondMakerGeneratePondDimensionUserControlModel
            m_PondMakerGeneratePondDimensionUserControlModel;
        /// <summary>
        /// Engine access handed on to the user control model, and from there to the editor model
        /// that runs the computation.
        /// </summary>
        private IEngineWrapperForPondMaker m_EngineWrapper;
        private IPondMakerFactory m_pondMakerFactory;//This is passed in from caller
        /// <summary>
        /// Receives the notification list carried by an EngineFatalErrorException when a
        /// computation fails.
        /// </summary>
        private IPondMakerUserNotficationConsumer m_UserNotificationConsumer;
        /// <summary>
        /// Domain undo manager handed on unchanged to the user control model when it is created.
        /// </summary>
        private UndoManager m_PondMakerDomainUndoManager;
        private int m_PondMakerId;

        public PondMakerGeneratePondDimensionFormModel(
            int pondMakerId,
            IEngineWrapperForPondMaker engineWrapper,
            IPondMakerFactory pondMakerFactory,
            IPondMakerUserNotficationConsumer userNotificationConsumer,
            UndoManager pondMakerUndoManager,
            UndoManager pondMakerDomainUndoManager,
           IDomainApplicationModel aapplicationModel)
            : base("PondMakerGeneratePondDimensionFormModel", aapplicationModel)
        {
            m_PondMakerId = pondMakerId;
            m_EngineWrapper = engineWrapper;
            m_pondMakerFactory = pondMakerFactory;
            m_UserNotificationConsumer = userNotificationConsumer;
            m_PondMakerDomainUndoManager = pondMakerDomainUndoManager;            
        }
        /// <summary>
        /// Returns the editor model's result, or false after telling the user why it failed. Engine
        /// fatal errors go to the notification consumer so their structured messages are shown. Any
        /// other exception becomes a warning box owned by the application's main window.
        /// </summary>
        public bool ComputePondDimensions()
        {
            try
            {
                return PondMakerGeneratePondDimensionEditorModel.ComputePondDimensions();
            }
            catch (EngineFatalErrorException ex)
            {
                m_UserNotificationConsumer.ShowUserNotifications(ex.UserNotifications);
                return false;
            }
            catch (Exception ex)
            {
                MessageBoxLibrary.ShowWarning(DomainApplicationModel.UserInterface.OwnerWindow, ex.Message,
                    TextManager.Current["PondMakerCaption"]);
                return false;
            }
        }

        // If this method will return false, the reason is that the user tried to confirm
        // the settings by clicking 'OK' while the software detected some problems with
        // the rules that were picked. The method itself will take care of displaying
        // the error about the issue.
        public bool HandleOK()
        {
            // Commit runs before validation so that ValidatePondDimensionInput checks the values
            // just entered, not the ones that were stored before. An exception from Commit is not
            // caught here.
            PondMakerGeneratePondDimensionEditorModel.Commit();
            try
            {
                PondMakerGeneratePondDimensionEditorModel.ValidatePondDimensionInput();
            }

            catch (ApplicationException ex)
            {
                MessageBoxLibrary.ShowWarning(null, ex.Message,
                    TextManager.Current["sw.PondMakerCaption"]);
                return false;
            }

            //notify user that pond dimensions will be replaced.
            DialogResult canContinueAfterUserMessage = MessageBox.Show(null,
                TextManager.Current["sw.PondMakerAcceptDimensionsPrompt"],
                TextManager.Current["sw.PondMakerAcceptDimensionsCaption"],
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            // Cancel keeps the OK from completing. No returns true without assigning anything, so
            // the existing dimensions are kept. Yes assigns the generated dimensions and then
            // returns true.
            if(canContinueAfterUserMessage == DialogResult.Cancel)
            {
                return false;
            }
            // Accept the generated dimension if user said "Yes" to the prompt
            if(canContinueAfterUserMessage == DialogResult.Yes)
            {
                PondMakerGeneratePondDimensionEditorModel.AssignGeneratedPondDimensionsToPondMaker();
            }
            return true;
        }

        /// <summary>
        /// Gets the type of dimension that is selected.  This is model busines logic and
        /// should not be duplicated in the form.  Rather, the form can delegate
        /// to whatever underlying model it provides.
        /// </summary>
        public PondMakerPondDimensionType GetDimensionType()
        {
            // Reads the current selection from the editor model's binding field named
            // "PondMaker_PondDimension" and unboxes it to the enum. A null Value would throw on
            // the unboxing.
            IBindingFieldDefinition ibfd = PondMakerGeneratePondDimensionEditorModel.
                                  BindingFieldDefinitionNamed("PondMaker_PondDimension");
            return (PondMakerPondDimensionType)ibfd.Value;
        }

        /// <summary>
        /// Compute is enabled for every dimension type except None.
        /// </summary>
        public bool ShouldComputeBeEnabled()
        {
            PondMakerPondDimensionType dimensionType = GetDimensionType();
            if (dimensionType == PondMakerPondDimensionType.None)
            {
                return false;
            }
            return true;
        }

        public PondMakerGeneratePondDimensionUserControlModel
            PondMakerGeneratePondDimensionUserControlModel
        {
            get
            {
                // Built on first access and reused afterwards, so the form and the editor model
                // always share one user control model.
                if (this.m_PondMakerGeneratePondDimensionUserControlModel == null)
                {
                    m_PondMakerGeneratePondDimensionUserControlModel = NewPondMakerGeneratePondDimensionUserControlModel();
                }
                return this.m_PondMakerGeneratePondDimensionUserControlModel;
            }
        }

        /// <summary>
        /// Reading this property also creates the user control model if it does not exist yet,
        /// because the editor model is only reached through it.
        /// </summary>
        public PondMakerGeneratePondDimensionEditorModel PondMakerGeneratePondDimensionEditorModel
        {
            get
            {
                return PondMakerGeneratePondDimensionUserControlModel.PondMakerGeneratePondDimensionEditorModel;
            }
        }

        /// <summary>
        /// Virtual so that a derived form model can supply a different user control model. It is
        /// called at most once per instance, by the lazy getter.
        /// </summary>
        protected virtual PondMakerGeneratePondDimensionUserControlModel
            NewPondMakerGeneratePondDimensionUserControlModel()
        {
            return new PondMakerGeneratePondDimensionUserControlModel(PondMakerID, EngineWrapperForPondMaker,
                PondMakerFactory, ApplicationModel, PondMakerDomainUndoManager);
        }

        protected IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_pondMakerFactory;
            }
        }
        protected int PondMakerID
        {
            get
            {
                return m_PondMakerId;
            }
        }

        protected IEngineWrapperForPondMaker EngineWrapperForPondMaker
        {
            get { return m_EngineWrapper; }
        }

        protected UndoManager PondMakerDomainUndoManager
        {
            get { return m_PondMakerDomainUndoManager; }
        }

    }
}
