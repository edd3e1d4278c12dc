/*
 * Abstract base for a symbology element whose display state (active, visible, expanded) is kept in
 * each SymbologyDefinition held by a SymbologyDefinitionsManager rather than in the element
 * itself. Derived classes choose the data slot through the abstract add, get, remove and set
 * methods. The constructor stores the label and manager and then calls the abstract
 * AddSymbologyDefinitionDataToAllExistingSymbologyDefinitions, so the derived override runs before
 * the derived constructor body. Visible, Active and Expanded read and write the slot of whichever
 * definition is active at call time. RemoveFromAllSymbologyDefinitions and
 * RestoreFromAllSymbologyDefinitions take that state out as a dictionary keyed by definition ID
 * and later put it back.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.User;
namespace Syrofen.Mapping.Support
{
    public abstract class ElementSymbology : ElementListManagerElementBase
    {
        #region Constructors

        public ElementSymbology(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager) : base(id, manager)
        {
            // Runs first so a derived override can copy the id into its own fields before any
            // symbology data is keyed by ID; the annotation definition copies it into its
            // annotation ID here.
            FixupIDIfNecessary(id);

            Label = defaultLabel;
            m_symbologyDefinitionsManager = symbologyDefinitionsManager;
            // Must follow the manager assignment so the derived implementation can reach the
            // manager through SymbologyDefinitionsManager.
            AddSymbologyDefinitionDataToAllExistingSymbologyDefinitions();
        }
        #endregion

        #region Public Properties

        public ElementSymbologyManager ElementSymbologyManager
        {
            // The cast throws InvalidCastException if the element was built with a manager of
            // another type.
            get { return (ElementSymbologyManager)m_manager; }
        }


        public override string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        
        #endregion

        #region Symbology Definition Data Methods

        /// <summary>
        /// Returns the removed data so the caller can keep it for
        /// RestoreFromAllSymbologyDefinitions.
        /// </summary>
        public abstract SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef);
        /// <summary>
        /// The explicit id lets a lookup use a key other than this element's current ID, as
        /// ReadElement does while renumbering.
        /// </summary>
        public abstract SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id); 



        /// <summary>
        /// Each definition's ID maps to whatever the override returned for it. Dictionary.Add
        /// throws if two definitions share an ID.
        /// </summary>
        public Dictionary<int, SymbologyDefinitionDataBase> RemoveFromAllSymbologyDefinitions(SymbologyDefinitionsManager symbologyDefinitions)
        {
            Dictionary<int, SymbologyDefinitionDataBase> restorationData = new Dictionary<int, SymbologyDefinitionDataBase>();

            foreach (SymbologyDefinition symbologyDefinition in symbologyDefinitions.Elements())
            {
                restorationData.Add(symbologyDefinition.ID, RemoveFromSymbologyDefinition(symbologyDefinition));
            }

            return restorationData;
        }


        public Dictionary<int, SymbologyDefinitionDataBase> RemoveFromAllSymbologyDefinitions()
        {
            return RemoveFromAllSymbologyDefinitions(this.SymbologyDefinitionsManager);
        }


        protected abstract void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition);


        protected abstract void AddSymbologyDefinitionDataToAllExistingSymbologyDefinitions();

        /// <summary>
        /// The data is fetched again by ID after being added, so the override must add it under
        /// this element's ID for the three flags to land on the new entry.
        /// </summary>
        public void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition, bool active, bool visible, bool expanded)
        {
            this.AddSymbologyDefinitionDataToSymbologyDefinition(symbologyDefinition);

            SymbologyDefinitionDataBase symbDef = this.GetSymbologyDefinitionData(symbologyDefinition);

            symbDef.Active   = active;
            symbDef.Visible  = visible;
            symbDef.Expanded = expanded;
        }

        /// <summary>
        /// Uses the manager's active definition at call time, so switching the active definition
        /// changes what Visible, Active and Expanded return.
        /// </summary>
        protected SymbologyDefinitionDataBase GetCurrentSymbologyDefinitionData()
        {
            return GetSymbologyDefinitionData(SymbologyDefinitionsManager.GetActiveSymbologyDefinition());
        }

        public SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition)
        {
            return GetSymbologyDefinitionData(symbologyDefinition, ID);
        }
        public abstract void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data);

        /// <summary>
        /// Definitions that have a saved entry get fresh data carrying the saved Active, Visible
        /// and Expanded flags. Definitions with no entry, such as ones created after the removal,
        /// get default data. Saved entries for definitions that no longer exist are ignored.
        /// </summary>
        public void RestoreFromAllSymbologyDefinitions(Dictionary<int, SymbologyDefinitionDataBase> restorationData, SymbologyDefinitionsManager symbologyDefinitions)
        {
            foreach (SymbologyDefinition symbologyDefinition in symbologyDefinitions.Elements())
            {
                if (restorationData.ContainsKey(symbologyDefinition.ID))
                {
                    SymbologyDefinitionDataBase restorationDefinitionBase = restorationData[symbologyDefinition.ID];
                    AddSymbologyDefinitionDataToSymbologyDefinition(symbologyDefinition, restorationDefinitionBase.Active, restorationDefinitionBase.Visible, restorationDefinitionBase.Expanded);
                }
                else
                {
                    AddSymbologyDefinitionDataToSymbologyDefinition(symbologyDefinition);
                }
            }
        }

        public void RestoreFromAllSymbologyDefinitions(Dictionary<int, SymbologyDefinitionDataBase> restorationData)
        {
            RestoreFromAllSymbologyDefinitions(restorationData, this.SymbologyDefinitionsManager);
        }

        #endregion

        #region ID Methods

        /// <summary>
        /// Assigns through the ID setter, which derived classes may override; the annotation
        /// definition also updates its annotation ID there.
        /// </summary>
        public virtual int AssignNewID()
        {
            int newID = ElementSymbologyManager.GetNewElementID();
            this.ID = newID;

            return newID;
        }

        /// <summary>
        /// Copies the other element's ID without asking the manager for a new one, so both elements
        /// then share the same key.
        /// </summary>
        public void AssignNewIDFrom(ElementSymbology elementSymbology)
        {
            this.ID = elementSymbology.ID;
        }

        protected virtual void FixupIDIfNecessary(int id)
        {

        }

        #endregion

        #region Read/Write Serialization Methods

        // Note: this method should be overridden by the derived class, making sure to call the base's ReadElement().
        public virtual void ReadElement(IStorageReadStream astream, int aiVersion)
        {
            // The stream must also be an XML read stream, because the attributes read below take
            // defaults and need the XML interface.
            IStorageXmlReadStream xstream = (IStorageXmlReadStream)astream;

            this.Label = astream.ReadStringAttribute("Label");
            int elementTypeID = astream.ReadIntAttribute("ElementTypeID");
            // The stored type ID is passed through UpdateElementTypeID before use, so older type
            // IDs are mapped to current ones.
            ElementTypeID = Syrofen.Domain.DomainElementTypeLibrary.UpdateElementTypeID(elementTypeID);

            // Notes is optional and defaults to an empty string when the attribute is absent.
            Notes = xstream.ReadStringAttribute("Notes", string.Empty);

            // Files before version 3 kept the flags on the element itself. They are pushed into
            // the active definition's data, which therefore must already exist for this element.
            // Missing flags read as false.
            if (aiVersion < 3)
            {
                this.Visible = xstream.ReadBooleanAttribute("Visible", false);
                this.Active = xstream.ReadBooleanAttribute("Active", false);
                this.Expanded = xstream.ReadBooleanAttribute("Expanded", false);
            }
        }


        // Note: this method should be overridden by the derived class, making sure to call the base's WriteElement().
        public virtual void WriteElement(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xstream = (IStorageXmlWriteStream)astream;

            // Visible, Active and Expanded are not written here, because they belong to the
            // symbology definitions.
            astream.WriteAttribute("Label", this.Label);
            astream.WriteAttribute("ElementTypeID", this.ElementTypeID);
            astream.WriteAttribute("Notes", this.Notes);
        }

        #endregion

        #region Public Properties
        public bool Visible
        {
            get { return GetCurrentSymbologyDefinitionData().Visible; }
            set { GetCurrentSymbologyDefinitionData().Visible = value; }
        }

        public virtual bool Active
        {
            get { return GetCurrentSymbologyDefinitionData().Active; }
            set { GetCurrentSymbologyDefinitionData().Active = value; }
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
            set { m_elementTypeID = value; }
        }

        public bool Expanded
        {
            get {return GetCurrentSymbologyDefinitionData().Expanded;}
            set{GetCurrentSymbologyDefinitionData().Expanded=value;}
        }


        public string Notes
        {
            get { return m_notes; }
            set { m_notes = value; }
        }

        
        #endregion

        #region Protected Properties


        protected SymbologyDefinitionsManager SymbologyDefinitionsManager
        {
            get { return m_symbologyDefinitionsManager; }
            set { m_symbologyDefinitionsManager = value; }
        }
        #endregion

        #region Private/Protected Member Variables

        private SymbologyDefinitionsManager m_symbologyDefinitionsManager;

        private string m_label;
        private int m_elementTypeID;

        private string m_notes;

        #endregion

        #region Public Static Members
        /// <summary>
        /// Checks the field's runtime type in order and wraps it in the matching properties class;
        /// the first match wins. A field of any other type yields null.
        /// </summary>
        public static FieldNameProperties GetFieldNamePropertiesSelected(IField aField)
        {
            FieldNameProperties fnp = null;
            if (aField is ModelingElementFieldBase)
            {
                fnp = new ModelingElementFieldNameProperties((ModelingElementFieldBase)aField);
            }
            else if (aField is Syrofen.Domain.ModelingObjects.DomainElementFieldBase)
            {
                fnp = new DomainElementFieldNameProperties((Syrofen.Domain.ModelingObjects.DomainElementFieldBase)aField);

            }
            else if (aField is Syrofen.Domain.ModelingObjects.DomainElementReadOnlyFieldBase)
            {
                fnp = new DomainElementFieldNameProperties((Syrofen.Domain.ModelingObjects.DomainElementReadOnlyFieldBase)aField);
            }
            else if (aField is Syrofen.Domain.IResultField)
            {
                fnp = new ResultFieldNameProperties((Syrofen.Domain.IResultField)aField);
            }

            return fnp;
        }
        #endregion
    }
}
