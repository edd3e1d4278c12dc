/*
 * Holds the state of a background layer input control: the name, layer type, definition editor
 * model and tree control model are given to the constructor and read back through properties. The
 * editor model, layer type and name can be replaced later, while the tree control model can only
 * be set by the constructor. GetExtents computes the bounding rectangle of vector data sets and,
 * when the current project has a drawing, moves that rectangle's corner into world coordinates.
 */
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Cad;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Application
{
    public class BackgroundLayerInputControlModel : SyrofenUserControlModel
    {

        #region Member Variables

        BackgroundLayerType m_backgroundLayerType;
        BackgroundLayerDefinitionEditorModelBase m_backgroundLayerEditorModel;
        BackgroundLayerTreeUserControlModel m_backgroundLayerTreeUserControlModel;

        // Base Member for Name

        string m_stringName;
        

        #endregion

        #region Constructors

        public BackgroundLayerInputControlModel( string astringName, IApplicationModel amodel, BackgroundLayerType abackgroundLayerType, BackgroundLayerDefinitionEditorModelBase aEditorModel, BackgroundLayerTreeUserControlModel aTreeUserControlModel) :
            base(astringName,amodel)
        {
            m_backgroundLayerType = abackgroundLayerType;
            m_stringName = astringName;
            m_backgroundLayerEditorModel = aEditorModel;
            m_backgroundLayerTreeUserControlModel = aTreeUserControlModel;
        }

        #endregion

        #region Properties

        public BackgroundLayerDefinitionEditorModelBase BackgroundLayerEditorModel
        {
            get { return m_backgroundLayerEditorModel; }
            set { m_backgroundLayerEditorModel = value; }
        }

        public BackgroundLayerTreeUserControlModel BackgroundLayerTreeUserControlModel
        {
            get { return m_backgroundLayerTreeUserControlModel; }
        }

        public BackgroundLayerType BackgroundLayerType
        {
            get { return m_backgroundLayerType; }
            set { m_backgroundLayerType = value; }
        }

        // Base Region for Name

        public string StringName
        {
            get { return m_stringName; }
            set { m_stringName = value; }
        }

        /// <summary>
        /// Read through to the application model on each access, so it reflects that model's
        /// current description.
        /// </summary>
        public IApplicationDescription Description { get { return this.ApplicationModel.Description; } }

        #endregion

        #region DataBinding Methods
        /// <summary>
        /// Returns the combined extents that DrawingLibrary computes for the given data sets,
        /// adjusted to the current drawing where there is one.
        /// </summary>
        public GeometryRectangle GetExtents(IVectorFileDataSet[] dataSets)
        {
            GeometryRectangle extents = DrawingLibrary.GetExtents(dataSets);
            IGraphicalProject gp = ProjectApplicationModel.ProjectManager.CurrentProject as IGraphicalProject;
            // Without a graphical current project, or without a drawing in it, the extents are
            // returned unconverted, in physical coordinates.
            if (gp != null && gp.Drawing!=null)
            {
                IDrawing drawing = gp.Drawing;
                // Only the X and Y corner goes through the conversion; any other rectangle values
                // keep what DrawingLibrary returned.
                GeometryPoint pt = new GeometryPoint(extents.X, extents.Y);
                pt = drawing.ConvertPhysicalToWorldCoordinate(pt);

                extents.X = pt.X;
                extents.Y = pt.Y;
            }
            return extents;
        }

        #endregion
    }
}
