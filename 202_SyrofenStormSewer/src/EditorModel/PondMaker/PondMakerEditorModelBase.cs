/*
 * Holds the common setup for the pond maker editor models. It stores the pond maker factory and
 * builds the field definitions. It also looks up the pond linked to the current element through
 * the support element manager. GetPondId never returns a pond id that the project's DomainDataSet
 * does not hold.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public class PondMakerEditorModelBase : GraphicalSupportElementEditorModelBase
    {
        #region member variables
        /// <summary>
        /// Set once in the constructor and read by subclasses through PondMakerFactory, for example
        /// to create graph models.
        /// </summary>
        IPondMakerFactory m_PondMakerFactory = null;
        #endregion

        #region constructor
        public PondMakerEditorModelBase(string name, IPondMakerFactory pondMakerFactory, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base(name, (int)SupportElementType.PondMaker, amanager, anpm, achannel, aundomanager, aapplicationModel)
        {
            m_PondMakerFactory = pondMakerFactory;

            // Runs after the factory is stored, so an override called from here can already use
            // PondMakerFactory.
            InitializeFieldDefinitions();
        }
        #endregion

        /// <summary>
        /// Returns 0 whenever there is no usable pond: no element is selected, the field is empty,
        /// or the id is not in the domain data set.
        /// </summary>
        public int GetPondId()
        {
            IField pondIdField = this.PondMakerManager.SupportElementField("PondMaker_PondID");

            object pondIdObject = null;
            // An ElementId of 0 or below means no element is selected, so the field is not read
            // and the id stays null.
            if (this.ElementId > 0)
            {
                pondIdObject = pondIdField.GetValue(this.ElementId);
            }

            // Treats an empty field as 0, the same value used for "no pond". For example, element
            // 12 with an empty PondID field gives 0.
            int pondId = (pondIdObject == null) ? 0 : (int)pondIdObject;

            // this can happen if the node is selected but not on the drawing
            //  yet as the layer has not been commited to the DomainDataSet
            if (!Project.DomainDataSet.Exists(pondId))
            {
                pondId = 0;
            }

            return pondId;
        }

        #region protected members
        /// <summary>
        /// Casts the generic Manager to the support element manager so pond maker fields can be
        /// looked up by name. This needs Manager to be an ISupportElementManager.
        /// </summary>
        public ISupportElementManager PondMakerManager
        {
            get
            {
                return (ISupportElementManager)Manager;
            }
        }

        protected IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_PondMakerFactory;
            }
        }
        #endregion

    }
}
