/*
 * Client-side SOAP proxy for the user data web service, offering two lookups, one by e-mail
 * address and one by a bupa value, each as a blocking call and as a Begin/End pair. Both return an
 * XmlNode, taken from the first element of the object[] that the base SoapHttpClientProtocol hands
 * back. The service address comes only from the constructor; UserData passes in the URL that Buddi
 * resolves for the name UserDataWebService.
 */
using System;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="UserDataSoap", Namespace="http://tempuri.org/")]
public class UserDataProxy : System.Web.Services.Protocols.SoapHttpClientProtocol {

    /// <remarks/>
    public UserDataProxy(string Url) {
        // Only Url is set here, with no proxy or timeout, so the base class defaults apply.
        this.Url = Url;
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBupaListByEmail", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetBupaListByEmail(string emailAddress) {
        // The single argument is sent as the wrapped request's emailAddress element; a null
        // XmlNode result is left to the caller, and UserData.GetBupaListByEmail checks for it.
        object[] results = this.Invoke("GetBupaListByEmail", new object[] {
                    emailAddress});
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginGetBupaListByEmail(string emailAddress, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetBupaListByEmail", new object[] {
                    emailAddress}, callback, asyncState);
    }
    
    /// <remarks/>
    public System.Xml.XmlNode EndGetBupaListByEmail(System.IAsyncResult asyncResult) {
        // Pass the IAsyncResult that BeginGetBupaListByEmail returned; EndInvoke waits for the
        // reply and rethrows any fault raised during the call.
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUserDataByBupa", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetUserDataByBupa(string bupa) {
        object[] results = this.Invoke("GetUserDataByBupa", new object[] {
                    bupa});
        // The user record comes back as raw XML; UserData keeps it and reads profile, company and
        // web right values from it by XPath.
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginGetUserDataByBupa(string bupa, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetUserDataByBupa", new object[] {
                    bupa}, callback, asyncState);
    }
    
    /// <remarks/>
    public System.Xml.XmlNode EndGetUserDataByBupa(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }
}
