/*
 * A grid canvas object holding axis ranges and increments, axis labeling, text color and
 * visibility, and a numeric formatter and working unit per axis. It also holds drawing flags and
 * an optional fit-to-box rectangle. Every property is read-only, and changes go through Update
 * methods, several of which set a group of values in one call.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IGridCanvasObject
    public interface IGridCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        double HorizontalMinimum { get; }
        double HorizontalMaximum { get; }
        double HorizontalIncrement { get; }
        double VerticalMinimum { get; }
        double VerticalMaximum { get; }
        double VerticalIncrement { get; }
        VerticalAxisLabelingType VerticalAxisLabelingType { get; }
        DrawingColor TextColor { get; }
        bool IsTextVisible { get; }
        NumericFormatter HorizontalAxisNumericFormatter { get; }
        NumericFormatter VerticalAxisNumericFormatter { get; }
        Unit HorizontalAxisWorkingUnit { get; }
        Unit VerticalAxisWorkingUnit { get; }
        bool ShouldPreventOverlappingText { get; }
        bool ShouldDrawRightToLeft { get; }
        bool ShouldFitToBox { get; }
        double FitToBoxLeft { get; }
        double FitToBoxRight { get; }
        double FitToBoxBottom { get; }
        double FitToBoxTop { get; }        
        
        void GetFitToBoxTransformData( out GeometryPoint fitToBoxTranslation, out GeometryPoint fitToBoxScale );
        /// <summary>
        /// Takes the six values in the order IGridAttributes.GetAttributes returns them: horizontal
        /// minimum, maximum and increment, then the same three for the vertical axis.
        /// </summary>
        void UpdateAxisData( double horizontalMinimum, double horizontalMaximum, double horizontalIncrement, double verticalMinimum, double verticalMaximum, double verticalIncrement );
        void UpdateVerticalAxisLabelingType( VerticalAxisLabelingType labelingType );
        /// <summary>
        /// Accepts a nullable color, although TextColor is declared without a question mark.
        /// </summary>
        void UpdateTextColor( DrawingColor? textColor );
        void UpdateTextVisibility( bool isTextVisible );
        void UpdateAxisNumericFormatters( NumericFormatter horizontalAxisNumericFormatter, NumericFormatter verticalAxisNumericFormatter );
        void UpdateAxisWorkingUnits( Unit horizontalAxisWorkingUnit, Unit verticalAxisWorkingUnit );
        void UpdateShouldPreventOverlappingText( bool shouldPreventOverlappingText );
        void UpdateShouldDrawRightToLeft( bool shouldDrawRightToLeft );
        void UpdateShouldFitToBox( bool shouldFitToBox );
        /// <summary>
        /// The order is left, right, bottom, top, matching the FitToBox properties, so bottom and
        /// top are easily swapped by mistake.
        /// </summary>
        void UpdateFitToBox( double fitToBoxLeft, double fitToBoxRight, double fitToBoxBottom, double fitToBoxTop );       
    }
    #endregion
}
