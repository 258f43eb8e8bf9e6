using System;
using System.Web.Services;
using System.Diagnostics;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Web.Services.Configuration;
using System.Text;
using System.IO;  
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;
using Microsoft.Web.Services3.Security;
namespace Xerox.EIP.Registration
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class Registration {
        
        private string nameField;
        
        private string descriptionField;
        
        private string vendorNameField;
        
        private bool isNativeField;

        private bool isNativeFieldSpecified;

        private string smallIconUrlField;
        
        private string largeIconUrlField;
        
        private string toolsIconUrlField;
        
        private string urlField;
        
        private string descriptionUrlField;
        
        private bool isDisabledField;

        private bool isDisabledFieldSpecified;

        private RegistrationProvides[] providesField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        /// <remarks/>
        public bool IsNative {
            get {
                return this.isNativeField;
            }
            set {
                this.isNativeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsNativeSpecified {
            get {
                return this.isNativeFieldSpecified;
            }
            set {
                this.isNativeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string SmallIconUrl {
            get {
                return this.smallIconUrlField;
            }
            set {
                this.smallIconUrlField = value;
            }
        }
        
        /// <remarks/>
        public string LargeIconUrl {
            get {
                return this.largeIconUrlField;
            }
            set {
                this.largeIconUrlField = value;
            }
        }
        
        /// <remarks/>
        public string ToolsIconUrl {
            get {
                return this.toolsIconUrlField;
            }
            set {
                this.toolsIconUrlField = value;
            }
        }
        
        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        public string DescriptionUrl {
            get {
                return this.descriptionUrlField;
            }
            set {
                this.descriptionUrlField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDisabled {
            get {
                return this.isDisabledField;
            }
            set {
                this.isDisabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDisabledSpecified {
            get {
                return this.isDisabledFieldSpecified;
            }
            set {
                this.isDisabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Provides")]
        public RegistrationProvides[] Provides {
            get {
                return this.providesField;
            }
            set {
                this.providesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class RegistrationProvides {
        
        private ApplicationType typeField;
        
        private bool mustProvideField;
        
        /// <remarks/>
        public ApplicationType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public bool MustProvide {
            get {
                return this.mustProvideField;
            }
            set {
                this.mustProvideField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class GetRegistrationRequest {
        
        private string nameField;
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class UpdateRegistrationRequest {
        
        private Registration entryField;
        
        private int checksumField;
        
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
        public string BrowserType {
            get {
                return this.browserTypeField;
            }
            set {
                this.browserTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class VoidResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class DeleteRegistrationRequest {
        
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
    public class ChecksumResponse {
        
        private int checksumField;
        
        /// <remarks/>
        public int Checksum {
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
    public class PutRegistrationRequest {
        
        private Registration entryField;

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
        public string BrowserType {
            get {
                return this.browserTypeField;
            }
            set {
                this.browserTypeField = value;
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class InterfaceVersion {
        
        private short majorVersionField;
        
        private short minorVersionField;
        
        private short revisionField;
        
        /// <remarks/>
        public short MajorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
            }
        }
        
        /// <remarks/>
        public short MinorVersion {
            get {
                return this.minorVersionField;
            }
            set {
                this.minorVersionField = value;
            }
        }
        
        /// <remarks/>
        public short Revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/cuiregistration/1")]
    public class GetInterfaceVersionRequest {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetInterfaceVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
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
    public class PutRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PutRegistrationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ChecksumResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ChecksumResponse)(this.results[0]));
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeleteRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DeleteRegistrationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class UpdateRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpdateRegistrationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ChecksumResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ChecksumResponse)(this.results[0]));
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetRegistrationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public GetRegistrationResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetRegistrationResponse)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ListRegistrationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ListRegistrationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ListRegistrationsResponseElement[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ListRegistrationsResponseElement[])(this.results[0]));
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PutWebletCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PutWebletCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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

    public class RegistrationServiceHelper
    {
        private CUIRegistrationService ServiceProxy = new CUIRegistrationService();
        private const string FMT_URL = "https://{0}/{1}";
        private const string FMT_NOSSL_URL = "http://{0}/{1}";
        private string sPassword = "";
        private string sUser = "";
        private string sDevice = "";
        private string sWebserviceLocation = "webservices/office/cuiregistration/1";
        private bool bSecured = false;
        private System.Web.Services.Protocols.SoapProtocolVersion spvSoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap11;

        // Public Properties //
        public string Device
        {
            get { return sDevice; }
            set { sDevice = value; }
        }
        public string User
        {
            get { return sUser; }
            set { sUser = value; }
        }
        public string Password
        {
            get { return sPassword; }
            set { sPassword = value; }
        }
        public bool Secured
        {
            get { return bSecured; }
            set { bSecured = value; }
        }
        public System.Web.Services.Protocols.SoapProtocolVersion SoapVersion
        {
            get { return spvSoapVersion; }
            set { spvSoapVersion = value; }
        }


        public RegistrationServiceHelper()
        {
            ServiceProxy.RequireMtom = false;
        }

        public void Connect()
        {
            // Setup SOAP version
            ServiceProxy.SoapVersion = spvSoapVersion;

            // Set destination
            ServiceProxy.Destination = new Microsoft.Web.Services3.Addressing.EndpointReference(BuildUri(sDevice));
            ServiceProxy.SetClientCredential<UsernameToken>(CreateUserNameToken());
            ServiceProxy.SetPolicy(CreateClientPolicy());
        }

        protected UsernameToken CreateUserNameToken()
        {
            return new UsernameToken(sUser, sPassword, PasswordOption.SendHashed);
        }

        protected Policy CreateClientPolicy()
        {
           Policy p = new Policy();
           p.Assertions.Add(new UsernameOverTransportAssertion());
           return p;
        }

        public string Url
        {
            get { return ServiceProxy.Destination.Address.Value.AbsoluteUri; }
        }

        private Uri BuildUri(string Destination)
        {
            Uri webserviceUri = null;

            if (bSecured)
            {
                webserviceUri = new Uri(
                string.Format(FMT_URL, Destination, sWebserviceLocation));
            }
            else
            {
                webserviceUri = new Uri(
                    string.Format(FMT_NOSSL_URL, Destination, sWebserviceLocation));
            }

            return webserviceUri;
        }

        public InterfaceVersion GetInterfaceVersion()
        {
            try
            {
                return (ServiceProxy.GetInterfaceVersion(
                    new GetInterfaceVersionRequest()));
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
        }

        public ListRegistrationsResponseElement[] ListRegistrations()
        {
            try
            {
                return (ServiceProxy.ListRegistrations(
                    new ListRegistrationsRequest()));
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
        }


        public GetRegistrationResponse GetRegistration(string regName)
        {
            GetRegistrationRequest reg = new GetRegistrationRequest();
            reg.name = regName;
            try
            {
                return (ServiceProxy.GetRegistration(reg));
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
        }

        public void DeleteRegistration(string regName, int checksum)
        {
            DeleteRegistrationRequest delReg = new DeleteRegistrationRequest();
            delReg.checksum = checksum;
            delReg.name = regName;
            try
            {
                ServiceProxy.DeleteRegistration(delReg);
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
        }

        public ChecksumResponse PutRegistration(PutRegistrationRequest regEntry)
        {
            try
            {
                return(ServiceProxy.PutRegistration(regEntry));
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
        }

        public VoidResponse PutWebletRegistration(byte[] WebletFile)
        {
            VoidResponse response;
            PutWebletRequestType request = new PutWebletRequestType();

            request.WebletFile = WebletFile;
            
            try
            {
                ServiceProxy.RequireMtom = true;
                response = (ServiceProxy.PutWeblet(request));             
            }
            catch (System.FormatException e)
            {
                //This exception is most likely caused by not being able to parse the
                //soap envelope.
                throw (new System.Exception(e.Message));    
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
            finally
            {
                //set RequireMTOM to false, regardless of whether the call failed or not
                ServiceProxy.RequireMtom = false;
            }

            return response;
        }

        public ChecksumResponse UpdateRegistration(
            Registration regEntry, int checksum)
        {
            UpdateRegistrationRequest updateRegRequest = 
                new UpdateRegistrationRequest();

            updateRegRequest.entry = regEntry;
            updateRegRequest.checksum = checksum;

            try
            {
                return ( ServiceProxy.UpdateRegistration(updateRegRequest));
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                throw (ParseSoapException(soapExc));
            }
        }
        //function for accessing the application's registration file (eip-reg.xml)
        public void ReadRegistrationFile(string fName, out Registration Settings)
        {
            Settings = null;
            // attempt to read the old file first
            if (!ReadOldRegistration(fName, ref Settings))
            {
                ReadCurrentRegistration(fName, ref Settings);
            }
        }

        private void ReadCurrentRegistration(string fName, ref Registration Settings)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            try
            {
                doc.Load(fName);
                Settings = new Registration();

                //navigate to the child nodes
                System.Xml.XmlNodeList children = doc.GetElementsByTagName("Registration");
                if (children.Count > 0)
                {
                    foreach (XmlNode child in children[0])
                    {
                        if (child.Name == "Name")
                            Settings.Name = child.InnerText;
                        else if (child.Name == "Url")
                            Settings.Url = child.InnerText;
                        else if (child.Name == "VendorName")
                            Settings.VendorName = child.InnerText;
                        else if (child.Name == "ToolsIconUrl")
                            Settings.ToolsIconUrl = child.InnerText;
                        else if (child.Name == "SmallIconUrl")
                            Settings.SmallIconUrl = child.InnerText;
                        else if (child.Name == "DescriptionUrl")
                            Settings.DescriptionUrl = child.InnerText;
                        else if (child.Name == "Description")
                            Settings.Description = child.InnerText;
                    }//foreach child node
                }//if there is a Registration element
                else
                    throw new XmlException("No Registration element in " + fName);
            }
            catch { throw; }//try to Load document
        }

        private bool ReadOldRegistration(string fName, ref Registration Settings)
        {
            Eip_Reg regEntry = null;
            System.IO.FileStream file = null;
            bool fileRead = false;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Eip_Reg));

                file = new System.IO.FileStream(fName, System.IO.FileMode.Open);
                regEntry = (Eip_Reg)xmlSerializer.Deserialize(file);

                Settings = new Registration();
                Settings.Name = regEntry.ApplicationName;
                Settings.Url = regEntry.Urls.ApplicationUrl;
                Settings.IsDisabled = false;
                Settings.VendorName = regEntry.VendorName;
                Settings.SmallIconUrl = regEntry.Urls.SmallIconUrl;
                Settings.DescriptionUrl = regEntry.Urls.DescriptionUrl;
                Settings.ToolsIconUrl = regEntry.Urls.ToolsIconUrl;
                Settings.Description = regEntry.Description;
                Settings.LargeIconUrl = regEntry.Urls.LargeIconUrl;
                fileRead = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            //close file if open
            if (file != null)
                file.Close();

            return fileRead;
        }
    
        public void WriteRegistrationFile(string SaveFile, Registration Settings)
        {
            Eip_Reg EipReg = new Eip_Reg();
            EipReg.Urls = new Eip_RegUrls();
            EipReg.ApplicationName = Settings.Name;
            EipReg.Urls.ApplicationUrl = Settings.Url;
            EipReg.VendorName = Settings.VendorName;
            EipReg.Urls.SmallIconUrl = Settings.SmallIconUrl;
            EipReg.Urls.DescriptionUrl = Settings.DescriptionUrl;
            EipReg.Urls.ToolsIconUrl = Settings.ToolsIconUrl;
            EipReg.Urls.LargeIconUrl = Settings.LargeIconUrl;
            EipReg.Description = Settings.Description;

            try
            {
                using (System.IO.StreamWriter file = 
                    new StreamWriter(SaveFile, false, UTF8Encoding.UTF8))
                {
                    XmlSerializer s = new XmlSerializer(typeof(Eip_Reg));
                    s.Serialize(file, EipReg);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }//try to write the file
        }
        //Helpers

        private System.Exception ParseSoapException(System.Web.Services.Protocols.SoapException soapExc)
        {
            if (soapExc.Detail == null || soapExc.Detail.InnerXml == null)
                return soapExc;

            XmlDocument detailDoc = new XmlDocument();
            try
            { detailDoc.LoadXml(soapExc.Detail.InnerXml); }
            catch (System.Exception)
            {
                try
                { detailDoc.LoadXml(soapExc.Detail.OuterXml); }
                catch (System.Exception)
                {
                    return (new XmlException("Unable to parse soap exception detail!", soapExc));
                }
            }
            return (HandleSoapException(soapExc, detailDoc));
        }
        private System.Exception HandleSoapException(System.Web.Services.Protocols.SoapException soapExc, XmlDocument detailDoc)
        {
            string rootElement = detailDoc.DocumentElement.LocalName;
            switch (rootElement)
            {
                case "Detail":
                case "detail":
                    {
                        if (soapExc.Detail.InnerXml == "")
                        {
                            return (new System.Exception("Invalid \"Detail\" fault element, tag is empty."));
                        }
                        return (new System.Exception(soapExc.Detail.InnerXml));
                    }
                case "RegistrationExistsException":
                    {
                        return (new System.Exception(string.Format("Registration exists.")));
                    }
                case "RegistryFullException":
                    {
                        return (new System.Exception(soapExc.Message));
                    }
                case "RegistrationNotFoundException":
                    {
                        return ( new System.Exception(string.Format("Registration not found.")));
                    }
                case "UnsupportedArgumentException":
                    {
                        StringBuilder appTypes = new StringBuilder("Unsupported App Type(s): ");
                        foreach (XmlElement node in detailDoc.SelectNodes("//ApplicationType"))
                        {
                            appTypes.Append(node.InnerText + " ");
                        }
                        return (new System.Exception(appTypes.ToString()));
                    }
                case "InvalidArgumentException":
                    {
                        return (new System.Exception(soapExc.Message));
                    }
                case "InvalidChecksumException":
                    {
                        try
                        {
                            int checksum = Int32.Parse(detailDoc.SelectSingleNode("//Checksum").InnerText);
                            return (new System.Exception("Invalid checksum: " + checksum));
                        }
                        catch (System.Exception)
                        {
                            // Unable to get the checksum from the xml Detail fault.
                            return (new System.Exception("Invalid checksum (unable to parse)."));
                        }
                    }
                case "FailedAuthentication":
                    {
                        return (new System.Exception(soapExc.Message));
                    }
                case "InvalidStateException":
                    {
                        return (new System.Exception(soapExc.Message));
                    }
                case "OperationNotSupportedException":
                    {
                        return (new System.Exception(soapExc.Message));
                    }
            }

            return soapExc;
        }
    }
    #region Eip_Reg
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/XMLSchema_EIP_Reg.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/XMLSchema_EIP_Reg.xsd", IsNullable = false)]
    public class Eip_Reg 
    {
        public string ApplicationName;
        public string Description;
        public string VendorName;
        public Eip_RegUrls Urls;

    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/XMLSchema_EIP_Reg.xsd")]
    public class Eip_RegUrls 
    {
        public string ApplicationUrl;
        public string LargeIconUrl;
        public string ToolsIconUrl;
        public string SmallIconUrl;
        public string DescriptionUrl;
    }
    #endregion
}
