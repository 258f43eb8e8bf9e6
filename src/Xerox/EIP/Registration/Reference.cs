namespace Xerox.EIP.Registration {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="CUIRegistration", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class CUIRegistrationService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback GetInterfaceVersionOperationCompleted;
        
        private SecurityHeaderType securityField;
        
        private System.Threading.SendOrPostCallback PutRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListRegistrationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback PutWebletOperationCompleted;
        
        /// <remarks/>
        public CUIRegistrationService() {
            this.Url = "http://localhost/webservices/office/cuiregistration/1";
        }
        
        /// <remarks/>
        public SecurityHeaderType Security {
            get {
                return this.securityField;
            }
            set {
                this.securityField = value;
            }
        }
        
        /// <remarks/>
        public event GetInterfaceVersionCompletedEventHandler GetInterfaceVersionCompleted;
        
        /// <remarks/>
        public event PutRegistrationCompletedEventHandler PutRegistrationCompleted;
        
        /// <remarks/>
        public event DeleteRegistrationCompletedEventHandler DeleteRegistrationCompleted;
        
        /// <remarks/>
        public event UpdateRegistrationCompletedEventHandler UpdateRegistrationCompleted;
        
        /// <remarks/>
        public event GetRegistrationCompletedEventHandler GetRegistrationCompleted;
        
        /// <remarks/>
        public event ListRegistrationsCompletedEventHandler ListRegistrationsCompleted;
        
        /// <remarks/>
        public event PutWebletCompletedEventHandler PutWebletCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/GetInterfaceVersion", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("InterfaceVersion", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        public InterfaceVersion GetInterfaceVersion([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] GetInterfaceVersionRequest GetInterfaceVersionRequest) {
            object[] results = this.Invoke("GetInterfaceVersion", new object[] {
                        GetInterfaceVersionRequest});
            return ((InterfaceVersion)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetInterfaceVersion(GetInterfaceVersionRequest GetInterfaceVersionRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInterfaceVersion", new object[] {
                        GetInterfaceVersionRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public InterfaceVersion EndGetInterfaceVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((InterfaceVersion)(results[0]));
        }
        
        /// <remarks/>
        public void GetInterfaceVersionAsync(GetInterfaceVersionRequest GetInterfaceVersionRequest) {
            this.GetInterfaceVersionAsync(GetInterfaceVersionRequest, null);
        }
        
        /// <remarks/>
        public void GetInterfaceVersionAsync(GetInterfaceVersionRequest GetInterfaceVersionRequest, object userState) {
            if ((this.GetInterfaceVersionOperationCompleted == null)) {
                this.GetInterfaceVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInterfaceVersionOperationCompleted);
            }
            this.InvokeAsync("GetInterfaceVersion", new object[] {
                        GetInterfaceVersionRequest}, this.GetInterfaceVersionOperationCompleted, userState);
        }
        
        private void OnGetInterfaceVersionOperationCompleted(object arg) {
            if ((this.GetInterfaceVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInterfaceVersionCompleted(this, new GetInterfaceVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/PutRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ChecksumResponse", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        public ChecksumResponse PutRegistration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] PutRegistrationRequest PutRegistrationRequest) {
            object[] results = this.Invoke("PutRegistration", new object[] {
                        PutRegistrationRequest});
            return ((ChecksumResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPutRegistration(PutRegistrationRequest PutRegistrationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PutRegistration", new object[] {
                        PutRegistrationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public ChecksumResponse EndPutRegistration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChecksumResponse)(results[0]));
        }
        
        /// <remarks/>
        public void PutRegistrationAsync(PutRegistrationRequest PutRegistrationRequest) {
            this.PutRegistrationAsync(PutRegistrationRequest, null);
        }
        
        /// <remarks/>
        public void PutRegistrationAsync(PutRegistrationRequest PutRegistrationRequest, object userState) {
            if ((this.PutRegistrationOperationCompleted == null)) {
                this.PutRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPutRegistrationOperationCompleted);
            }
            this.InvokeAsync("PutRegistration", new object[] {
                        PutRegistrationRequest}, this.PutRegistrationOperationCompleted, userState);
        }
        
        private void OnPutRegistrationOperationCompleted(object arg) {
            if ((this.PutRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PutRegistrationCompleted(this, new PutRegistrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/DeleteRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("VoidResponse", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        public VoidResponse DeleteRegistration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] DeleteRegistrationRequest DeleteRegistrationRequest) {
            object[] results = this.Invoke("DeleteRegistration", new object[] {
                        DeleteRegistrationRequest});
            return ((VoidResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteRegistration(DeleteRegistrationRequest DeleteRegistrationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteRegistration", new object[] {
                        DeleteRegistrationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public VoidResponse EndDeleteRegistration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VoidResponse)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteRegistrationAsync(DeleteRegistrationRequest DeleteRegistrationRequest) {
            this.DeleteRegistrationAsync(DeleteRegistrationRequest, null);
        }
        
        /// <remarks/>
        public void DeleteRegistrationAsync(DeleteRegistrationRequest DeleteRegistrationRequest, object userState) {
            if ((this.DeleteRegistrationOperationCompleted == null)) {
                this.DeleteRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteRegistrationOperationCompleted);
            }
            this.InvokeAsync("DeleteRegistration", new object[] {
                        DeleteRegistrationRequest}, this.DeleteRegistrationOperationCompleted, userState);
        }
        
        private void OnDeleteRegistrationOperationCompleted(object arg) {
            if ((this.DeleteRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteRegistrationCompleted(this, new DeleteRegistrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/UpdateRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ChecksumResponse", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        public ChecksumResponse UpdateRegistration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] UpdateRegistrationRequest UpdateRegistrationRequest) {
            object[] results = this.Invoke("UpdateRegistration", new object[] {
                        UpdateRegistrationRequest});
            return ((ChecksumResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateRegistration(UpdateRegistrationRequest UpdateRegistrationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRegistration", new object[] {
                        UpdateRegistrationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public ChecksumResponse EndUpdateRegistration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChecksumResponse)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateRegistrationAsync(UpdateRegistrationRequest UpdateRegistrationRequest) {
            this.UpdateRegistrationAsync(UpdateRegistrationRequest, null);
        }
        
        /// <remarks/>
        public void UpdateRegistrationAsync(UpdateRegistrationRequest UpdateRegistrationRequest, object userState) {
            if ((this.UpdateRegistrationOperationCompleted == null)) {
                this.UpdateRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRegistrationOperationCompleted);
            }
            this.InvokeAsync("UpdateRegistration", new object[] {
                        UpdateRegistrationRequest}, this.UpdateRegistrationOperationCompleted, userState);
        }
        
        private void OnUpdateRegistrationOperationCompleted(object arg) {
            if ((this.UpdateRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRegistrationCompleted(this, new UpdateRegistrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/GetRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetRegistrationResponse", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        public GetRegistrationResponse GetRegistration([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] GetRegistrationRequest GetRegistrationRequest) {
            object[] results = this.Invoke("GetRegistration", new object[] {
                        GetRegistrationRequest});
            return ((GetRegistrationResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRegistration(GetRegistrationRequest GetRegistrationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRegistration", new object[] {
                        GetRegistrationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public GetRegistrationResponse EndGetRegistration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetRegistrationResponse)(results[0]));
        }
        
        /// <remarks/>
        public void GetRegistrationAsync(GetRegistrationRequest GetRegistrationRequest) {
            this.GetRegistrationAsync(GetRegistrationRequest, null);
        }
        
        /// <remarks/>
        public void GetRegistrationAsync(GetRegistrationRequest GetRegistrationRequest, object userState) {
            if ((this.GetRegistrationOperationCompleted == null)) {
                this.GetRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRegistrationOperationCompleted);
            }
            this.InvokeAsync("GetRegistration", new object[] {
                        GetRegistrationRequest}, this.GetRegistrationOperationCompleted, userState);
        }
        
        private void OnGetRegistrationOperationCompleted(object arg) {
            if ((this.GetRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRegistrationCompleted(this, new GetRegistrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/ListRegistrations", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("ListRegistrationsResponse", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("element", IsNullable=false)]
        public ListRegistrationsResponseElement[] ListRegistrations([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] ListRegistrationsRequest ListRegistrationsRequest) {
            object[] results = this.Invoke("ListRegistrations", new object[] {
                        ListRegistrationsRequest});
            return ((ListRegistrationsResponseElement[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListRegistrations(ListRegistrationsRequest ListRegistrationsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListRegistrations", new object[] {
                        ListRegistrationsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public ListRegistrationsResponseElement[] EndListRegistrations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ListRegistrationsResponseElement[])(results[0]));
        }
        
        /// <remarks/>
        public void ListRegistrationsAsync(ListRegistrationsRequest ListRegistrationsRequest) {
            this.ListRegistrationsAsync(ListRegistrationsRequest, null);
        }
        
        /// <remarks/>
        public void ListRegistrationsAsync(ListRegistrationsRequest ListRegistrationsRequest, object userState) {
            if ((this.ListRegistrationsOperationCompleted == null)) {
                this.ListRegistrationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListRegistrationsOperationCompleted);
            }
            this.InvokeAsync("ListRegistrations", new object[] {
                        ListRegistrationsRequest}, this.ListRegistrationsOperationCompleted, userState);
        }
        
        private void OnListRegistrationsOperationCompleted(object arg) {
            if ((this.ListRegistrationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListRegistrationsCompleted(this, new ListRegistrationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("Security")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://xml.namespaces.xerox.com/enterprise/CUIRegistration/1/PutWeblet", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("VoidResponse", Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
        public VoidResponse PutWeblet([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")] PutWebletRequestType PutWebletRequest) {
            object[] results = this.Invoke("PutWeblet", new object[] {
                        PutWebletRequest});
            return ((VoidResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPutWeblet(PutWebletRequestType PutWebletRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PutWeblet", new object[] {
                        PutWebletRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public VoidResponse EndPutWeblet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VoidResponse)(results[0]));
        }
        
        /// <remarks/>
        public void PutWebletAsync(PutWebletRequestType PutWebletRequest) {
            this.PutWebletAsync(PutWebletRequest, null);
        }
        
        /// <remarks/>
        public void PutWebletAsync(PutWebletRequestType PutWebletRequest, object userState) {
            if ((this.PutWebletOperationCompleted == null)) {
                this.PutWebletOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPutWebletOperationCompleted);
            }
            this.InvokeAsync("PutWeblet", new object[] {
                        PutWebletRequest}, this.PutWebletOperationCompleted, userState);
        }
        
        private void OnPutWebletOperationCompleted(object arg) {
            if ((this.PutWebletCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PutWebletCompleted(this, new PutWebletCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("Security", Namespace="http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0" +
        ".xsd", IsNullable=false)]
    public class SecurityHeaderType : System.Web.Services.Protocols.SoapHeader {
        
        private System.Xml.XmlElement[] anyField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class PutWebletRequestType {
        private byte[] webletFileField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] WebletFile {
            get {
                return this.webletFileField;
            }
            set {
                this.webletFileField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class ListRegistrationsResponseElement {
        
        private string nameField;

        private int checksumField;

        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public int checksum {
            get {
                return this.checksumField;
            }
            set {
                this.checksumField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class ListRegistrationsRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class GetRegistrationResponse {
        
        private Registration entryField;

        private int checksumField;

        private string registrationTypeField;
        
        private string browserTypeField;

        /// <remarks/>
        public Registration entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }

        /// <remarks/>
        public int checksum {
            get {
                return this.checksumField;
            }
            set {
                this.checksumField = value;
            }
        }
        
        /// <remarks/>
        public string RegistrationType {
            get {
                return this.registrationTypeField;
            }
            set {
                this.registrationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string BrowserType {
            get {
                return this.browserTypeField;
            }
            set {
                this.browserTypeField = value;
            }
        }
    }
}
