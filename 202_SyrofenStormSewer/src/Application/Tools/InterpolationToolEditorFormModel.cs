using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.Tools;
using Syrofen.StormSewer.Support.Tools;
using Syrofen.Framework.Windows.Forms.Support.Wizard;

namespace Syrofen.StormSewer.Application.Tools
{
	#region InterpolationToolEditorFormModel

	/// <summary>
	/// Wizard model for the interpolation tool; the editor model is created on first use and
	/// released in Dispose.
	/// </summary>
	public class InterpolationToolEditorFormModel : SyrofenWizardFormModel
	{
		#region fields

		InterpolationToolEditorModel m_editorModel;
		IFeatureManager m_featureManager;
		ILayoutController m_layoutController;

		#endregion

		#region constructors
		public InterpolationToolEditorFormModel(IApplicationModel aapplicationmodel, IFeatureManager featureManager, ILayoutController layoutController)
			:base("InterpolationToolWizardFormModel", aapplicationmodel)
		{
			m_featureManager = featureManager;
			m_layoutController = layoutController;
		}
		#endregion
		#region public methods

        /// <summary>
        /// Dispose clears the field so a later EditorModel access builds a fresh editor model
        /// instead of reusing a disposed one.
        /// </summary>
        public override void Dispose()
        {
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;
        }

		/// <summary>
		///This function ensures that user input is valid.  If it is not valid then we display a message.  
		/// </summary>
		/// <returns></returns>
		public string Validate()
		{
			return EditorModel.Validate();
		}

		/// <summary>
		/// This function interpolates either an existing path or a new path
		/// It determines the type of the path and calls the appropriate function
		/// </summary>
		/// <param name="progressIndicator"></param>
		/// <returns></returns>
		public IStatusManager Interpolate(IProgressIndicator progressIndicator)
		{
			// The "LayoutType" field value is cast straight to LayoutTypeEnum, so it must hold a
			// value of that enum.
			IBindingFieldDefinition bindingFieldDefinition = this.EditorModel.BindingFieldDefinitionNamed("LayoutType");
			LayoutTypeEnum selectType = (LayoutTypeEnum)bindingFieldDefinition.Value;

			switch(selectType)
			{
                // On success the existing-path branch falls through to return null; only a status
                // carrying error messages is handed back.
                case LayoutTypeEnum.FollowExistingPath:
			        {
			            // The cast assumes the editor model returns a StatusManager; any other
			            // IStatusManager would throw here.
			            StatusManager statusManager = (StatusManager)InterpolateExistingPath(progressIndicator);
                        if (statusManager.MessageManager.HasErrorMessages)
                        {
                            return statusManager;
                        }
                    }
                    break;

                case LayoutTypeEnum.LayoutNewElements:
                    return InterpolateNewPath(progressIndicator);
			}

			// Null means either a clean existing-path run or a layout type not handled by this
			// switch.
			return null;
		}


		/// <summary>
		/// This function interpolates the append elements
		/// </summary>
		/// <param name="progressIndicator"></param>
		/// <returns></returns>
		public IStatusManager InterpolateExistingPath(IProgressIndicator progressIndicator)
		{
			return EditorModel.InterpolateExistingPath(progressIndicator);
		}

		/// <summary>
		/// This functions interpolates new elements
		/// </summary>
		/// <param name="progressIndicator"></param>
		/// <returns></returns>
		public IStatusManager InterpolateNewPath(IProgressIndicator progressIndicator)
		{
			return EditorModel.InterpolateNewPath(progressIndicator);
		}

		/// <summary>
		/// This function puts the command manager in a place where we can select items on the graphics page
		/// </summary>
		public void StartSelection()
		{
			this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
		}


		/// <summary>
		/// This function puts the command manager in a place where we are done selecting items
		/// </summary>
		public void EndSelection()
		{
			this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
		}


		/// <summary>
		/// This function creeats a new pick for selecting shapes
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public ISinglePick NewSinglePick(string fieldName)
		{
			// Shape type codes the pick accepts; the pick is built against the current project's
			// data set and edits the named field of the editor model.
			int[] shapeTypes = new int[] { 1, 9, 5, 800 };
			return new SelectionSinglePick(((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, EditorModel, fieldName, 0, shapeTypes);
		}

		/// <summary>
		/// This function does a sinlge pick
		/// </summary>
		/// <param name="singlePick"></param>
		public void DoSinglePick(ISinglePick singlePick)
		{
			if (singlePick == null)
			{
				return;
			}

			// Selection is announced before the pick starts; SelectionEnded must be called
			// afterwards to send the matching completion notice.
			StartSelection();
			// Hosted platforms use the generic pick with a prompt, while stand-alone requires the
			// feature manager to be a StandAloneFeatureManagerBase.
			if (FeatureManager.PlatformType != PlatformType.StandAlone)
			{
				FeatureManager.DoSinglePick(singlePick, false, "Select entity:");
			}
			else
			{
				((StandAloneFeatureManagerBase)FeatureManager).DoSingleElementPick(singlePick);
			}
		}

		/// <summary>
		/// This function registers the end if the selecting
		/// </summary>
		public void SelectionEnded()
		{
			EndSelection();
		}
		#endregion

		#region public properties
		/// <summary>
		/// This property returns the Interoplation tool editor model
		/// </summary>
		public InterpolationToolEditorModel EditorModel
		{
			get
			{
				if (m_editorModel == null)
				{
					// Built from the current project at first access, so a project switch after
					// that is not reflected until Dispose clears it.
					m_editorModel = new InterpolationToolEditorModel(((IStormSewerProject)DomainApplicationModel.ProjectManager.CurrentProject).ElementProperyInferenceSettings(LayoutController), DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				}
				return m_editorModel;
			}
		}

		/// <summary>
		/// This property returns the feature manager
		/// </summary>
		public IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}


		/// <summary>
		/// This property get the owner window
		/// </summary>
		public object OwnerWindow
		{
			get
			{
				return DomainApplicationModel.UserInterface.OwnerWindow;
			}
		}

		/// <summary>
		/// This property gets the layout controller
		/// </summary>
		public ILayoutController LayoutController
		{
			get
			{
				return m_layoutController;
			}
		}
		#endregion
	}

	#endregion
}
