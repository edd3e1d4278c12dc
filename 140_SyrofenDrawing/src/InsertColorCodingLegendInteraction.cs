/*
 * Starts a location pick whose result places or updates a colour-coding legend on a layer. The
 * constructor stores every legend setting, replaces the base's null callback with
 * HandleGetWorldLocation, hides the close button that the base had shown on the assistance form,
 * and announces StartDrawingSelection. When the base turns a click into a world point, it calls
 * that callback, which passes the point and the stored settings to the layer definition. Both
 * cancel and completion let the base finish first and then announce EndDrawingSelection.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing
{
    public class InsertColorCodingLegendInteraction : SelectLocationFromDrawingInteraction
    {
        private ILayerDefinition m_layerDefinition;
        /// <summary>
        /// Kept as object, but a non-null value is cast to DrawingSymbol in HandleGetWorldLocation,
        /// so it must be of that type or the cast throws InvalidCastException.
        /// </summary>
        private object m_drawingSymbol;
        private int m_colorCodingDefinitionId;
        private string m_title;
        private string m_description;
        private DrawingColor[] m_colors;
        private double[] m_multipliers;
        private string[] m_values;
        private string m_inrangeOperator;
        private string m_aboverangeOperator;
        private bool m_includeAboveRangeValue;

        public InsertColorCodingLegendInteraction(IDrawingControl drawingControl, System.Drawing.Point startPoint,
            IApplicationModel applicationModel, ILayerDefinition layerDefinition, 
            int colorCodingDefinitionId, object drawingSymbol, string title, 
            string description, DrawingColor[] colors, double[] multipliers, string[] values,
            string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue,
            bool shouldUnlockAppWhenDone) :
            base (drawingControl, startPoint, applicationModel, null, shouldUnlockAppWhenDone)
        {
            m_layerDefinition = layerDefinition;
            m_drawingSymbol = drawingSymbol;
            m_colorCodingDefinitionId = colorCodingDefinitionId;
            m_title = title;
            m_description = description;
            m_colors = colors;
            m_multipliers = multipliers;
            m_values = values;
            m_inrangeOperator = inrangeOperator;
            m_aboverangeOperator = aboverangeOperator;
            m_includeAboveRangeValue = includeAboveRangeValue;

            // The base was constructed with a null callback, so without this line a completed pick
            // would convert the click and then call nothing.
            SetResultCallback(new GetWorldLocationDelegate(HandleGetWorldLocation));
            // Turns off the close button that the base constructor enabled on the assistance form
            // just before showing it.
            AssistanceForm.ShowCloseButton(false);
            // Paired with the EndDrawingSelection sent from both overrides below, so the lock is
            // released whether the pick completes or is cancelled.
            applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
        }

        protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
        {
            // The base skips its own work if the pick has already completed, but the notification
            // after it is sent on every call. The base also sends EndDrawingSelection itself when
            // shouldUnlockAppWhenDone was true.
            base.HandleInteractionCancelledCore(drawingControl);

            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
        }

        protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e)
        {
            // When drawingControl is non-null, the base closes the form, converts the click to a
            // world point and invokes HandleGetWorldLocation before returning. The legend is
            // therefore updated before EndDrawingSelection goes out.
            base.HandleInteractionCompletedCore(drawingControl, e);

            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
        }

        protected ILayerDefinition LayerDefinition
        {
            get
            {
                return m_layerDefinition;
            }
        }

        protected object DrawingSymbol
        {
            get
            {
                return m_drawingSymbol;
            }
        }

        protected int ColorCodingDefinitionID
        {
            get
            {
                return m_colorCodingDefinitionId;
            }
        }

        protected string Title
        {
            get
            {
                return m_title;
            }
        }

        protected string Description
        {
            get
            {
                return m_description;
            }
        }

        protected DrawingColor[] Colors
        {
            get
            {
                return m_colors;
            }
        }

        protected double[] Multipliers
        {
            get
            {
                return m_multipliers;
            }
        }

        protected string[] Values
        {
            get
            {
                return m_values;
            }
        }

        protected string InrangeOperator
        {
            get
            {
                return m_inrangeOperator;
            }
        }

        protected string AboverangeOperator
        {
            get
            {
                return m_aboverangeOperator;
            }
        }

        protected bool IncludeAboveRangeValue
        {
            get
            {
                return m_includeAboveRangeValue;
            }
        }

        /// <summary>
        /// Chooses which UpdateColorCodingLegend overload HandleGetWorldLocation uses.
        /// </summary>
        protected bool HasDrawingSymbol
        {
            get
            {
                return DrawingSymbol != null;
            }
        }

        /// <summary>
        /// Receives the world point of the click from the base. Does nothing when no layer
        /// definition was given. Otherwise it uses the symbol overload only when a drawing symbol
        /// was supplied, and passes every other stored setting unchanged.
        /// </summary>
        protected virtual void HandleGetWorldLocation(GeometryPoint location)
        {
            if (LayerDefinition != null)
            {
                if (HasDrawingSymbol == true)
                {
                    LayerDefinition.UpdateColorCodingLegend(location, (DrawingSymbol)DrawingSymbol, 
                        ColorCodingDefinitionID, Title, Description, Colors, Multipliers, Values,
                        InrangeOperator, AboverangeOperator, IncludeAboveRangeValue);
                }
                else
                {
                    LayerDefinition.UpdateColorCodingLegend(location, 
                        ColorCodingDefinitionID, Title, Description, Colors, Multipliers, Values,
                        InrangeOperator, AboverangeOperator, IncludeAboveRangeValue);
                }
            }
        }
    }
}
