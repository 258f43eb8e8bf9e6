namespace Xerox.AccessConfigApp.AccessConfigSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1", IsNullable=false)]
    public class FDI {
        
        private bool accountingMethodEnabledField;
        
        private bool accountingMethodEnabledFieldSpecified;
        
        private AccountingMethodInfoType accountingMethodInfoReadOnlyField;
        
        /// <remarks/>
        public bool AccountingMethodEnabled {
            get {
                return this.accountingMethodEnabledField;
            }
            set {
                this.accountingMethodEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AccountingMethodEnabledSpecified {
            get {
                return this.accountingMethodEnabledFieldSpecified;
            }
            set {
                this.accountingMethodEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public AccountingMethodInfoType AccountingMethodInfoReadOnly {
            get {
                return this.accountingMethodInfoReadOnlyField;
            }
            set {
                this.accountingMethodInfoReadOnlyField = value;
            }
        }
    }
}
