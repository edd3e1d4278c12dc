/*
 * Holds one workspace: its id, name, label, notes, tree state and a lazily built set of property
 * grid customizations, each with its own categories and fields. Clone copies the plain properties
 * and rebuilds every customization, category and field on a new Workspace that keeps the same id.
 * Clone(true) then assigns a new id from the manager and a CopyOf label. PersistState stores such
 * a clone so that RestoreState can hand it back to the workspace manager, so PersistState must run
 * first. Data sets are reached only through the stored delegate, which is passed on to clones and
 * to the customization manager.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using ITreeElement = Syrofen.Domain.ITreeElement;
using ModelingElementCollection = Syrofen.Domain.ModelingElementCollection;


namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// One of the main classes of the object model
    /// Workspace contains several Custom Grid Layouts that are used to persist
    /// Class Properties of a Workspace
    /// </summary>
    public class Workspace : IWorkspaceElement
    {
        
        private GetDomainDataSetDelegate m_domainDataSetDelegate;

        private WorkspaceType m_workspaceType;

        private IWorkspacePropertyGridCustomizationManager m_customizations;

        #region " Constructors & Factory Methods "

        /// <summary>
        /// Label, Notes and Expanded start unset, and ParentID starts at -1. The customization
        /// manager is created only when it is first read.
        /// </summary>
        public Workspace(int id, string name, WorkspaceType workspaceType, IWorkspaceManager workspaceManager, GetDomainDataSetDelegate domainDataSetDelegate)
        {
            m_intID = id;
            m_stringName = name;
            m_domainDataSetDelegate = domainDataSetDelegate;
            m_workspaceManager = workspaceManager;
            m_workspaceType = workspaceType;
        }

        #endregion

        #region " Public Methods "

        /// <summary>
        /// Refreshes each customization in the order of ElementIDs(). Reading
        /// PropertyGridCustomizations creates the customization manager if it does not exist yet.
        /// </summary>
        public void Refresh()
        {
            HmIDCollection ids = PropertyGridCustomizations.ElementIDs();

            for (int intCounter = 0; intCounter < ids.Count; intCounter++)
            {
                IWorkspacePropertyGridCustomization customization = (IWorkspacePropertyGridCustomization)PropertyGridCustomizations.Element(ids[intCounter]);
                customization.Refresh();
            }
        }

        private string m_stringLabel;

        private string m_stringName;

        /// <summary>
        /// Stores a Clone, whose customization manager is rebuilt from this one, for RestoreState
        /// to use.
        /// </summary>
        public void PersistState()
        {
            m_persistedWorkspace = (IWorkspaceElement)this.Clone();            
        }

        private IWorkspaceManager m_workspaceManager;

        /// <summary>
        /// Passes the saved clone to the manager and then drops it. Called without a prior
        /// PersistState, it passes null.
        /// </summary>
        public void RestoreState()
        {
            WorkspaceManager.UpdateWorkspace(PersistedWorkspace);            
            m_persistedWorkspace = null;
        }

        /// <summary>
        /// Clears m_persistedState and returns 0. The clone saved by PersistState is left in place.
        /// </summary>
        public int Commit()
        {
            m_persistedState = null;
            return 0;
        }

        public ModelingElementCollection Children()
        {
            return null;
        }

        public FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }

        string m_stringNotes;

        public object Clone()
        {
            // The copy keeps this Id and uses the same manager and delegate; only Clone(true)
            // gives it a new id.
            IWorkspaceElement toReturn = new Workspace(Id, Name, WorkspaceType, WorkspaceManager, DomainDataSet);

            //let's copy the properties of this object to the new element
            toReturn.Expanded = this.Expanded;
            // Expanded, ParentID, Label and Notes are copied here, while Name and WorkspaceType
            // arrive through the constructor.
            toReturn.ParentID = this.ParentID;
            toReturn.Label = this.Label;
            ((Workspace)toReturn).Notes = this.Notes;

            //let's copy the PropertyGridCustomization data now
            HmIDCollection customizations = PropertyGridCustomizations.ElementIDs();
            for (int intCustomizationCounter = 0; intCustomizationCounter < customizations.Count; intCustomizationCounter++)
            {
                IWorkspacePropertyGridCustomization sourceCustomization = (IWorkspacePropertyGridCustomization)PropertyGridCustomizations.Element(customizations[intCustomizationCounter]);

                //first, let's add a new Customization for the next ID that we need to work with.
                int intNewCustomizationID = toReturn.PropertyGridCustomizations.AddPropertyGridCustomization(sourceCustomization.ElementTypeID, false);                

                //now let's get the customization we just created so that we can copy all of the settings from this current object
                IWorkspacePropertyGridCustomization destinationCustomization = (IWorkspacePropertyGridCustomization)toReturn.PropertyGridCustomizations.Element(intNewCustomizationID);
                
                //now, let's copy all the properties to the new object.
                destinationCustomization.Expanded = sourceCustomization.Expanded;
                destinationCustomization.On = sourceCustomization.On;

                // Categories are copied in list order. Each gets a new id from AddCategory, and
                // that new id, not the source id, is used to attach the fields.
                for (int intCategoryCounter = 0; intCategoryCounter < sourceCustomization.CategoryManager.Count; intCategoryCounter++)
                {
                    IWorkspaceCategory category = (IWorkspaceCategory)sourceCustomization.CategoryManager.Elements()[intCategoryCounter];
                    
                    //Add the Cateogry.
                    int intNewCategoryID = destinationCustomization.CategoryManager.AddCategory(category.Name);
                    IWorkspaceCategory newCategory = (IWorkspaceCategory)destinationCustomization.CategoryManager.Element(intNewCategoryID);
                    newCategory.Expanded = category.Expanded;
                    newCategory.On = category.On;

                    for (int intFieldCounter = 0; intFieldCounter < category.Fields.Count; intFieldCounter++)
                    {
                        // Each field is cast to ICloneable and cloned, so every field object must
                        // implement it or the cast throws.
                        IWorkspaceField newField = (IWorkspaceField)((System.ICloneable)category.Fields[intFieldCounter]).Clone();                        
                        destinationCustomization.CategoryManager.AddField(intNewCategoryID, newField);
                    }
                }                
            }
            
            return toReturn;
        }

        public object Clone(bool useNewID)
        {
            IWorkspaceElement toReturn = (IWorkspaceElement)this.Clone();

            if (useNewID)
            {
                ((Workspace)toReturn).SetNewID();
                // The CopyOf text is looked up with the old label as a second argument.
                toReturn.Label = TextManager.Current["CopyOf", toReturn.Label];
            }
            
            return toReturn;
        }

        /// <summary>
        /// Replaces the manager used by Manager, SetNewID, RestoreState and any later clones.
        /// </summary>
        public void ResetManager(IWorkspaceManager manager)
        {
            m_workspaceManager = manager;
        }

        /// <summary>
        /// Manager must be the concrete WorkspaceManager class for this cast to succeed. The new id
        /// comes from its GetNextElementID.
        /// </summary>
        public void SetNewID()
        {
            m_intID = ((WorkspaceManager)this.Manager).GetNextElementID();           
        }

        #endregion        

        #region " Properties "    

        public WorkspaceType WorkspaceType
        {
            get
            {
                return m_workspaceType;
            }
        }

        /// <summary>
        /// Built on first read with the data set delegate and then kept. A fresh clone's manager
        /// starts empty until Clone fills it.
        /// </summary>
        public IWorkspacePropertyGridCustomizationManager PropertyGridCustomizations
        {
            get
            {
                if (m_customizations == null)
                {
                    m_customizations = new WorkspacePropertyGridCustomizationManager(DomainDataSet);                
                }                
                return m_customizations;
            }
        }

        public string Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
                m_stringLabel = value;
            }
        }

        public string Name
        {
            get { return m_stringName; }
        }
        
        private int m_intParentID = -1;

        public int ParentID
        {
            get
            {
                return m_intParentID;
            }
            set
            {
                m_intParentID = value;
            }
        }

        private int m_intID;

        public int Id
        {
            get { return m_intID; }
        }

        /// <summary>
        /// Always reported as a Scenario modeling element.
        /// </summary>
        public ModelingElementType ModelingElementType
        {
            get { return ModelingElementType.Scenario; }        
        }

        public string Notes
        {
            get
            {
                return m_stringNotes;
            }
            set
            {
                m_stringNotes = value;
            }
        }

        /// <summary>
        /// The same object as WorkspaceManager. ResetManager changes it, and with it the source of
        /// ids for SetNewID.
        /// </summary>
        public IModelingElementManager Manager
        {
            get { return WorkspaceManager; }
        }

        #endregion

        private bool m_boolExpanded;

        public bool Expanded
        {
            get
            {
                return m_boolExpanded;
            }
            set
            {
                m_boolExpanded = value;
            }
        }

        private GetDomainDataSetDelegate DomainDataSet
        {
            get { return m_domainDataSetDelegate; }
        }

        private IWorkspaceManager WorkspaceManager
        {
            get { return m_workspaceManager; }
        }

        /// <summary>
        /// Only Commit writes this field, setting it to null.
        /// </summary>
        private IWorkspacePropertyGridCustomizationManager m_persistedState;

        /// <summary>
        /// Set by PersistState and cleared by RestoreState.
        /// </summary>
        private IWorkspaceElement m_persistedWorkspace;

        private IWorkspacePropertyGridCustomizationManager PersistedCustomizations
        {
            get { return m_persistedState; }
        }

        private IWorkspaceElement PersistedWorkspace
        {
            get { return m_persistedWorkspace; }
        }
    }
}
