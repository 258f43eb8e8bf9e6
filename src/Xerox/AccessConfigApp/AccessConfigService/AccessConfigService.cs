namespace Xerox.AccessConfigApp.AccessConfigService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AccessConfig", Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class AccessConfigService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        /// <remarks/>
        public AccessConfigService() {
            this.Url = "http://localhost/webservices/office/accessconfig/1/";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.xerox.com/webservices/office/accessconfig/1/GetInterfaceVersion", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("InterfaceVersion", Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
        public InterfaceVersion GetInterfaceVersion([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")] GetInterfaceVersionRequest GetInterfaceVersionRequest) {
            object[] results = this.Invoke("GetInterfaceVersion", new object[] {
                        GetInterfaceVersionRequest});
            return ((InterfaceVersion)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.xerox.com/webservices/office/accessconfig/1/GetAccessConfigInfo", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("GetAccessConfigInfoResponse", Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("GetAccessConfigInfoResponseElement", IsNullable=false)]
        public GetAccessConfigInfoResponseElement[] GetAccessConfigInfo([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")] GetAccessConfigInfoRequest GetAccessConfigInfoRequest) {
            object[] results = this.Invoke("GetAccessConfigInfo", new object[] {
                        GetAccessConfigInfoRequest});
            return ((GetAccessConfigInfoResponseElement[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.xerox.com/webservices/office/accessconfig/1/SetAccessConfigInfo", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("VoidResponse", Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
        public VoidResponse SetAccessConfigInfo([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")] SetAccessConfigInfoRequest SetAccessConfigInfoRequest) {
            object[] results = this.Invoke("SetAccessConfigInfo", new object[] {
                        SetAccessConfigInfoRequest});
            return ((VoidResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.xerox.com/webservices/office/accessconfig/1/GetAccountingMethodConfiguration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetAccountingMethodConfigurationResponse", Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
        public GetAccountingMethodConfigurationResponseType GetAccountingMethodConfiguration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")] VoidRequest GetAccountingMethodConfigurationRequest) {
            object[] results = this.Invoke("GetAccountingMethodConfiguration", new object[] {
                        GetAccountingMethodConfigurationRequest});
            return ((GetAccountingMethodConfigurationResponseType)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.xerox.com/webservices/office/accessconfig/1/SetAccountingMethodConfiguration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("VoidResponse", Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
        public VoidResponse SetAccountingMethodConfiguration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")] SetAccountingMethodConfigurationRequestType SetAccountingMethodConfigurationRequest) {
            object[] results = this.Invoke("SetAccountingMethodConfiguration", new object[] {
                        SetAccountingMethodConfigurationRequest});
            return ((VoidResponse)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class GetInterfaceVersionRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class InterfaceVersion {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class GetAccessConfigInfoRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class GetAccessConfigInfoResponseElement {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class AccessConfigInfo {
        
        private AccessDisplayType accessDisplayField;
        
        private string allowUserListField;
        
        /// <remarks/>
        public AccessDisplayType AccessDisplay {
            get {
                return this.accessDisplayField;
            }
            set {
                this.accessDisplayField = value;
            }
        }
        
        /// <remarks/>
        public string AllowUserList {
            get {
                return this.allowUserListField;
            }
            set {
                this.allowUserListField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class SetAccessConfigInfoRequest {
        
        private string applicationNameField;
        
        private AccessConfigInfo accessInfoField;
        
        /// <remarks/>
        public string ApplicationName {
            get {
                return this.applicationNameField;
            }
            set {
                this.applicationNameField = value;
            }
        }
        
        /// <remarks/>
        public AccessConfigInfo AccessInfo {
            get {
                return this.accessInfoField;
            }
            set {
                this.accessInfoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class VoidRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class VoidResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class GetAccountingMethodConfigurationResponseType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public class SetAccountingMethodConfigurationRequestType {
        
        private string accessConfig_AccountingMethodConfigurationPayloadField;
        
        /// <remarks/>
        public string AccessConfig_AccountingMethodConfigurationPayload {
            get {
                return this.accessConfig_AccountingMethodConfigurationPayloadField;
            }
            set {
                this.accessConfig_AccountingMethodConfigurationPayloadField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetInterfaceVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetInterfaceVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public InterfaceVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((InterfaceVersion)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAccessConfigInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAccessConfigInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public GetAccessConfigInfoResponseElement[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetAccessConfigInfoResponseElement[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetAccessConfigInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SetAccessConfigInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public VoidResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VoidResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAccountingMethodConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAccountingMethodConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public GetAccountingMethodConfigurationResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetAccountingMethodConfigurationResponseType)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetAccountingMethodConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SetAccountingMethodConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public VoidResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VoidResponse)(this.results[0]));
            }
        }
    }
}
