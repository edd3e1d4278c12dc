/*
 * Whiteboard signals: the session handshake (request, accept, decline, no response, busy,
 * terminate), followed by drawing commands for strokes, pen and highlight settings, color, text
 * annotations, fonts and pointer annotations. Each member has an explicit number from 0 to 19 and
 * is tied to the lowercase name in its Name attribute; the aliases below reuse those numbers and
 * carry no Name attribute of their own.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum WhiteboardItemType
    {
        [Matrix.Attributes.Name("initiatorrequest")]
        InitiatorRequest = 0,
        [Matrix.Attributes.Name("responderaccept")]
        ResponderAccept = 1,
        [Matrix.Attributes.Name("responderdecline")]
        ResponderDecline = 2,
        [Matrix.Attributes.Name("respondernoreponse")]
        ResponderNoReponse = 3,
        [Matrix.Attributes.Name("responderbusy")]
        ResponderBusy = 4,
        [Matrix.Attributes.Name("terminate")]
        Terminate = 5,
        /// <summary>
        /// Drawing commands start at 6, right after the handshake signals end with Terminate at 5.
        /// </summary>
        [Matrix.Attributes.Name("createstroke")]
        CreateStroke = 6,
        [Matrix.Attributes.Name("erasestroke")]
        EraseStroke = 7,
        [Matrix.Attributes.Name("setpen")]
        SetPen = 8,
        [Matrix.Attributes.Name("sethighlight")]
        SetHighlight = 9,
        [Matrix.Attributes.Name("setpensize")]
        SetPenSize = 10,
        [Matrix.Attributes.Name("sethighlightsize")]
        SetHighlightSize = 11,
        [Matrix.Attributes.Name("setcolor")]
        SetColor = 12,
        [Matrix.Attributes.Name("drawtextannotation")]
        DrawTextAnnotation = 13,
        [Matrix.Attributes.Name("settextannotation")]
        SetTextAnnotation = 14,
        [Matrix.Attributes.Name("deletetextannotation")]
        DeleteTextAnnotation = 15,
        [Matrix.Attributes.Name("setfont")]
        SetFont = 16,
        [Matrix.Attributes.Name("setfontsize")]
        SetFontSize = 17,
        [Matrix.Attributes.Name("drawpointerannotation")]
        DrawPointerAnnotation = 18,
        [Matrix.Attributes.Name("deletepointerannotation")]
        DeletePointerAnnotation = 19,
        // The panel's names for the same signals (the "2" sizes are the sizes of the later
        // protocol; the first ones are its set-pen and set-highlight signals).
        Request = InitiatorRequest,
        /// <summary>
        /// Answer is ResponderAccept, value 1; no alias exists for decline, no response or busy.
        /// </summary>
        Answer = ResponderAccept,
        CreateStrokeWhiteboardItem = CreateStroke,
        EraseStrokeWhiteboardItem = EraseStroke,
        /// <summary>
        /// The unnumbered size aliases map to SetPen (8) and SetHighlight (9), the numbered ones to
        /// SetPenSize (10) and SetHighlightSize (11); using one in place of the other sends a
        /// different signal.
        /// </summary>
        SetPenSizeWhiteboardItem = SetPen,
        SetHighlightSizeWhiteboardItem = SetHighlight,
        SetPenSizeWhiteboardItem2 = SetPenSize,
        SetHighlightSizeWhiteboardItem2 = SetHighlightSize,
        SetColorWhiteboardItem = SetColor,
        DrawTextAnnotationWhiteboardItem = DrawTextAnnotation,
        SetTextAnnotationWhiteboardItem = SetTextAnnotation,
        DeleteTextAnnotationWhiteboardItem = DeleteTextAnnotation,
        SetFontWhiteboardItem = SetFont,
        SetFontSizeWhiteboardItem = SetFontSize,
        DrawPointerAnnotationWhiteboardItem = DrawPointerAnnotation,
        DeletePointerAnnotationWhiteboardItem = DeletePointerAnnotation
    }
}
