using System;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// A text map object laid out as individual character drawing objects that are placed, scaled
    /// and rotated together.
    /// </summary>
    public interface ITextDrawingObject : IPointDrawingObject
    {
        /// <summary>
        /// Centers and rotates text on polyline. Sets <see cref="BlockConstructOrientedBox"/>
        /// to false if it was not already set.
        /// </summary>
        void CenterAndRotateOnPolyline(GeometryPoint[] points, double textHeightOffsetMultiplier);

        /// <summary>
        /// Same as the other overload, but places the text at an explicit offset instead of one
        /// derived from text height.
        /// </summary>
        void CenterAndRotateOnPolyline(GeometryPoint[] points, GeometryPoint offset);

        /// <summary>
        /// Used by CAD Editor for repositioning text on polyline.
        /// </summary>
        void UpdateLocationAndOffsetOnPolyline(GeometryPoint[] points, GeometryPoint offset);

        /// <summary>
        /// Centers text on given GeometryPoint. The GeometryPoint should be defined in
        /// CAD coordinate system.
        /// </summary>
        void CenterOnPoint(GeometryPoint point);

        /// <summary>
        /// Returns the Offset of the anotation as <see cref="GeometryPoint"/> in
        /// CAD units.
        /// </summary>
        GeometryPoint GetCurrentDrawingOffset();

        /// <summary>
        /// Takes distance in GIS units (feet) and converts to distance in CAD units
        /// accounting for annotation scale.
        /// </summary>
        GeometryPoint CalculateCADDistanceFromGISDistance(GeometryPoint distance);

        /// <summary>
        /// Calculates the total height and width of the the <see cref="ITextDrawingObject"/>
        /// in CAD units accounting for <c>DrawingOptions.normalizedTextScaleFactor</c>
        /// and <c>Scale.Y</c>.
        /// </summary>
        void CalculateWidthAndHeight(out double width, out double height);

        /// <summary>
        /// Scales the text drawing object character by character according to the <c>Scale</c>
        /// property. Implementation directly modifies character object drawing points.
        /// </summary>
        void ScaleObjectTo(GeometryPoint newScale);

        /// <summary>
        /// Rotates the text drawing object character by character according to the <c>Angle</c>
        /// propery. Implementation directly modifies character object drawing points.
        /// </summary>
        void RotateObjectTo(double newAngle);

        /// <summary>
        /// Changes the <c>Offset</c> and replaces old offset point with new one.
        /// </summary>
        void ChangeOffsetBy(GeometryPoint offsetDelta);

        #region Properties

        /// <summary>
        /// The oriented-box centring sets this to false if it is not already false.
        /// </summary>
        bool BlockConstructOrientedBox { get; set; }

        /// <summary>
        /// Returns false if any one of the text character drawing object is not visible.
        /// Otherwise returns true. A text object is always either completely visible or
        /// completely hidden.
        /// </summary>
        bool IsAnnotationGroupVisible { get; }

        /// <summary>
        /// Changing the text changes the character count, so width, height and the oriented box
        /// must be recalculated.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Setting this changes the stored angle only. RotateObjectTo is the method that rewrites
        /// the character points.
        /// </summary>
        double Angle { get; set; }

        GeometryPoint Translation { get; }

        IFontInfo FontInfo { get; set; }

        int AnnotationID { get; }

        /// <summary>
        /// Flags enum defined in Syrofen.Drawing.TextJustification.
        /// </summary>
        TextJustification Justification { get; set; }

        GeometryPoint CenterPoint { get; }

        GeometryPoint[] OrientedBoxPoints { get; set; }

        /// <summary>
        /// Offset is in CAD units. Use ChangeOffsetBy to move it by a delta.
        /// </summary>
        GeometryPoint Offset { get; set; }

        GeometryPoint SelectionOffset { get; set; }

        bool IsGISStyle { get; }

        /// <summary>
        /// One table-module id per character drawing object of this text.
        /// </summary>
        int[] TableModuleIDs { get; }

        /// <summary>
        /// Number of stored strings, which is separate from the number of table-module ids.
        /// </summary>
        int StringCount { get; }

        #endregion

        /// <summary>
        /// Hides the base interface's method of the same signature, so the result depends on the
        /// declared type of the reference.
        /// </summary>
        new double GetTotalNormalizedScaleFactor();
    }

    /// <summary>
    /// Per-id storage for text characters. Every Set method has single-id, array and set-all forms.
    /// </summary>
    internal interface ITextDrawingObjectTableModule : IDrawingObjectTableModule
    {
        #region Properties

        IFontInfo FontInfo { get; set; }

        /// <summary>
        /// Native device context handle used for text; the interface does not close or release it.
        /// </summary>
        IntPtr Hdc { get; set; }

        ITextOptionsQuery TextOptionsQuery { get; set; }

        #endregion

        GeometryPoint GetCoordinateAt(int id);

        DrawingColor GetColorAt(int id);

        char[] GetCharactersAt(int id);

        double GetRotationAt(int id);

        GeometryPoint GetTranslationAt(int id);

        GeometryPoint GetOffsetAt(int id);

        GeometryPoint GetSelectionOffsetAt(int id);

        void SetCoordinateAt(int id, GeometryPoint newVal);

        /// <summary>
        /// ids and newVals are parallel arrays; entry i of newVals belongs to ids[i].
        /// </summary>
        void SetCoordinatesAt(int[] ids, GeometryPoint[] newVals);

        void SetAllCoordinatesTo(GeometryPoint newVal);

        void SetColorAt(int id, DrawingColor newVal);

        void SetColorsAt(int[] ids, DrawingColor[] newVals);

        void SetAllColorsTo(DrawingColor newVal);

        void SetCharactersAt(int id, char[] newVal);

        /// <summary>
        /// The characters of all ids are packed into one array, and lengths[i] chars are taken in
        /// turn for ids[i]. Example: ids {3,7}, lengths {2,3}, "abxyz" gives 3 "ab" and 7 "xyz".
        /// </summary>
        void SetCharactersAt(int[] ids, int[] lengths, char[] characters);

        void SetAllCharactersTo(char newVal);

        void SetRotationAt(int id, double newVal);

        void SetRotationsAt(int[] ids, double[] newVals);

        void SetAllRotationsTo(double newVal);

        void SetTranslationAt(int id, GeometryPoint newVal);

        void SetTranslationsAt(int[] ids, GeometryPoint[] newVals);

        void SetAllTranslationsTo(GeometryPoint newVal);

        void SetOffsetAt(int id, GeometryPoint newVal);

        void SetOffsetsAt(int[] ids, GeometryPoint[] newVals);

        void SetAllOffsetsTo(GeometryPoint newVal);

        void SetSelectionOffsetAt(int id, GeometryPoint newVal);

        void SetSelectionOffsetsAt(int[] ids, GeometryPoint[] newVals);

        void SetAllSelectionOffsetsTo(GeometryPoint newVal);

        /// <summary>
        /// Returns a count and raw pointers into the stored arrays. Native code reading them must
        /// use the returned count.
        /// </summary>
        int GetCharacterDrawingPointers(out IntPtr characters, out IntPtr rotations, out IntPtr translations, out IntPtr selectionOffsets);

        int GetOffsetDrawingArray(out GeometryPoint[] offsets);

        /// <summary>
        /// Returns a count and a pointer to the characters in a reordered sequence.
        /// </summary>
        int GetReorderedCharacterDrawingPointers(out IntPtr reorderedCharacters);
    }

    /// <summary>
    /// Lets text code respond when international text support is switched on or off.
    /// </summary>
    public interface ITextOptionsQuery
    {
        /// <summary>
        /// Raised with the new value of InternationalTextSupportEnabled.
        /// </summary>
        event Action<bool> InternationalTextSupportEnabledChanged;

        bool InternationalTextSupportEnabled { get; }
    }

    /// <summary>
    /// Flags enum for text justification.
    /// </summary>
    [Flags]
    public enum TextJustification
    {
        /// <summary>
        /// Horizontal bits are 1, 2 and 4; vertical bits are 8, 16 and 32. Combine one of each, for
        /// example Left | Top = 33. None means no alignment bits are set.
        /// </summary>
        None = 0,

        Left = 1,
        Center = 2,
        Right = 4,

        Bottom = 8,
        VerticalCenter = 16,
        Top = 32
    }
}
