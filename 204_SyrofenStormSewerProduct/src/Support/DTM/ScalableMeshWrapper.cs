using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Support.DTM
{
    // Stand-in for the scalable mesh host (an outside terrain engine that this build does not have);
    // the scalable mesh data source is its only caller. The host hands out one query per scalable
    // mesh file; with no engine a query holds no terrain, so the setting element made from it reads
    // no surface.

    /// <summary>
    /// The scalable mesh host: makes the query of a scalable mesh file.
    /// </summary>
    public class ScalableMeshWrapper
    {
        public ScalableMeshQuery GetScalableMeshQueryFor(string filePath)
        {
            return new ScalableMeshQuery(filePath);
        }
    }

    /// <summary>
    /// The query of one scalable mesh file.
    /// </summary>
    public class ScalableMeshQuery
    {
        public ScalableMeshQuery(string filePath)
        {
            m_filePath = filePath;
        }

        public string FilePath { get { return m_filePath; } }

        private string m_filePath;
    }

    /// <summary>
    /// A terrain model setting whose surface is a scalable mesh, read through its query.
    /// </summary>
    public class ScalableMeshSettingElement : DTMSettingElement
    {
        public ScalableMeshSettingElement(ScalableMeshQuery query, IDomainApplicationModel applicationModel)
            : base(applicationModel)
        {
            m_query = query;
            DTMFilePath = query.FilePath;
        }

        public ScalableMeshQuery Query { get { return m_query; } }

        private ScalableMeshQuery m_query;
    }
}
