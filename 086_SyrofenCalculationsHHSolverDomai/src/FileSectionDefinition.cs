/*
 * Holds an output section's type, modeling element type and element type ID, along with the form
 * type, owner and ID kept by the base class. Its own three properties are set only through the
 * constructors.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
    [System.Diagnostics.DebuggerDisplay("{SectionType}; {ModelingElementType}; {ElementTypeID}; {OwnerID}; {ID}")]
    public class FileSectionDefinition: HHElementBase, IFileSectionDefinition
    {
        #region CTORS
        /// <summary>
        /// Sections created without a form type get DataType.FRMNONE.
        /// </summary>
        public FileSectionDefinition(OutputSectionType sectionType, int modelingElementType, int elementTypeId, int ownerId, int id)
            : this(DataType.FRMNONE, sectionType, modelingElementType, elementTypeId, ownerId, id)
        {
        }

        public FileSectionDefinition(DataType fType, OutputSectionType sectionType, int modelingElementType, int elementTypeId, int ownerId, int id)
            : base(fType, ownerId, id)
        {
            SectionType = sectionType;
            ModelingElementType = modelingElementType;
            ElementTypeID = elementTypeId;
        }
        #endregion
        #region PROPERTIES
        public OutputSectionType SectionType { get; private set; }
        public int ModelingElementType { get; private set; }
        public int ElementTypeID { get; private set; }
        #endregion
    }
}
