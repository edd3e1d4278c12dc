/*
 * Client-side SOAP proxy for the discovery web service, offering its two operations, GetRegions
 * and GetUrl, both as a blocking call and as a Begin/End pair. Every call goes through the base
 * SoapHttpClientProtocol, which sends the object[] of arguments to Url as a literal, wrapped
 * document request and returns the reply parts as an object[] whose first element is the
 * operation's result. Url is set only by the constructor, and callers may set Proxy before a call.
 */
using System;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="discoverySoap", Namespace="http://tempuri.org/")]
public class discovery : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    /// <remarks/>
    public discovery(string sUrl) {
        // The address is taken as given, and every later call on this instance goes to it.
        this.Url = sUrl;
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetRegions", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetRegions() {
        // The operation name given to Invoke must match the SoapDocumentMethod mapping above;
        // GetRegions takes no arguments, hence the empty array.
        object[] results = this.Invoke("GetRegions", new object[0]);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginGetRegions(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetRegions", new object[0], callback, asyncState);
    }
    
    /// <remarks/>
    public System.Xml.XmlNode EndGetRegions(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUrl", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string GetUrl(string urlName, int region) {
        // Arguments must follow this method's declared parameter order, urlName then region, or
        // the values are sent under the wrong parameters.
        object[] results = this.Invoke("GetUrl", new object[] {
                    urlName,
                    region});
        return ((string)(results[0]));
    }

    /// <remarks/>
    public System.IAsyncResult BeginGetUrl(string urlName, int region, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetUrl", new object[] {
                    urlName,
                    region}, callback, asyncState);
    }
    
    /// <remarks/>
    public string EndGetUrl(System.IAsyncResult asyncResult) {
        // Pass the IAsyncResult that BeginGetUrl returned; the reply is cast to string, as in the
        // blocking call.
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
}
