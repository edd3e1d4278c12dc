/*
 * Root object of the exchange file. The parameterless constructor builds an empty tree with one
 * new Network and caches that network's Pipes. The path constructor loads the XML, lets
 * PersistenceHelpers fill this tree from the root element, and leaves the cache empty. Save goes
 * the other way through PersistenceHelpers.ToXml. All pipe members read and write through
 * SourcePipes, which fills the cache on first use.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain.Xml;
using System.Xml.Linq;

namespace Syrofen.FenleLix.Domain.MDX
{
    /// <summary>
    /// Root of the exchange file, written out as a "FenleLix" element with Author and Site
    /// children. Pipe access always goes through the first network.
    /// </summary>
    public class MDXFile : Element, IFenleLixFile
    {
        private Pipes _Pipes;

        public MDXFile() : base("FenleLix")
        {
            InitializeNewNetwork();
        }

        public MDXFile(string filePath) : base("FenleLix")
        {
            InitializeExistingNetwork(filePath);
        }

        private void InitializeNewNetwork()
        {
            var network = this.GetChild("Site").GetChild("Networks") 
                    as Networks;

            var newNetwork = network.ApplyNewElement()  
                    as Network;

            _Pipes =  newNetwork.GetChild("Pipes") 
                    as Pipes;
        }

        private void InitializeExistingNetwork(string filePath)
        {
            // XDocument.Load throws if the file is missing or is not well-formed XML, and in that
            // case nothing is populated.
            XDocument doc = XDocument.Load(filePath);

            PersistenceHelpers.PopulateSchemaDefFromXml(this, doc.Root);
        }

        public void Save(string filePath)
        {
            XElement mdxElement = PersistenceHelpers.ToXml(this);
            
            var xDocument = new XDocument(mdxElement);

            xDocument.Save(filePath);
        }

        #region IFenleLix Implementation

        public IList<IPipe> Pipes
        {
            get 
            { 
                // ToList returns a new list on every call. Adding to it or removing from it leaves
                // the file unchanged, so use AddPipe or AddPipes instead.
                return SourcePipes.GetChildren().Cast<IPipe>().ToList(); 
            }
        }

        public void AddPipe(IPipe pipe)
        {
            // The as-cast gives null when the IPipe is not a Pipe, and that null is what reaches
            // AddChild.
            SourcePipes.AddChild(pipe as Pipe);
        }

        public void AddPipes(IEnumerable<IPipe> pipes)
        {
            SourcePipes.AddChildren(pipes.Cast<Element>());
        }

        #endregion

        #region Helper properties

        private Networks Networks
        {
            get 
            { 
                return GetChild("Site").GetChild("Networks") 
                as Networks; 
            }
        }

        private Network Network
        {
            get 
            { 
                // First throws InvalidOperationException when Networks has no children.
                return Networks.GetChildren().First() 
                    as Network; 
            }
        }

        private Pipes SourcePipes
        {
            get 
            {
                // On the load path this runs once, on the first pipe access, and later calls reuse
                // the cached Pipes.
                if (_Pipes == null)
                {
                    _Pipes = Network.GetChild("Pipes") as Pipes;
                }
                return _Pipes; 
            }

        }
   
        #endregion

        protected override void InitializeAttributeDefinitions() {}

        protected override void InitializeChildElements()
        {
            AddChildElement(new Author());
            AddChildElement(new Site());
        }
    }
}
