/*
 * Turns annotation callbacks from the feature framework into changes to canvas layers and their
 * text objects, then requests a redraw through a delegate supplied at construction. The annotation
 * manager maps each annotation definition ID to a canvas layer ID and each element ID to a canvas
 * object ID. Add and refresh decode a packed byte buffer the same way, producing one string per
 * element and keeping only elements the manager lists as applicable. Redraws are held back while
 * the base reports a feature update as active, and EndUpdateFeatures issues a single redraw when
 * asked to refresh.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.DrawingStorage;
using Syrofen.Drawing.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.FeatureManager
{
    public class CanvasFeatureManager : FeatureManagerBase
    {
        #region Fields

        /// <summary>
        /// The canvas used for every layer lookup and passed to the redraw handler; UpdateCanvas
        /// replaces it.
        /// </summary>
        private ICanvas m_canvas;
        private ICanvasAnnotationManager m_canvasAnnotationManager;
        /// <summary>
        /// The redraw callback; when it is null, redraw requests do nothing.
        /// </summary>
        private RedrawCanvasEventHandler m_redrawCanvasEventHandler;

        #endregion Fields

        #region Constructors (1) 

        public CanvasFeatureManager( ICanvas canvas, ICanvasAnnotationManager canvasAnnotationManager, RedrawCanvasEventHandler redrawCanvasEventHandler )
        {
            m_canvas = canvas;
            m_canvasAnnotationManager = canvasAnnotationManager;
            m_redrawCanvasEventHandler = redrawCanvasEventHandler;
        }

        #endregion Constructors 

        #region Operations (15) 

        /// <summary>
        /// Reports a fixed platform value regardless of the canvas.
        /// </summary>
        public override PlatformType PlatformType
        {
            get
            {
                return PlatformType.TabletPC;
            }
        }

        /// <summary>
        /// Replaces only the canvas. The annotation manager and redraw handler stay as given to the
        /// constructor, and nothing is copied from the old canvas.
        /// </summary>
        public void UpdateCanvas( ICanvas canvas )
        {
            m_canvas = canvas;
        }

        #endregion Operations 
        #region Annotation Events

        /// <summary>
        /// Calls the base first, then redraws once when refresh is true. This covers the redraws
        /// that RedrawCanvasIfAppropriate skipped while IsUpdateFeaturesActive was true.
        /// </summary>
        public override void EndUpdateFeatures( IDomainProject project, bool refresh )
        {
            base.EndUpdateFeatures( project, refresh );

            if ( refresh )
            {
                OnRedrawCanvas();
            }
        }

        /// <summary>
        /// Ensures the layer exists and decodes one string per applicable element. It then creates
        /// or updates each element's text object with its location, offset, uniform scale and text.
        /// The loop runs over ids.Length, so lengths needs an entry for every id.
        /// </summary>
        public override void AddAnnotation( IDomainProject project, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer, GeometryPoint initialOffset, double scaleFactor, bool isBoxed, bool useMultiLine )
        {
            int canvasLayerID = CanvasAnnotationManager.GetLayerIDForAnnotationID( annotationDefinitionID );

            ICanvasLayer canvasLayer = Canvas.GetLayer( canvasLayerID );
            // A missing layer is created through the annotation manager under the mapped layer ID.
            if ( canvasLayer == null )
            {
                canvasLayer = CanvasAnnotationManager.AddAnnotationLayer( canvasLayerID );
            }

            // Only IDs in this collection receive annotations. Other IDs are skipped, but their
            // text spans are still consumed.
            HmIDCollection elementIDs = CanvasAnnotationManager.GetApplicableElementIDs();

            char[] annotationChars = ArrayConversionLibrary.ToCharArray( strbuffer );
            List<int> annotationIDs = new List<int>();
            List<string> displayStrings = new List<string>();

            // Running offset into annotationChars. Example: ids {5,7,9}, lengths {2,3,1}, with 7
            // not applicable. ID 5 reads chars 0-1, the offset moves to 2 and then to 5 past 7's
            // span, and ID 9 reads char 5.
            int lengthPosition = 0;
            for ( int i = 0; i < ids.Length; i++ )
            {
                if ( elementIDs.Contains( ids[ i ] ) )
                {
                    annotationIDs.Add( ids[ i ] );

                    string s = string.Empty;
                    // With no decoded text, every kept element gets an empty string, so
                    // displayStrings stays index-aligned with annotationIDs.
                    if ( annotationChars != null && annotationChars.Length != 0 )
                    {
                        s = new string( annotationChars, lengthPosition, lengths[ i ] );
                    }
                    displayStrings.Add( s );
                }

                // Advanced for every id, kept or not, so the spans of later ids stay aligned.
                lengthPosition += lengths[ i ];
            }

            for ( int i = 0; i < annotationIDs.Count; i++ )
            {
                int canvasObjectID = CanvasAnnotationManager.GetCanvasObjectIDForElementID( annotationIDs[ i ] );
                // Passing true asks for creation when the layer has no object with this ID.
                ITextCanvasObject textCanvasObject = GetTextCanvasObject( canvasLayer, canvasObjectID, annotationIDs[ i ], true );

                GeometryPoint geometry = CanvasAnnotationManager.GetLocationOfBaseElement( annotationIDs[ i ] );

                textCanvasObject.UpdateGeometry( geometry );
                textCanvasObject.UpdateOffset( initialOffset );
                // The same factor is used on both axes, so the text scales uniformly.
                textCanvasObject.UpdateScale( new GeometryPoint( scaleFactor, scaleFactor ) );
                textCanvasObject.UpdateText( displayStrings[ i ] );
            }

            // Redraws now unless a feature update is active.
            RedrawCanvasIfAppropriate();
        }

        /// <summary>
        /// Forwards to the full overload with isBoxed and useMultiLine both false.
        /// </summary>
        public override void AddAnnotation( IDomainProject project, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer, GeometryPoint initialOffset, double scaleFactor )
        {
            AddAnnotation( project,
                            annotationDefinitionID,
                            elementTypeID,
                            count,
                            ids,
                            lengths,
                            strbuffer,
                            initialOffset,
                            scaleFactor,
                            false,
                            false );
        }

        /// <summary>
        /// Removes the whole layer mapped to the definition rather than individual objects.
        /// </summary>
        public override void RemoveAnnotation( IDomainProject project, int annotationDefinitionID, int elementTypeID )
        {
            int canvasLayerID = CanvasAnnotationManager.GetLayerIDForAnnotationID( annotationDefinitionID );

            Canvas.RemoveLayer( canvasLayerID );

            RedrawCanvasIfAppropriate();
        }

        /// <summary>
        /// Changes only the layer's annotation visibility flag. When the layer is missing, nothing
        /// changes and no redraw occurs.
        /// </summary>
        public override void ShowAnnotation( IDomainProject project, int symbologyDefinitionId, int annotationDefinitionID, int elementTypeID, bool visible )
        {
            int canvasLayerID = CanvasAnnotationManager.GetLayerIDForAnnotationID( annotationDefinitionID );

            ICanvasLayer canvasLayer = Canvas.GetLayer( canvasLayerID );
            if ( canvasLayer != null )
            {
                canvasLayer.IsAnnotationVisible = visible;

                RedrawCanvasIfAppropriate();
            }
        }

        /// <summary>
        /// Decodes the buffer the same way as AddAnnotation but only replaces text on objects that
        /// already exist; geometry, offset and scale are untouched. Without the layer, the call
        /// does nothing.
        /// </summary>
        public override void RefreshAnnotation( IDomainProject project, int scenarioId, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer )
        {
            int canvasLayerID = CanvasAnnotationManager.GetLayerIDForAnnotationID( annotationDefinitionID );

            ICanvasLayer canvasLayer = Canvas.GetLayer( canvasLayerID );
            if ( canvasLayer != null )
            {
                HmIDCollection elementIDs = CanvasAnnotationManager.GetApplicableElementIDs();

                char[] annotationChars = ArrayConversionLibrary.ToCharArray( strbuffer );
                List<int> annotationIDs = new List<int>();
                List<string> displayStrings = new List<string>();

                int lengthPosition = 0;
                for ( int i = 0; i < ids.Length; i++ )
                {
                    if ( elementIDs.Contains( ids[ i ] ) )
                    {
                        annotationIDs.Add( ids[ i ] );

                        string s = string.Empty;
                        if ( annotationChars != null && annotationChars.Length != 0 )
                        {
                            s = new string( annotationChars, lengthPosition, lengths[ i ] );
                        }
                        displayStrings.Add( s );
                    }

                    lengthPosition += lengths[ i ];
                }

                for ( int i = 0; i < annotationIDs.Count; i++ )
                {
                    int canvasObjectID = CanvasAnnotationManager.GetCanvasObjectIDForElementID( annotationIDs[ i ] );
                    // Passing false means no object is created, so a missing one comes back null
                    // and is skipped by the check below.
                    ITextCanvasObject textCanvasObject = GetTextCanvasObject( canvasLayer, canvasObjectID, annotationIDs[ i ], false );

                    if ( textCanvasObject != null )
                    {
                        textCanvasObject.UpdateText( displayStrings[ i ] );
                    }
                }

                RedrawCanvasIfAppropriate();
            }
        }

        /// <summary>
        /// Applies one offset to every text object on the layer, not only to the applicable
        /// elements.
        /// </summary>
        public override void UpdateAnnotation( IDomainProject project, int annotationDefinitionID, int elementTypeID, GeometryPoint initialOffset )
        {
            int canvasLayerID = CanvasAnnotationManager.GetLayerIDForAnnotationID( annotationDefinitionID );

            ICanvasLayer canvasLayer = Canvas.GetLayer( canvasLayerID );
            if ( canvasLayer != null )
            {
                foreach ( ITextCanvasObject textCanvasObject in canvasLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>( CanvasObjectType.TextCanvasObject ) )
                {
                    textCanvasObject.UpdateOffset( initialOffset );
                }

                RedrawCanvasIfAppropriate();
            }
        }

        /// <summary>
        /// Sets the same uniform scale on every text object of the layer.
        /// </summary>
        public override void UpdateAnnotation( IDomainProject project, int annotationDefinitionID, int elementTypeID, double scaleFactor )
        {
            int canvasLayerID = CanvasAnnotationManager.GetLayerIDForAnnotationID( annotationDefinitionID );

            ICanvasLayer canvasLayer = Canvas.GetLayer( canvasLayerID );
            if ( canvasLayer != null )
            {
                foreach ( ITextCanvasObject textCanvasObject in canvasLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>( CanvasObjectType.TextCanvasObject ) )
                {
                    textCanvasObject.UpdateScale( new GeometryPoint( scaleFactor, scaleFactor ) );
                }

                RedrawCanvasIfAppropriate();
            }
        }
        #endregion
        #region Redraw (3) 

        /// <summary>
        /// Hands the current canvas to the handler, so after UpdateCanvas the new canvas is the one
        /// passed.
        /// </summary>
        protected void OnRedrawCanvas()
        {
            if ( RedrawCanvasEventHandler != null )
            {
                RedrawCanvasEventHandler( this.Canvas );
            }
        }

        #endregion Redraw 
        #region Properties (2) 

        protected ICanvasAnnotationManager CanvasAnnotationManager
        {
            get
            {
                return m_canvasAnnotationManager;
            }
        }

        protected ICanvas Canvas
        {
            get
            {
                return m_canvas;
            }
        }

        #endregion Properties 

        #region Members from Redraw (3) 

        ///// <summary>
        ///// Triggers redrawing canvas.
        ///// </summary>
        protected void RedrawCanvasIfAppropriate()
        {
            // The redraw is skipped while the base reports a feature update as active;
            // EndUpdateFeatures with refresh performs it later.
            if( !IsUpdateFeaturesActive() )
            {
                OnRedrawCanvas();
            }
        }

        #endregion Members from Redraw 
        #region Members from Properties (2) 

        private RedrawCanvasEventHandler RedrawCanvasEventHandler
        {
            get
            {
                return m_redrawCanvasEventHandler;
            }
        }

        #endregion Members from Properties 

        #region Annotations (2)

        /// <summary>
        /// Looks the object up by canvas object ID. The manager adds a new object bound to the
        /// element ID only when the lookup finds nothing and creation is requested.
        /// </summary>
        private ITextCanvasObject GetTextCanvasObject( ICanvasLayer canvasLayer, int canvasObjectId, int elementId, bool createNewObjectIfNecessary )
        {
            ITextCanvasObject canvasObject = canvasLayer.GetCanvasObjectAs<ITextCanvasObject>( canvasObjectId );
            if ( canvasObject == null && createNewObjectIfNecessary )
            {
                canvasObject = CanvasAnnotationManager.AddAnnotationObject( canvasLayer, elementId, canvasObjectId );
            }

            return canvasObject;
        }

        #endregion Annotations 
    }
}
