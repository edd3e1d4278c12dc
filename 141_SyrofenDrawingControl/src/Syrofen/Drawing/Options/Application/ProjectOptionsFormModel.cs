/*
 * Coordinates the project options dialog through up to six tab models, each created on first
 * access. The constructor opens one composite undoable action on the project's undo manager. The
 * units, drawing and labeling tabs share it, so their edits collect into one action. `Begin`
 * touches every tab property, creating all six and starting their edits. `Cancel` cancels each tab
 * and undoes the composite. `Ok` commits only the tabs already created, files a non-empty
 * composite with the project's undo manager and marks the project dirty. `GetFeatureTrackingGUID`
 * maps tab indexes 0–6 to tracking IDs.
 */
using System;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Options.Application
{
   public class ProjectOptionsFormModel : SyrofenFormModel
   {
      #region Member Data

      private CompositeUndoableAction m_compositeundoableaction;
      private DrawingOptionsUserControlModel m_DrawingOptionsUserControlModel;
      private FlexUnitsOptionsUserControlModel m_FlexUnitsOptionsUserControlModel;
      private ElementLabelGeneratorManagerUserControlModel m_ElementLabelGeneratorManagerUserControlModel;
      private ProjectWiseOptionsControlModel m_ProjectWiseOptionsControlModel;
      private ProjectOptionsUserControlModel m_controlModelProjectOptions;
      private EngineOptionsUserControlModel m_engineOptionsUserControlModel;

      #endregion

      #region Construction

      public ProjectOptionsFormModel( IApplicationModel applicationmodel )
         : this( "ProjectOptionsFormModel", applicationmodel )
      {
      }

      public ProjectOptionsFormModel( string asName, IApplicationModel applicationmodel )
         : base( asName, applicationmodel )
      {
         // Created before any tab exists, so every tab handed `LocalUndoManager` writes into this
         // same composite for the whole dialog session.
         m_compositeundoableaction = ( ( IDomainApplicationModel )applicationmodel ).ProjectManager.CurrentProject.UndoManager.NewCompositeUndoableAction( TextManager.Current[ "hdoa.ProjectOptionsFormModelCompositeUndoableActionLabelOptionsEdit" ] );

         // Starts at -1, outside the 0–6 range that `GetFeatureTrackingGUID` accepts.
         CurrentTabIndex = -1;
      }
      #endregion

      #region Properties

      public FlexUnitsOptionsUserControlModel FlexUnitsOptionsUserControlModel
      {
         get
         {
            // Receives the shared composite, so its edits join the dialog-wide undoable action.
            if( m_FlexUnitsOptionsUserControlModel == null )
               m_FlexUnitsOptionsUserControlModel = new FlexUnitsOptionsUserControlModel( DomainApplicationModel, LocalUndoManager );
            return m_FlexUnitsOptionsUserControlModel;
         }
      }

      public DrawingOptionsUserControlModel DrawingOptionsUserControlModel
      {
         get
         {
            if( m_DrawingOptionsUserControlModel == null )
               m_DrawingOptionsUserControlModel = new DrawingOptionsUserControlModel( DomainApplicationModel, LocalUndoManager );
            return m_DrawingOptionsUserControlModel;
         }
      }

      public ElementLabelGeneratorManagerUserControlModel ElementLabelGeneratorManagerUserControlModel
      {
         get
         {
            if( m_ElementLabelGeneratorManagerUserControlModel == null )
               m_ElementLabelGeneratorManagerUserControlModel = new ElementLabelGeneratorManagerUserControlModel( DomainApplicationModel, LocalUndoManager );
            return m_ElementLabelGeneratorManagerUserControlModel;
         }
      }


      public ProjectWiseOptionsControlModel ProjectWiseOptionsControlModel
      {
         get
         {
            // Unlike the units, drawing and labeling models, this one gets no undo manager, so its
            // edits do not go through the composite.
            if( m_ProjectWiseOptionsControlModel == null )
               m_ProjectWiseOptionsControlModel = new ProjectWiseOptionsControlModel( DomainApplicationModel );
            return m_ProjectWiseOptionsControlModel;
         }
      }

      public ProjectOptionsUserControlModel ProjectOptionsUserControlModel
      {
         get
         {
            if( m_controlModelProjectOptions == null )
               m_controlModelProjectOptions = new ProjectOptionsUserControlModel( DomainApplicationModel );
            return m_controlModelProjectOptions;
         }
      }

      public EngineOptionsUserControlModel EngineOptionsUserControlModel
      {
         get
         {
            if( m_engineOptionsUserControlModel == null )
               m_engineOptionsUserControlModel = new EngineOptionsUserControlModel( DomainApplicationModel );
            return m_engineOptionsUserControlModel;
         }
      }

      public bool SupportsFireFlowCalculations
      {
         get { return ApplicationModel.SupportsFireFlowCalculations; }
      }

      #endregion

      #region SyrofenFormModel Overrides
      public override void Begin()
      {
         // Reading each property creates any missing model, so after `Begin` all six fields are
         // non-null.
         FlexUnitsOptionsUserControlModel.FlexUnitsOptionsTableModel.BeginEdit();
         DrawingOptionsUserControlModel.DrawingOptionsEditorModel.BeginEdit();
         ElementLabelGeneratorManagerUserControlModel.ElementLabelGeneratorManagerTableModel.BeginEdit();
         ProjectWiseOptionsControlModel.ProjectWiseOptionsEditorModel.BeginEdit();
         ProjectOptionsUserControlModel.ProjectOptionsEditorModel.BeginEdit();
         EngineOptionsUserControlModel.EngineOptionsEditorModel.BeginEdit();

         // The base `Begin` runs only after every tab has started editing.
         base.Begin();
      }

      #region IDispose
      public override void Dispose()
      {
         // Each disposal checks the field rather than the property so that no model is created
         // just to be disposed.
         if( m_FlexUnitsOptionsUserControlModel != null )
            m_FlexUnitsOptionsUserControlModel.Dispose();

         if( m_DrawingOptionsUserControlModel != null )
            m_DrawingOptionsUserControlModel.Dispose();

         if( m_ElementLabelGeneratorManagerUserControlModel != null )
            m_ElementLabelGeneratorManagerUserControlModel.Dispose();

         if( m_ProjectWiseOptionsControlModel != null )
            m_ProjectWiseOptionsControlModel.Dispose();

         if( m_controlModelProjectOptions != null )
            m_controlModelProjectOptions.Dispose();

         if( m_engineOptionsUserControlModel != null )
            m_engineOptionsUserControlModel.Dispose();

         base.Dispose();
      }
      #endregion

      #region HaestModel Protocol

      public override void Cancel()
      {
         // Uses the properties, so any tab not yet created is built here and then cancelled.
         FlexUnitsOptionsUserControlModel.Cancel();
         DrawingOptionsUserControlModel.Cancel();
         ElementLabelGeneratorManagerUserControlModel.Cancel();
         ProjectWiseOptionsControlModel.Cancel();
         ProjectOptionsUserControlModel.Cancel();
         EngineOptionsUserControlModel.Cancel();

         // Reverts whatever the tabs recorded in the composite, after each tab has cancelled its
         // own edit.
         LocalUndoManager.Undo();

         base.Cancel();
      }

      public override void Ok()
      {
         // Checks the fields, so only tabs that were created are committed; a tab never built is
         // skipped.
         if( m_FlexUnitsOptionsUserControlModel != null )
            FlexUnitsOptionsUserControlModel.Ok();

         if( m_DrawingOptionsUserControlModel != null )
            DrawingOptionsUserControlModel.Ok();

         if( m_ElementLabelGeneratorManagerUserControlModel != null )
            ElementLabelGeneratorManagerUserControlModel.Ok();

         if( m_ProjectWiseOptionsControlModel != null )
            ProjectWiseOptionsControlModel.Ok();

         if( m_controlModelProjectOptions != null )
            ProjectOptionsUserControlModel.Ok();

         if( m_engineOptionsUserControlModel != null )
            EngineOptionsUserControlModel.Ok();

         // The whole session becomes one action on the project's undo manager, so one undo
         // reverses every tab's changes. An empty composite is not added.
         if( !LocalUndoManager.IsEmpty )
            UndoManager.AddAction( LocalUndoManager );

         //- Mark the current project as being dirty.
         ProjectBase cp = DomainApplicationModel.ProjectManager.CurrentProject as ProjectBase;
         // The project is marked dirty whenever it is a `ProjectBase`, whether or not any option
         // changed.
         if( cp != null )
            cp.MakeDirty();

         base.Ok();
      }

      #endregion

      #endregion

		public Guid GetFeatureTrackingGUID(int tabIndex)
		{
			// Indexes follow tab order. For example, 2 returns the drawing tab ID. Any other
			// value, including the initial -1, throws `InvalidOperationException`.
			switch (tabIndex)
			{
				case 0:
					return FeatureTrackingGUIDs.ToolsOptionsGlobalTab;

				case 1:
					return FeatureTrackingGUIDs.ToolsOptionsHydraulicModelTab;

				case 2:
					return FeatureTrackingGUIDs.ToolsOptionsDrawingTab;

				case 3:
					return FeatureTrackingGUIDs.ToolsOptionsUnitsTab;

				case 4:
					return FeatureTrackingGUIDs.ToolsOptionsLabelingTab;

				case 5:
					return FeatureTrackingGUIDs.ToolsOptionsProjectWiseTab;

				case 6:
					return FeatureTrackingGUIDs.ToolsOptionsEngineTab;

				default:
					throw (new InvalidOperationException());
			}
		}

      private int CurrentTabIndex { get; set; }

      #region Internal Properties

      private CompositeUndoableAction LocalUndoManager
      {
         get { return m_compositeundoableaction; }
      }

      /// <summary>
      /// The project's own undo manager, which is separate from the dialog's composite action.
      /// </summary>
      private UndoManager UndoManager
      {
         get { return ProjectApplicationModel.ProjectManager.CurrentProject.UndoManager; }
      }
      #endregion
   }
}
