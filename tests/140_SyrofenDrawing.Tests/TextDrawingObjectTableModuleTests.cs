/*
 * Checks that removing text labels by ID, with the same ID listed twice, leaves the text and
 * offset of the remaining labels with their own IDs.
 */
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Tests
{
    public class TextDrawingObjectTableModuleTests
    {
        [Fact]
        public void RemovingLabelsWithARepeatedIdKeepsTheOtherLabelsTextAndOffset()
        {
            Drawing drawing = new Drawing();
            LayerDefinition labels = new LayerDefinition(drawing, ShapeType.Text, 1, DrawingSymbol.Text);
            drawing.AddLayerDefinition(labels);
            string[] texts = { "ab", "cde", "f" };
            for (int id = 1; id <= 3; id++)
            {
                // The layer creates each label for its ID; the cast relies on a text layer handing
                // out TextPrimitiveDrawingObject.
                TextPrimitiveDrawingObject label = (TextPrimitiveDrawingObject)labels.AddDrawingObject(id);
                label.Text = texts[id - 1];
                // Offset (id, id) lets each label's offset identify it; label 2 gets (2, 2).
                label.Offset = new GeometryPoint(id, id);
            }

            // ID 1 appears twice, so removal has to cope with a duplicate without moving the text
            // or offset of labels 2 and 3 onto the wrong IDs.
            labels.RemoveDrawingObjects(new[] { 1, 1 });

            TextPrimitiveDrawingObject second = (TextPrimitiveDrawingObject)labels.GetDrawingObject(2);
            TextPrimitiveDrawingObject third = (TextPrimitiveDrawingObject)labels.GetDrawingObject(3);
            Assert.Equal("cde", second.Text);
            Assert.Equal(new GeometryPoint(2, 2), second.Offset);
            Assert.Equal("f", third.Text);
            Assert.Equal(new GeometryPoint(3, 3), third.Offset);
        }
    }
}
