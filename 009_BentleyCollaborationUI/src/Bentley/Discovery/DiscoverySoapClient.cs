namespace Bentley.Discovery
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Xml;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class DiscoverySoapClient : System.ServiceModel.ClientBase<DiscoverySoap>, DiscoverySoap {
        
        public DiscoverySoapClient() {
        }
        
        public DiscoverySoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DiscoverySoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DiscoverySoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DiscoverySoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Xml.XmlElement GetRegions() {
            return base.Channel.GetRegions();
        }

        public string GetUrl(string urlName, int region)
        {
            string url = "";
            try
            {
                url = base.Channel.GetUrl(urlName, region);
            }
            catch (System.IO.FileNotFoundException)
            {
                // DiscoveryService ASMX is not working, disregard the exception
            }
            catch (Exception e)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in Retrieving a URL of DiscoverySoap.", e);
            }
            return url;
        }
    }
}
