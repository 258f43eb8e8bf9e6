namespace Xerox.AccessConfigApp.AccessConfigSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1", IsNullable=false)]
    public class AccountingMethods {
        
        private JBA jBAField;
        
        private XSA xSAField;
        
        private FDI fDIField;
        
        private Custom[] customField;
        
        /// <remarks/>
        public JBA JBA {
            get {
                return this.jBAField;
            }
            set {
                this.jBAField = value;
            }
        }
        
        /// <remarks/>
        public XSA XSA {
            get {
                return this.xSAField;
            }
            set {
                this.xSAField = value;
            }
        }
        
        /// <remarks/>
        public FDI FDI {
            get {
                return this.fDIField;
            }
            set {
                this.fDIField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Custom")]
        public Custom[] Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
}
