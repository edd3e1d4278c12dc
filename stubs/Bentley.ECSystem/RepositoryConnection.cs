// Stand-in for the maker's repository connection: the repository is a local XML file that holds
// its schemas, its instances and the change history that the layers above keep in it:
//   <Repository><Schema Name=""/><Instance Schema="" Class="" InstanceId="">
//   <Property Name="">text</Property></Instance><History/></Repository>
// A property with no element is null. Other attributes of the root are kept as they are.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.Repository
{
    public class RepositoryConnection
    {
        private readonly XElement m_root;

        private RepositoryConnection(ECSession session, string pluginId, string location)
        {
            Session = session;
            PluginId = pluginId;
            Location = location;
            ExtendedData = new Dictionary<string, object>();
            ExtendedData["PluginId"] = pluginId;
            ExtendedData["FileName"] = location;
            Schemas = new List<ECSchema>();
            Instances = new List<IECInstance>();

            m_root = XDocument.Load(location).Root;
            foreach (XElement schemaElement in m_root.Elements("Schema"))
                GetOrAddSchema((string)schemaElement.Attribute("Name"));
            foreach (XElement instanceElement in m_root.Elements("Instance"))
            {
                ECSchema schema = GetOrAddSchema((string)instanceElement.Attribute("Schema"));
                IECClass ecClass = schema.GetClass((string)instanceElement.Attribute("Class"));
                if (ecClass == null)
                {
                    ECClass newClass = new ECClass((string)instanceElement.Attribute("Class"));
                    schema.AddClass(newClass);
                    ecClass = newClass;
                }
                var instance = new StandaloneECInstance(ecClass);
                instance.InstanceId = (string)instanceElement.Attribute("InstanceId") ?? string.Empty;
                foreach (XElement property in instanceElement.Elements("Property"))
                    instance.SetAsString((string)property.Attribute("Name"), property.Value);
                Instances.Add(instance);
            }
            History = m_root.Element("History") ?? new XElement("History");
        }

        /// <summary>Opens the repository file; throws when it is missing or no repository.</summary>
        public static RepositoryConnection Open(ECSession session, string pluginId, string location)
        {
            return new RepositoryConnection(session, pluginId, Path.GetFullPath(location));
        }

        public ECSession Session { get; private set; }
        public string PluginId { get; private set; }
        public string Location { get; private set; }
        public bool IsOpen { get; private set; } = true;

        /// <summary>Data that plug-ins attach to the connection, such as its file.</summary>
        public IDictionary<string, object> ExtendedData { get; private set; }

        public List<ECSchema> Schemas { get; private set; }
        public List<IECInstance> Instances { get; private set; }

        /// <summary>The change history element, saved with the repository.</summary>
        public XElement History { get; private set; }

        public ECSchema GetOrAddSchema(string name)
        {
            ECSchema schema = Schemas.Find(s => s.Name == name);
            if (schema == null)
            {
                schema = new ECSchema(name);
                Schemas.Add(schema);
            }
            return schema;
        }

        /// <summary>Writes the schemas, instances and history back to the file.</summary>
        public void Save()
        {
            var root = new XElement(m_root.Name, m_root.Attributes());
            foreach (ECSchema schema in Schemas)
                root.Add(new XElement("Schema", new XAttribute("Name", schema.Name)));
            foreach (IECInstance instance in Instances)
            {
                root.Add(new XElement("Instance",
                    new XAttribute("Schema", instance.ClassDefinition.Schema.Name),
                    new XAttribute("Class", instance.ClassDefinition.Name),
                    new XAttribute("InstanceId", instance.InstanceId),
                    instance.Where(v => !v.IsNull).Select(v => new XElement("Property", new XAttribute("Name", v.AccessString), v.StringValue))));
            }
            root.Add(History);
            new XDocument(root).Save(Location);
        }

        public void Close()
        {
            IsOpen = false;
        }
    }
}
