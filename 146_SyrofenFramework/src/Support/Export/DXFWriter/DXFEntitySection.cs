namespace Syrofen.Framework.Support.Export.DXFWriter
{
    using System.Collections;
    using System.IO;
    /// <summary>
    /// Summary description for DXFEntitySection.
    /// </summary>
    public class DXFEntitySection : DXFSectionBase
    {
        protected ArrayList m_Entities = new ArrayList();

        public DXFEntitySection(string aFilePath)
            : base(aFilePath)
        {
        }

        #region Public Functions
        /// <summary>
        /// Summary of AddEntity.
        /// </summary>
        /// <param name="aEntity"></param>
        public void AddEntity(IDXFElement aEntity)
        {
            // Entities are not checked, so duplicates and null values are both kept; a null one
            // throws during Write.
            m_Entities.Add(aEntity);
        }

        /// <summary>
        /// Summary of Write.
        /// </summary>
        /// <param name="aStream"></param>
        public override void Write(StreamWriter aStream)
        {
            Begin(aStream);
            for (int i = 0; i < m_Entities.Count; i++)
            {
                ((IDXFElement)m_Entities[i]).Write(aStream);
            }
            End(aStream);
        }
        #endregion Public Functions

        #region Protected Functions
        /// <summary>
        /// Summary of Begin.
        /// </summary>
        /// <param name="aStream"></param>
        protected override void Begin(StreamWriter aStream)
        {
            base.Begin(aStream);

            aStream.WriteLine("  2");
            aStream.WriteLine("ENTITIES");
        }
        #endregion Protected Functions
    }
}
