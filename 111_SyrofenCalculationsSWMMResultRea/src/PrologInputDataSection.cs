namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// The input properties of one kind of object: fixed-size records of 4-byte values, one record
    /// per object, read when asked for.
    /// </summary>
    public abstract class PrologInputDataSection : ResultReaderBase
    {
        protected PrologInputDataSection(int numberOfElements, int numberOfAttributes, int byteBeginOffset)
            : base(byteBeginOffset)
        {
            m_NumberOfElements = numberOfElements;
            m_NumberOfAttributes = numberOfAttributes;
        }

        /// <summary>
        /// The properties of the object at the given index, as the section's own data type.
        /// </summary>
        public object PrologInputDataAt(int index)
        {
            Seek(m_ByteBeginOffset + 4L * m_NumberOfAttributes * index);
            return ReadPrologInputData();
        }

        protected abstract object ReadPrologInputData();

        public override long ByteSize
        {
            get { return 4L * m_NumberOfAttributes * m_NumberOfElements; }
        }

        private int m_NumberOfElements;
        private int m_NumberOfAttributes;
    }

    /// <summary>
    /// Subcatchment properties: the area alone. PrologInputDataAt gives the area as a float.
    /// </summary>
    public class SubcatchmentPrologInputDataSection : PrologInputDataSection
    {
        public SubcatchmentPrologInputDataSection(int numberOfSubcatchments, int byteBeginOffset)
            : base(numberOfSubcatchments, 1, byteBeginOffset)
        {
        }

        protected override object ReadPrologInputData()
        {
            return m_BinaryReader.ReadSingle();
        }
    }

    /// <summary>
    /// Node properties: the type code and the invert elevation, then the maximum depth and any
    /// further properties the file holds, which nothing reads. PrologInputDataAt gives a NodePrologInputData.
    /// </summary>
    public class NodePrologInputDataSection : PrologInputDataSection
    {
        public NodePrologInputDataSection(int numberOfNodes, int numberOfAttributes, int byteBeginOffset)
            : base(numberOfNodes, numberOfAttributes, byteBeginOffset)
        {
        }

        protected override object ReadPrologInputData()
        {
            NodeType nodeType = (NodeType)m_BinaryReader.ReadInt32();
            return new NodePrologInputData(nodeType, m_BinaryReader.ReadSingle());
        }
    }

    /// <summary>
    /// Link properties: the type code, the upstream and downstream invert offsets, the maximum
    /// depth and the length. PrologInputDataAt gives a LinkPrologInputData.
    /// </summary>
    public class LinkPrologInputDataSection : PrologInputDataSection
    {
        public LinkPrologInputDataSection(int numberOfLinks, int byteBeginOffset)
            : base(numberOfLinks, 5, byteBeginOffset)
        {
        }

        protected override object ReadPrologInputData()
        {
            m_BinaryReader.ReadInt32(); // type code
            float inlet = m_BinaryReader.ReadSingle();
            float outlet = m_BinaryReader.ReadSingle();
            float maxDepth = m_BinaryReader.ReadSingle();
            return new LinkPrologInputData(inlet, outlet, maxDepth, m_BinaryReader.ReadSingle());
        }
    }

    public class NodePrologInputData
    {
        public NodePrologInputData(NodeType nodeType, float invert)
        {
            NodeType = nodeType;
            Invert = invert;
        }

        public NodeType NodeType { get; private set; }
        public float Invert { get; private set; }
    }

    public class LinkPrologInputData
    {
        public LinkPrologInputData(float inlet, float outlet, float maxDepth, float length)
        {
            Inlet = inlet;
            Outlet = outlet;
            MaxDepth = maxDepth;
            Length = length;
        }

        /// <summary>
        /// The offset of the upstream end above the node's invert.
        /// </summary>
        public float Inlet { get; private set; }

        /// <summary>
        /// The offset of the downstream end above the node's invert.
        /// </summary>
        public float Outlet { get; private set; }

        public float MaxDepth { get; private set; }
        public float Length { get; private set; }
    }
}
