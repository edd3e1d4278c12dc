using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;

namespace Syrofen.StormSewer.Application.PondMaker
{
    /// <summary>
    /// Base class for pond-maker user control models. It exposes the pond-maker id and the shared
    /// undo container.
    /// </summary>
    public abstract class PondMakerUserControlModelBase : SyrofenUserControlModel, IPondMakerUserControlModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PondMakerUserControlModelBase"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="applicationModel">The application model.</param>
        public PondMakerUserControlModelBase(string name, int pondMakerId, PondMakerUndoContainer undoContainer, IApplicationModel applicationModel)
            : base(name, applicationModel)
        {
            m_PondMakerId = pondMakerId;
            m_PondMakerUndoContainer = undoContainer;
        }

        /// <summary>
        /// Used by an BindToModel UI Configuration to populate the UI Controls.
        /// Note: this method should be overidden by derived classes.
        /// </summary>
        public abstract void Commit();

        /// <summary>
        /// Each pond has its own domain undo manager, looked up by pond id in the shared container.
        /// </summary>
        public UndoManager GetDomainUndoManagerForPond(int pondId)
        {
            return m_PondMakerUndoContainer.GetDomainUndoManagerForPond(pondId);
        }

        public IDomainProject DomainProject
        {

            get
            {
                // Throws InvalidCastException if the associated project is not an IDomainProject.
                return (IDomainProject)AssociatedProject;
            }
        }

        public int PondMakerId
        {
            get
            {
                return m_PondMakerId;
            }
        }
        public UndoManager PondMakerUndoManager
        {
            // Read through the container on every access, so callers see whatever manager the
            // container currently holds.
            get { return m_PondMakerUndoContainer.PondMakerUndoManager; }
        }
        

        private PondMakerUndoContainer m_PondMakerUndoContainer;
        private int m_PondMakerId;

    }
}
