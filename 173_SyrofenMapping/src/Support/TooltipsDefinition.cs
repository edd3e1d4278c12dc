using System;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;


namespace Syrofen.Mapping.Support {

    /// <summary>
    /// Implementation of the IWorkspaceTooltipsDefinition interface found
    /// in the Syrofen.Mapping.Adapting namespace.
    /// </summary>
    public class TooltipsDefinition : IWorkspaceTooltipsDefinition {

        #region fields

        private string m_templateText;
        private int m_elementTypeId;
        private bool m_isActive;
        private IModelingElementManager m_manager;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TooltipsDefinition(int elementTypeId, string templateText, bool isActive, IModelingElementManager amanager) {

            // The public constructor sets all three values through their properties; the internal
            // one leaves them at default values until Read fills them.
            ElementTypeID = elementTypeId;
            TemplateText = templateText;
            IsActive = isActive;
            this.m_manager = amanager;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal TooltipsDefinition(IModelingElementManager manager) {
            m_manager = manager;
        }

        #endregion

        #region INamable Members

        /// <summary>
        /// returns "TooltipDefinition" name for this object
        /// </summary>
        public string Name {
            get {
                return "TooltipDefinition";
            }
        }

        #endregion

        #region ILabeled Members

        /// <summary>
        /// returns the name of the ElementTypes via ElementTypeID ref.
        /// </summary>
        public string Label {
            get {
                // The label comes from the element type, so every definition for the same type has
                // the same label; the setter ignores assigned values.
                return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.ElementTypeID)];
              }
            set {
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// returns / sets the template text
        /// </summary>
        public string TemplateText {
            get {
                return m_templateText;
            }
            set {
                // A changed template does not affect formatters already built, since each
                // formatter copies the text once when it is created.
                m_templateText = value;
            }
        }

        /// <summary>
        /// returns / sets whether the definition is active
        /// </summary>
        public bool IsActive {
            get {
                return m_isActive;
            }
            set {
                m_isActive = value;
            }
        }

        /// <summary>
        /// returns / sets the elementTypeid 
        /// </summary>
        public int ElementTypeID {
            get {
                return m_elementTypeId;
            }
            set {
                m_elementTypeId = value;
            }
        }

        /// <summary>
        /// returns invalid type for workspacetooltips definition
        /// </summary>
        public ModelingElementType ModelingElementType {
            get {
                return ModelingElementType.Unknown;
            }
        }

        /// <summary>
        /// returns the notes for this element
        /// </summary>
        public string Notes {
            get {
                return null;
            }
            set {
            }
        }


        #endregion


        #region IModelingElement Members

        /// <summary>
        /// returns the element type id
        /// </summary>
        public int Id {
            get {
                // The ID is the element type ID, so within one manager only one definition per
                // element type can be told apart by ID.
                return ElementTypeID;
            }
        }
        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// not implemented here
        /// </summary>
        /// <returns></returns>
        public FieldCollection SupportedFields() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// reads the structure from the stream, according to the version number
        /// </summary>
        /// <param name="astream"></param>
        /// <param name="version"></param>
        public void Read(IStorageReadStream astream, int version) {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            // Stored element type IDs are mapped through UpdateElementTypeID on read but written
            // as they are. Missing attributes default to type 0, empty text and active.
            m_elementTypeId = DomainElementTypeLibrary.UpdateElementTypeID(stream.ReadIntAttribute("ElementTypeID", 0));
            m_templateText = stream.ReadStringAttribute("TemplateText", string.Empty);
            m_isActive = stream.ReadBooleanAttribute("IsActive", true);
        }

        /// <summary>
        /// writes the definition as attributes within the stream
        /// </summary>
        /// <param name="astream"></param>
        public void Write(IStorageWriteStream astream) {

            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            stream.WriteAttribute("ElementTypeID", ElementTypeID);
            // The template is written as stored, with its field placeholders; unit labels are only
            // substituted into the formatter's own copy.
            stream.WriteAttribute("TemplateText", TemplateText);
            stream.WriteAttribute("IsActive", IsActive);
        }

        #endregion

        #region IModelingElement Members

        /// <summary>
        /// returns the manager that owns this object
        /// </summary>
        public IModelingElementManager Manager {
            get { return m_manager; }
        }

        #endregion
    }
}
