namespace Xerox.AccessConfigApp.AccessConfigSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1", IsNullable=false)]
    public class USBAccess {
        
        private bool printFromUSBField;
        
        private bool printFromUSBFieldSpecified;
        
        private bool scanToUSBField;
        
        private bool scanToUSBFieldSpecified;
        
        /// <remarks/>
        public bool PrintFromUSB {
            get {
                return this.printFromUSBField;
            }
            set {
                this.printFromUSBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrintFromUSBSpecified {
            get {
                return this.printFromUSBFieldSpecified;
            }
            set {
                this.printFromUSBFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool ScanToUSB {
            get {
                return this.scanToUSBField;
            }
            set {
                this.scanToUSBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScanToUSBSpecified {
            get {
                return this.scanToUSBFieldSpecified;
            }
            set {
                this.scanToUSBFieldSpecified = value;
            }
        }
    }
}
