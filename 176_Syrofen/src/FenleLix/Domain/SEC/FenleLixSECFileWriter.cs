/*
 * Writes each definition of a section file as one 403-character line, in enumeration order,
 * replacing any existing file; the using block closes the stream even on error.
 */
using System.IO;

namespace Syrofen.FenleLix.Domain.SEC
{
    public class FenleLixSECFileWriter
    {
        public void WriteFile(string filePath, FenleLixSECFile fileData)
        {
            using (StreamWriter sw = new System.IO.StreamWriter(filePath, false))
            {
                foreach (var conduit in fileData)
                {
                    WriteConduitDef(sw, conduit);
                }
            }
        }

        private void WriteConduitDef(StreamWriter writer, FenleLixSECConduitDef def)
        {
            writer.WriteLine(def.ToString());       
        }
    }
}
