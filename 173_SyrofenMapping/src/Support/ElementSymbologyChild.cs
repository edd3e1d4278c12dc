/*
 * An abstract symbology element that belongs to a parent element, identified by a parent element
 * type, a parent element ID and an index. It persists these three values as XML attributes after
 * the base class's own data. ReadElement and WriteElement cast the stream to its XML form, so they
 * work only with XML storage. Two children collide when their labels match. When symbology
 * definition data is added to every existing definition, the data of the current definition is
 * also made active and visible.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public abstract class ElementSymbologyChild : ElementSymbology
    {
        #region Private members
        int m_parentElementType;
        int m_parentElementID;
        int m_index;
        #endregion Private members

        //******************************************************************
        #region Public methods

        public ElementSymbologyChild(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(id, manager, defaultLabel, symbologyDefinitionsManager)
        { }


        public void SetNewChildManager(ElementSymbologyChildManager newManager)
        {
            // Replaces the manager field inherited from the base class with the given child
            // manager. No other state on this element changes.
            m_manager = newManager;
        }

        public void SetNewDefinitionsManager(SymbologyDefinitionsManager newManager)
        {
            // Swaps the definitions manager that later calls, such as
            // AddSymbologyDefinitionDataToAllExistingSymbologyDefinitions, iterate over.
            SymbologyDefinitionsManager = newManager;
        }

        /// <summary>
        /// Two children collide when their labels are equal, so two children with different
        /// settings but the same label still collide. A null child throws NullReferenceException
        /// when its Label is read.
        /// </summary>
        public virtual bool  CollidesWith(ElementSymbologyChild child)
        {
            return Label == child.Label;
        }

        /// <summary>
        /// This is an empty hook in this class, and subclasses override it to take state from
        /// another child.
        /// </summary>
        public virtual void InitializeFrom(ElementSymbologyChild child)
        { }

        public override void ReadElement(Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion)
        {
            // The base data is read before the three parent attributes, in the same order that
            // WriteElement uses.
            base.ReadElement(astream, aiVersion);

            // The cast throws InvalidCastException for any stream that is not an XML read stream.
            // The aiVersion argument is not used for these attributes, and each one is read every
            // time.
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
            ParentElementType = xmlStream.ReadIntAttribute("ParentElementType");
            ParentElementID = xmlStream.ReadIntAttribute("ParentElementID");
            Index = xmlStream.ReadIntAttribute("Index");
        }

        public override void WriteElement(Syrofen.Support.Storage.IStorageWriteStream astream)
        {
            base.WriteElement(astream);

            // As in ReadElement, this cast requires an XML write stream. Otherwise it throws
            // before any of the three attributes is written.
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            xmlStream.WriteAttribute("ParentElementType", ParentElementType);
            xmlStream.WriteAttribute("ParentElementID", ParentElementID);
            xmlStream.WriteAttribute("Index", Index);
        }


        /// <summary>
        /// The base implementation returns an empty string for any project, including null.
        /// Subclasses supply the real display text.
        /// </summary>
        public virtual string ToString(IDomainProject project)
        {
            return string.Empty;
        }
        #endregion Public methods

        //******************************************************************
        #region Public properties

        public int ParentElementType
        {
            get { return m_parentElementType; }
            set { m_parentElementType = value; }
        }

        public int ParentElementID
        {
            get { return m_parentElementID; }

            set { m_parentElementID = value; }
        }

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
        #endregion

        //******************************************************************


        protected override void AddSymbologyDefinitionDataToAllExistingSymbologyDefinitions()
        {
            // This runs over every definition held by the current SymbologyDefinitionsManager, so
            // it follows any manager set through SetNewDefinitionsManager.
            SymbologyDefinitionsManager.ForEachSymbologyDefinition(symbologyDefinition => AddSymbologyDefinitionDataToSymbologyDefinition(symbologyDefinition));

            // Make sure the default Symbology Definition Data for this class is Visible and Active
            SymbologyDefinitionDataBase symbologyDefinitionData = GetCurrentSymbologyDefinitionData();
            // Only the data of the current definition is forced on. Data added to the other
            // definitions keeps whatever state AddSymbologyDefinitionDataToSymbologyDefinition
            // gave it.
            symbologyDefinitionData.Active = true;
            symbologyDefinitionData.Visible = true;
        }
    }
}
