/*
 * Holds the two objects the rational method IDF curve editor form works on: an element editor
 * model and the collection field definition for the curve. Both are set once in the constructor
 * and returned unchanged by EditorModel and IDFCurve.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall
{
    public class RationalMethodIDFCurveEditorFormModel : PreInitializedSyrofenFormModel
    {
        private CollectionDomainFieldDefinition m_cfd;
        private IElementEditorModel m_editormodel;

        

        public RationalMethodIDFCurveEditorFormModel(IElementEditorModel aeditormodel, CollectionDomainFieldDefinition acfd)
            : base("RationalMethodIDFCurveEditorFormModel")
        {
            m_cfd = acfd;
            m_editormodel = aeditormodel;
        }

        public CollectionDomainFieldDefinition IDFCurve
        {
            get
            {
                return m_cfd;
            }
        }

        public IElementEditorModel EditorModel
        {
            get
            {
                return m_editormodel;
            }
        }
    }
}
