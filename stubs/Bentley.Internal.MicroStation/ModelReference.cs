// Stand-in for the CAD host's model references (Bentley.Internal.MicroStation, not rebuilt): a model
// of a design file. There is no CAD host, so there is no active model.
using System;

namespace Bentley.Internal.MicroStation
{
    public class DgnFile
    {
        public string Filename { get; set; }
    }

    public class ModelHandle
    {
        public DgnFile DgnFileObject { get; set; }
    }

    public class ModelReference
    {
        public static ModelReference Active
        {
            get { throw new InvalidOperationException("No CAD host session is running, so there is no active design model."); }
        }

        public double UORsPerMasterUnit { get; set; }

        public ModelHandle ModelHandle { get; set; }
    }
}
