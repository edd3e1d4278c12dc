using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml;

namespace Bentley.Discovery
{
    [ServiceContractAttribute(ConfigurationName = "Bentley.Discovery.DiscoverySoap")]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface DiscoverySoap
    {
        [OperationContractAttribute(Action = "http://tempuri.org/GetRegions", ReplyAction = "*")]
        XmlElement GetRegions();

        [OperationContractAttribute(Action = "http://tempuri.org/GetUrl", ReplyAction = "*")]
        string GetUrl(string urlName, int region);
    }
}
