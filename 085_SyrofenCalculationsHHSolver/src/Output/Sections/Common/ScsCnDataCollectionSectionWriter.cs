using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// A curve number table: its size (counted from its own start), its element id and row count,
    /// then per row the description, CN, area and percent connected and unconnected impervious.
    /// A missing table is written with id 0 and no rows.
    /// </summary>
    public class ScsCnDataCollectionSectionWriter
    {
        public ScsCnDataCollectionSectionWriter(IScsCnCollection scsCnCollection)
        {
            ScsCnCollection = scsCnCollection;
        }

        public void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(0L);
            writer.Write(ScsCnCollection == null ? 0 : ScsCnCollection.ID);
            writer.Write(ScsCnCollection == null ? 0 : ScsCnCollection.Count);
            for (int i = 0; ScsCnCollection != null && i < ScsCnCollection.Count; i++)
            {
                IScsCn row = ScsCnCollection[i];
                writer.Write(row.Description ?? string.Empty);
                writer.Write(row.CN);
                writer.Write(row.Area);
                writer.Write(row.PercentConnected);
                writer.Write(row.PercentUnconnected);
            }
            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        private IScsCnCollection ScsCnCollection { get; set; }
    }
}
