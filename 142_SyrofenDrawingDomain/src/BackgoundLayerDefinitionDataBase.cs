/*
 * Abstract base for background layer definition data: it adds an id, a name and a data type to the
 * shared layer state of BackgroundLayerBase. The constructor fixes the name and type, while Id
 * stays writable; each subclass supplies its own Dispose.
 */
using Syrofen.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public abstract class BackgoundLayerDefinitionDataBase : BackgroundLayerBase, IBackgroundLayerDefinitionData
    {
        private int m_id;
        private string m_name;
        private EnumBackgoundLayerDefinitionDataType m_layerDefinitionDataType;

        public BackgoundLayerDefinitionDataBase(string name, int id, EnumBackgoundLayerDefinitionDataType layerDefinitionDataType)
        {
            m_name = name;
            m_layerDefinitionDataType = layerDefinitionDataType;
            m_id = id;
        }

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public EnumBackgoundLayerDefinitionDataType LayerDefinitionDataType
        {
            get { return m_layerDefinitionDataType; }
        }

        public abstract void Dispose();
    }
}
