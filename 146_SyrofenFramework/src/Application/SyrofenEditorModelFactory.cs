using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;
using System.Collections.Generic;


namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Base support class for EditorModel Factory.
    /// </summary>
    public abstract class SyrofenEditorModelFactory : IMessageHandler, IEditorModelFactory
    {
        /// <summary>
        /// Stored without a null check; nearly every member dereferences it.
        /// </summary>
        private IDomainApplicationModel m_applicationmodel;
        //we allow the parentFormUIModel to be set after construction.
        private IParentFormUIModel m_parentFormUIModel;

        /// <summary>
        /// Method to display warning message.
        /// </summary>
        /// <param name="astringMessage"></param>
        public abstract void ShowWarning( string astringMessage );

        /// <summary>
        /// Method to get database tableEditor.
        /// </summary>
        /// <param name="aintElementTypeId"></param>
        /// <returns></returns>
        public abstract ITableEditorModel GetTableEditorModel( int aintElementTypeId );

        /// <summary>
        /// Gets an alternative tableEditorModel.
        /// </summary>
        /// <param name="aintElementTypeID"></param>
        /// <returns></returns>
        public abstract ITableEditorModel GetAlternativeTableEditorModel( int aintElementTypeID );

        /// <summary>
        /// Method to create PropertyGridEditorModel object for domain element.
        /// </summary>
        /// <param name="atypeDomain">object type</param>
        /// <param name="aintId">unique Id</param>
        /// <param name="project">the project</param>
        public abstract IReportEditorModel PropertyGridEditorModelFor( DomainElementType atypeDomain, int aintId, IProject project );

        /// <summary>
        /// Method to create PropertyGridEditorModel object for support element.
        /// </summary>
        /// <param name="atypeSupport">object type</param>
        /// <param name="aintId">unique Id</param>
        /// <returns></returns>
        public abstract IReportEditorModel PropertyGridEditorModelFor( SupportElementType atypeSupport, int aintId );

        /// <summary>
        /// Method to get database tableEditor.
        /// </summary>
        /// <param name="atypeDomain">The domain type</param>
        /// <returns></returns>
        public abstract ITableEditorModel GetTableEditorModel( DomainElementType atypeDomain );

        /// <summary>
        /// Method to create a IReportEditorModelEx object for a domain element.
        /// </summary>
        /// <param name="domainElementTypeId">The domain type</param>
        /// <param name="elementId">unique Id</param>
        /// <param name="project">the project</param>
        /// <returns></returns>
        public abstract IReportEditorModelEx GetDomainReportEditorModelFor( int domainElementTypeId, int elementId, IProject project );

        /// <summary>
        /// Method to create a IReportEditorModelEx object for a support element.
        /// </summary>
        /// <param name="supportElementTypeId">The support type</param>
        /// <param name="elementId">unique Id</param>
        public abstract IReportEditorModelEx GetSupportReportEditorModelFor( int supportElementTypeId, int elementId );

        /// <summary>
        /// method for getting PropertyGridEditorModel for a certain type of Domain.
        /// </summary>
        /// <param name="dockingManagerType"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public abstract IPropertyGridEditorModel PropertyGridEditorModelFor(
         DockingManagerType dockingManagerType,
         int id, params object[] additionalParameters );

        /// <summary>
        /// Get scenario property editor model.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public abstract IPropertyGridEditorModel NewScenarioPropertyEditorModel( int id );

        /// <summary>
        /// Gets a compute center scenario property grid editor model.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public abstract IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel( int id );

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="aapplicationmodel">the IDomainApplicationModel</param>
        public SyrofenEditorModelFactory( IDomainApplicationModel aapplicationmodel )
        {
            m_applicationmodel = aapplicationmodel;
        }

        /// <summary>
        /// Method to create a new calculation options editor model.
        /// </summary>
        /// <returns></returns>
        public virtual CalculationOptionsManagerTreeViewEditorModel NewCalculationOptionsManagerTreeViewEditorModel()
        {
            // The first and last constructor arguments are passed as null.
            return new CalculationOptionsManagerTreeViewEditorModel( null, this.DomainApplicationModel.ProjectManager,
                this.DomainApplicationModel.ModelingElementEventChannel, this.DomainApplicationModel.ScenarioEventChannel, null );
        }

        /// <summary>
        /// Creates the root nodes for elements that can be edited in the DefaultElementSymbology Form.
        /// </summary>
        /// <param name="args">can contain any special arguments for the root element creation (possibly flags that are relevant to certain versions of the program).</param>
        /// <returns>A list of Editor Models for the default elements in the program.</returns>
        public virtual IList NewDefaultElementSymbologyRootElements( params object[] args )
        {
            // The default has no root elements; subclasses override to supply them.
            return new ArrayList();
        }

        /// <summary>
        /// Method to get database tableEditor.
        /// </summary>
        /// <param name="aintElementTypeId"></param>
        /// <param name="isPipeNodeFlexTable"></param>
        /// <returns></returns>
        public virtual ITableEditorModel GetTableEditorModel( int aintElementTypeId, bool isPipeNodeFlexTable )
        {
            // The flag is ignored here; only overrides can give a pipe node table different
            // behavior.
            return GetTableEditorModel( aintElementTypeId );
        }

        /// <summary>
        /// Method to get database tableEditor.
        /// </summary>
        /// <param name="aintElementTypeId"></param>
        /// <param name="isPipeNodeFlexTable"></param>
        /// <param name="isMultipleElementsNodeFlexTable"></param>
        /// <returns></returns>
        public virtual ITableEditorModel GetTableEditorModel( int aintElementTypeId,
            bool isPipeNodeFlexTable, bool isMultipleElementsNodeFlexTable )
        {
            // Both flags are ignored by this default.
            return GetTableEditorModel( aintElementTypeId );
        }

        /// <summary>
        /// Method to create flex table editor.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="formTitle"></param>
        /// <param name="tempEditorModel"></param>
        /// <param name="elementTypeID"></param>
        /// <param name="flexTableDefinitionEventChannel"></param>
        /// <returns></returns>
        public virtual ITableEditorModel NewFlexTableEditorModel( FlexTableManagerElement element,
          string formTitle, ITableEditorModel tempEditorModel, int elementTypeID,
          FlexTableDefinitionEventChannel flexTableDefinitionEventChannel )
        {
            // Every project lookup reads the current project at call time; the cast throws if that
            // project is not an IDomainProject.
            return new FlexTableEditorModel( tempEditorModel, element,
                DomainApplicationModel.ScenarioEventChannel, flexTableDefinitionEventChannel,
                ( (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject ).DomainDataSet.DomainElementManager( elementTypeID ),
                formTitle, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                DomainApplicationModel.DomainElementEventChannel,
                (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject );
        }

        /// <summary>
        /// Method to create PropertyGridEditorModel object for domain element.
        /// </summary>
        /// <param name="atypeDomain"></param>
        /// <param name="aintId"></param>
        /// <returns></returns>
        public virtual IReportEditorModel PropertyGridEditorModelFor(
            DomainElementType atypeDomain, int aintId )
        {
            // Binds to whatever project is current when this is called, not when the factory was
            // built.
            return PropertyGridEditorModelFor( atypeDomain, aintId, CurrentDomainProject );
        }

        /// <summary>
        /// Method to create PropertyGridEditorModel object for domain element.
        /// </summary>
        /// <param name="domainElementTypeId"></param>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public virtual IReportEditorModelEx GetDomainReportEditorModelFor( int domainElementTypeId, int elementId )
        {
            return GetDomainReportEditorModelFor( domainElementTypeId, elementId, CurrentDomainProject );
        }

        /// <summary>
        /// Returns the proper element manager for the id.
        /// </summary>
        /// <param name="aintElementTypeId">the id of the manager to get</param>
        /// <returns>the proper element manager</returns>
        public virtual IModelingElementManager GetManagerByType( int aintElementTypeId )
        {
            // Null if the current project is not a domain project, which makes this throw.
            return CurrentDomainProject.DomainDataSet.DomainElementManager( aintElementTypeId );
        }

        /// <summary>
        /// IParentFormUIModel.
        /// </summary>
        public IParentFormUIModel ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;
            }
            set
            {
                m_parentFormUIModel = value;
            }
        }

        /// <summary>
        /// SyrofenEditorModelFactory's project.
        /// </summary>
        protected IProject Project
        {
            get
            {
                // Re-read on each access, so it follows the project manager's current project.
                return DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }

        /// <summary>
        /// Current Domain Project
        /// </summary>
        protected IDomainProject CurrentDomainProject
        {
            get
            {
                // Null when no project is open or the project is not a domain project.
                return Project as IDomainProject;
            }
        }

        /// <summary>
        /// Domain Application Model
        /// </summary>
        protected IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                return m_applicationmodel;
            }
        }
    }
}
