/*
 * Provides a list-style editor model over curve elements that follows the lifetime of the current
 * project. The constructor stores the project event channel and subscribes to its opened, changed
 * and closed events. Each handler rebuilds or clears the element manager, element ids, numeric
 * presentation manager, field and column definitions, then resets the position and raises an
 * ItemsReset notification. Adding or removing an element first marks the current project dirty,
 * and Dispose unsubscribes before the base cleans up.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
   #region Class GeneralCurveElementEditorModelBase

   public abstract class GeneralCurveElementEditorModelBase : Syrofen.Framework.EditorModel.SelectableDisconnectedObjectEditorModelBase
   {
       #region Fields (1) 

      /// <summary>
      /// Source of project events and, cast to IProjectManager, of the current project; it is set
      /// once in the constructor.
      /// </summary>
      private IProjectEventChannel m_projectEventChannel;

       #endregion Fields 

       #region Constructors (1) 

      #region Public Methods

      /// <summary>
      /// Creates a new instance of the GeneralCurveElementEditorModelBase class.
      /// </summary>
      /// <param name="name">The name of the editor model.</param>
      /// <param name="objectListManager">The object list manager.</param>
      public GeneralCurveElementEditorModelBase(string name, Syrofen.Framework.Manager.IObjectListManager objectListManager,
         Syrofen.Framework.Manager.NumericPresentationManager npm,
         IProjectEventChannel projectEventChannel)
         : base(name, objectListManager, npm)
      {
         m_projectEventChannel = projectEventChannel;

         // Subscribes through the channel just stored, so the assignment above must come first.
         InitializeEvents();
      }
      #endregion

       #endregion Constructors 

       #region Properties 

      public override void Dispose()
      {
         // Unsubscribes before base disposal so the channel no longer calls into a disposed model.
         DisposeEvents();
         
         base.Dispose();
      }

      public override int AddNew()
      {
         ((ProjectBase)CurrentProject).MakeDirty();
         // The project is flagged as modified before the base adds the row, and the cast requires
         // the current project to be a ProjectBase.
         return base.AddNew();
      }

      public override bool AllowNew
      {
         get { return true; }
         // The setter ignores its value, so new rows are always allowed; edit and remove below
         // behave the same way.
         set { }
      }

      public override bool AllowEdit
      {
         get { return true; }
         set { }
      }

      public override bool AllowRemove
      {
         get { return true; }
         set { }
      }

      public GeneralCurveElementBase CurrentElement
      {
         get
         {
            // Maps the current position to an element id, which is then used as an index into the
            // manager's element list; for example, an id of 5 returns Elements()[5] only if Count
            // is above 5.
            int curboundId = ElementIdAt(Position);
            if (ElementManager != null && (curboundId > -1 && curboundId < Count))
            {
               return (GeneralCurveElementBase)((Syrofen.Framework.Manager.IObjectListManager)ElementManager).Elements()[curboundId];
            }
            return null;
         }
      }

      #endregion Properties 

       #region Methods 

      #region Public Methods

      protected override void RemoveElementIndex(int aiIndex)
      {
         ((ProjectBase)CurrentProject).MakeDirty();
         base.RemoveElementIndex(aiIndex);
      }

      protected IList GetElementLabel(IFieldDefinition fd, int id)
      {
         // Works on the currently selected element, which must be a HydrantFlowCurveElement for
         // the cast to succeed.
         HydrantFlowCurveElement element = (HydrantFlowCurveElement)CurrentElement;

         // Create an empty list with initial capacity of one.
         IList list = new ArrayList(1);

         IDomainProject domainProject = ((IProjectManager)ProjectEventChannel).CurrentProject as IDomainProject;
         int elementTypeId = domainProject.DomainDataSet.DomainElementTypeID(element.ElementId);
         // Resolves the element's domain type id and then the manager for that type, which the
         // wrapper needs to format the display label.
         Syrofen.Domain.IModelingElementManager manager = domainProject.DomainDataSet.DomainElementManager(elementTypeId);

         ModelingElementManagerWrapper mmw = new ModelingElementManagerWrapper(manager, true, null, domainProject.Options.ElementIdentifierFormat);
         string label = (string)domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.DomainElement, elementTypeId).GetValue(element.ElementId);
         list.Add(new DictionaryEntryEx(mmw.DisplayLabel(element.ElementId, label), element.ElementId, DictionaryEntryExStringType.StringValue));
            
         return list;
      }

      #endregion Public Methods

      #region Protected Methods

      protected Syrofen.Framework.Application.IProject CurrentProject
      {
         get { return ((IProjectManager)ProjectEventChannel).CurrentProject; }
      }
      
      protected abstract void InitializeElementManager(Syrofen.Framework.Application.IProject project);

      #endregion Protected Methods

      #region Private

      private void InitializeEvents()
      {
         ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
         ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
         ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);         
      }

      private void DisposeEvents()
      {
         ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
         ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
         ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
      }

      private IProjectEventChannel ProjectEventChannel
      {
         get { return m_projectEventChannel; }
      }

      private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
      {
         // Order matters: the element manager must exist before element ids are built from it, and
         // the numeric presentation manager is set before the field and column definitions are
         // created.
         InitializeElementManager(apea.Project);
         InitializeElementIds();

         SetNumericPresentationManager(apea.Project.NumericPresentationManager);

         InitializeFieldDefinitions();
         InitializeColumnDefinitions();
         // Selects the first row when there is at least one element, otherwise -1 for no
         // selection.
         SetPosition(Count > 0 ? 0 : -1, false, true);

         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
      }

      private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
      {
         // An open project gets the same rebuild as ProjectOpened after the previous manager,
         // formatter and fields are cleared; otherwise the model is emptied.
         if (apea.Project != null && apea.Project.IsOpen) // opened from disk
         {
            // Clearing the old manager and fields first drops the previous project's columns
            // before the new ones are built.
            m_ielementmanager = null;
            SetNumericPresentationManager(null);
            this.FieldDefinitions.Clear();
            InitializeColumnDefinitions();

            InitializeElementManager(apea.Project);
            InitializeElementIds();

            SetNumericPresentationManager(apea.Project.NumericPresentationManager);

            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            SetPosition(Count > 0 ? 0 : -1, false, true);
         }
         else // project closed[newly created or existing project]
         {
            m_ielementmanager = null;
            InitializeElementIds();
            SetNumericPresentationManager(null);
            this.FieldDefinitions.Clear();
            InitializeColumnDefinitions();

            // With no open project there are no rows, so the position is set to -1.
            SetPosition(-1, false, true);
         }

         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
      }

      private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
      {
         // The manager is dropped before the ids are rebuilt, so the ids and definitions are
         // rebuilt for an empty model.
         m_ielementmanager = null;
         InitializeElementIds();
         SetNumericPresentationManager(null);
         InitializeFieldDefinitions();
         InitializeColumnDefinitions();

         SetPosition(-1, false, true);

         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
      }
      #endregion // Private
      #endregion Methods 
   }

   #endregion // Class GeneralCurveElementEditorModelBase
}
