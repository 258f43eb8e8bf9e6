namespace Xerox.AccessConfigApp.AccessConfigSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1", IsNullable=false)]
    public class AccountingMethodConfigurationPayload {
        
        private schemaVersion schemaVersionField;
        
        private AccountingMethods accountingMethodsField;
        
        private JobLimitsSettings jobLimitsSettingsField;
        
        private USBAccess uSBAccessField;
        
        /// <remarks/>
        public schemaVersion schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        /// <remarks/>
        public AccountingMethods AccountingMethods {
            get {
                return this.accountingMethodsField;
            }
            set {
                this.accountingMethodsField = value;
            }
        }
        
        /// <remarks/>
        public JobLimitsSettings JobLimitsSettings {
            get {
                return this.jobLimitsSettingsField;
            }
            set {
                this.jobLimitsSettingsField = value;
            }
        }
        
        /// <remarks/>
        public USBAccess USBAccess {
            get {
                return this.uSBAccessField;
            }
            set {
                this.uSBAccessField = value;
            }
        }
    }
}
