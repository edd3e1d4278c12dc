// Writes the intermediate package that the converter (042) reads. The package is the design file
// itself, copied to the intermediate path (the CAD host's own package export is not here).
using System.IO;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher
    {
    internal sealed class Publisher
        {
        private static readonly Publisher s_instance = new Publisher();

        public static Publisher Instance
            {
            get { return s_instance; }
            }

        public void Publish(PublishingInfo info)
            {
            string folder = Path.GetDirectoryName(info.IntermediateFile);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.Copy(info.InputFile, info.IntermediateFile, true);
            }
        }
    }
