/*
 * Backs the mesh generation options form: it holds the options object, lazily builds its editor
 * model, and loads polygon geometry from shapefiles into the options. ReadShpGeometry always reads
 * the mesh bounds file. It reads the inactive-area file only when that path is set. It then passes
 * both results to UpdateGeometry and reports success based on whether an error message was set.
 * Lock and Unlock disable and re-enable the application around an apply.
 */
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer;

using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.EditorModel.Components;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.Application.Components.Mesh
{
    public class MeshGenerationOptionsFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Creates a form model.
        /// </summary>
        /// <param name="applicationmodel">The application model.</param> 
        public MeshGenerationOptionsFormModel(IApplicationModel applicationmodel, MeshGenerationOptions meshGenerationOptions)
            : base("MeshGenerationOptionsFormModel", applicationmodel)
        {
            m_currentElement = meshGenerationOptions;
        }

        #region Public methods

        /// <summary>
        /// Pass errorMessage as null or empty, because the result is true only when neither reader
        /// has set it. UpdateGeometry is called even after an error, possibly with null bounds or a
        /// partial inactive-area list.
        /// </summary>
        public bool ReadShpGeometry(ref string errorMessage)
        {
            GeometryPoint[] boundsPts = ReadBoundsShpGeometryImpl(ref errorMessage);
            IList<GeometryPoint[]> inactiveAreasPts = null;
            // An empty path leaves inactiveAreasPts null, and that null is what UpdateGeometry
            // receives when there are no inactive areas.
            if (CurrentElement.InactiveArea_PolygonShpFile.Length > 0)
                inactiveAreasPts = ReadInactiveAreasShpGeometryImpl(ref errorMessage);

            CurrentElement.UpdateGeometry(boundsPts, inactiveAreasPts);
            return string.IsNullOrEmpty(errorMessage) == true;
        }

        #endregion

        #region Dispose method

        /// <summary>
        /// Disposes the base, then the editor model if one was built, and clears the field so a
        /// later read creates a fresh one.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (m_meshGenerationOptionsEditorModel != null)
            {
                m_meshGenerationOptionsEditorModel.Dispose();
                m_meshGenerationOptionsEditorModel = null;
            }
        }

        #endregion
        /// <summary>
        /// Use this method to delay UI change while the apply method is being performed.
        /// </summary>
        public void Lock()
        {
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Disable);
        }

        /// <summary>
        /// Use this method to commit the changes.
        /// </summary>
        public void Unlock()
        {
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Enable);
        }


        public MeshGenerationOptions CurrentElement
        {
            get
            {
                return this.m_currentElement;
            }
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public MeshGenerationOptionsEditorModel MeshGenerationEditorModel
        {
            get
            {
                if (m_meshGenerationOptionsEditorModel == null)
                {
                    // Created on first access from the current project's numeric presentation
                    // manager and the options object.
                    m_meshGenerationOptionsEditorModel = new MeshGenerationOptionsEditorModel(DomainApplicationModel, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement);
                }
                return m_meshGenerationOptionsEditorModel;
            }
        }

        #region Private Fields

        private MeshGenerationOptionsEditorModel m_meshGenerationOptionsEditorModel;
        private MeshGenerationOptions m_currentElement;
        #endregion

        #region Read ShpGeometry Methods
        /// <summary>
        /// Only the first polygon returned for the reader's current record is used as the bounds.
        /// </summary>
        private GeometryPoint[] ReadBoundsShpGeometryImpl(ref string errorMessage)
        {
            ShapefileDataSourceReader shpReader = new ShapefileDataSourceReader();
            shpReader.OpenDataFile(CurrentElement.MeshBoundsArea_PolygonShpFile);
            // A file that is not a polygon file sets an error message, but reading continues; a
            // later geometry read failure overwrites that message.
            if (shpReader.ShapeTypeBasic != ShapeTypeBasic.Polygon)
                errorMessage = TextManager.Current["MeshBoundsArea_IsNotPolygonSHP"];

                GeometryPoint[][] polyGeometry = shpReader.GetPolygonGeometry();
            // The reader is closed before the result is checked, so it is left closed on both the
            // error path and the success path.
            shpReader.Close();
            if (polyGeometry == null || polyGeometry.Length == 0)
            {
                errorMessage = TextManager.Current["MeshBoundsArea_GeometryReadError"];
                return null;
            }
            return polyGeometry[0];
        }

        /// <summary>
        /// Each record contributes only its first polygon, so a file with N records yields at most
        /// N inactive areas.
        /// </summary>
        private IList<GeometryPoint[]> ReadInactiveAreasShpGeometryImpl(ref string errorMessage)
        {
            ShapefileDataSourceReader shpReader = new ShapefileDataSourceReader();
            shpReader.OpenDataFile(CurrentElement.InactiveArea_PolygonShpFile);
            if (shpReader.ShapeTypeBasic != ShapeTypeBasic.Polygon)
            {
                errorMessage = TextManager.Current["MeshBoundsArea_IsNotPolygonSHP"];
            }
            int recordCount = shpReader.RecordCount;
            IList<GeometryPoint[]> inactiveAreas = new List<GeometryPoint[]>(recordCount);

            for (int i = 0; i < recordCount; i++)
            {
                shpReader.MoveTo(i);
                GeometryPoint[][] polyGeometry = shpReader.GetPolygonGeometry();
                // A record with no geometry stops the loop and keeps what was read before it. For
                // example, with three records and the second one empty, the list holds only the
                // first record's polygon and the error message is set.
                if (polyGeometry == null || polyGeometry.Length == 0)
                {
                    errorMessage = TextManager.Current["MeshBoundsArea_GeometryReadError"];
                    break;
                }
                inactiveAreas.Add(polyGeometry[0]);
            }
            // Close still runs after a break, because leaving the loop falls through to this line.
            shpReader.Close();
            return inactiveAreas;
        }
        #endregion

    }
}
