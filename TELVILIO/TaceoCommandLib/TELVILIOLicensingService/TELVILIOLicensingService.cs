/*
 * Wraps each licensing operation in one blocking SOAP call to the service at Url. Every operation
 * but TestA takes one byte array and returns one byte array. The request is sent as a base64
 * element inside an element named after the operation, and the reply's one element is decoded back
 * to bytes. The class keeps no state beyond what SoapHttpClientProtocol holds (Url, timeout,
 * credentials), so the calls need no fixed order among themselves. Building and reading the bytes
 * is left to the caller.
 */
namespace TaceoCommandLib.TELVILIOLicensingService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <summary>
    /// Client of the licensing web service. Each call carries a serialized, encrypted and signed
    /// request and returns the server's serialized, signed reply; the caller sets Url.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TELVILIOLicensingServiceSoap", Namespace="http://tempuri.org/")]
    public partial class TELVILIOLicensingService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public TELVILIOLicensingService() {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Login", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Login([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // Invoke finds this method's SOAP attribute by the name given, posts the request to
            // Url and waits for the reply. A server fault is thrown as a SoapException and a
            // transport failure as a WebException, so callers must handle both.
            object[] results = this.Invoke("Login", new object[] {
                        request});
            // Invoke returns the reply's parts with the return value first; a wrapped, literal
            // reply with no out parameters has just that one part.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateNewAccount", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] CreateNewAccount([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // The string passed to Invoke must stay equal to the method's own name, or Invoke
            // cannot find the attribute that names the SOAP action.
            object[] results = this.Invoke("CreateNewAccount", new object[] {
                        request});
            // As in Login, the first part is the server's reply bytes, handed back without being
            // read here.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetHardwareLicenseStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetHardwareLicenseStatus([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // Same round trip under the GetHardwareLicenseStatus action; the caller reads the
            // licence out of the bytes returned.
            object[] results = this.Invoke("GetHardwareLicenseStatus", new object[] {
                        request});
            // The bytes come back exactly as decoded from base64; no check is made on them here.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegisterNewAlias", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RegisterNewAlias([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // Each call opens its own request to Url, so a slow server blocks the calling thread
            // until the client's timeout passes.
            object[] results = this.Invoke("RegisterNewAlias", new object[] {
                        request});
            // Returns the reply element's bytes, decoded from base64.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAliasStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetAliasStatus([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // The operation name sent is GetAliasStatus, and it must match the server's action as
            // it stands.
            object[] results = this.Invoke("GetAliasStatus", new object[] {
                        request});
            // Returns the reply element's bytes.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/VerifyAilias", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] VerifyAilias([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // The action name is used exactly as spelled here; renaming this method changes the
            // action sent and breaks the call.
            object[] results = this.Invoke("VerifyAilias", new object[] {
                        request});
            // Returns the reply element's bytes, as for the other operations.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestSigFile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RequestSigFile([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // Same round trip under the RequestSigFile action.
            object[] results = this.Invoke("RequestSigFile", new object[] {
                        request});
            // The caller reads the signature file out of these bytes.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestSigStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RequestSigStatus([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // Same round trip under the RequestSigStatus action.
            object[] results = this.Invoke("RequestSigStatus", new object[] {
                        request});
            // Returns the reply element's bytes.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateChildAccount", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] CreateChildAccount([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] request) {
            // Same round trip under the CreateChildAccount action.
            object[] results = this.Invoke("CreateChildAccount", new object[] {
                        request});
            // Returns the reply element's bytes.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TestA", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int TestA() {
            // Takes no arguments, so an empty parameter array is passed; the wrapped request
            // element carries no children.
            object[] results = this.Invoke("TestA", new object[0]);
            // Here the reply part is an int, unboxed from the reply's first part rather than
            // decoded from base64.
            return ((int)(results[0]));
        }
    }
}
