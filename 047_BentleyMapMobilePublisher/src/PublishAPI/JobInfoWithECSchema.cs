// The saved publishing settings: the job (publishing info and geospatial schema, as JobInfo) and
// the XFM EC schema of the chosen features, kept as its schema XML (empty when the EC plug-in gave
// none).
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.PublishAPI
    {
    [XmlRoot("JobInfo")]
    public class JobInfoWithECSchema : JobInfo
        {
        public JobInfoWithECSchema()
            {
            }

        public JobInfoWithECSchema(PublishingInfo publishingInfo, GeospatialSchema geoSpatialSchema, IECSchema xfmSchema)
            : base(publishingInfo, geoSpatialSchema)
            {
            if (xfmSchema != null)
                {
                using (MemoryStream stream = new MemoryStream())
                    {
                    using (ECSchemaXmlStreamWriter writer = new ECSchemaXmlStreamWriter(stream, Encoding.UTF8))
                        writer.Serialize(xfmSchema);
                    XfmSchema = Encoding.UTF8.GetString(stream.ToArray());
                    }
                }
            }

        /// <summary>The XFM EC schema's XML.</summary>
        public string XfmSchema { get; set; }
        }
    }
