/*
 * Extends the element base with output identity: a UID, a list of section writers that starts
 * empty, and a file section definition. The definition is built from the form type, the section
 * type, the modelling element type, the element type id, the owner id and the id.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public abstract class HHOutputElementBase : HHElementBase, IHHOutputElement
    {
        #region Constructors

        public HHOutputElementBase(DataType fType, object uid, int modelingElementType, int elementTypeId, int id) 
            : this(fType, uid, modelingElementType, elementTypeId, id, id) { }

        public HHOutputElementBase(DataType fType, object uid, int modelingElementType, int elementTypeId, int ownerId, int id)
            : base(fType, ownerId, id)
        {
            UID = uid;
            Sections = new List<IFileSectionWriter>();
            // SectionType is abstract and is read here, inside the base constructor, so a subclass
            // override must not depend on fields that the subclass constructor has not yet set.
            FileSectionDefinition = new FileSectionDefinition(fType, SectionType, modelingElementType, elementTypeId, ownerId, id);
        }

        #endregion

        #region Properties

        public object UID { get; private set; }

        public IList<IFileSectionWriter> Sections { get; private set; }

        /// <summary>
        /// Each access builds a new placeholder with an empty-string UID, zero for every id and
        /// section type None.
        /// </summary>
        public static IHHOutputElement NULLOUTPUT { get { return new NullHHOutputElement(); } }

        public IFileSectionDefinition FileSectionDefinition { get; private set; }

        public abstract OutputSectionType SectionType { get; }

        #endregion

        #region HHOutputElement: NullHHOutputElement Class

        private class NullHHOutputElement : HHOutputElementBase
        {
            public NullHHOutputElement() : base(DataType.FRMNONE, string.Empty, 0, 0, 0) { } //NOREF

            public override OutputSectionType SectionType
            {
                get { return OutputSectionType.None; }
            }
        }

        #endregion
    }
}
