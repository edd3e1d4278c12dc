/*
 * Holds one batch of annotation input for an element type: definition ID, item count, per-item IDs
 * and lengths, a raw byte buffer, an initial offset and a scale factor. All of these are stored
 * exactly as passed, and the arrays are kept by reference.
 */
using Syrofen.Support.Support;

public class AnnotationData
{
    public int m_annotationDefinitionID;
    public int m_count;
    public int[] m_ids;
    public int[] m_lengths;
    public byte[] m_strbuffer;
    public GeometryPoint m_initialOffset;
    public double m_scaleFactor;

    public AnnotationData(int annotationDefinitionID, int count, int[] ids, int[] lengths, byte[] strbuffer, GeometryPoint initialOffset, double scaleFactor)
    {
        m_annotationDefinitionID = annotationDefinitionID;
        m_count = count;
        m_ids = ids;
        m_lengths = lengths;
        m_strbuffer = strbuffer;
        m_initialOffset = initialOffset;
        m_scaleFactor = scaleFactor;
    }
}
