namespace Xerox.AccessConfigApp.AccessConfigSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1", IsNullable=false)]
    public class JBAPromptDetails {
        
        private bool displayPromptField;
        
        private bool displayPromptFieldSpecified;
        
        private string labelField;
        
        private string defaultValueField;
        
        private bool maskEntriesField;
        
        private bool maskEntriesFieldSpecified;
        
        private short promptIndexField;
        
        private bool promptIndexFieldSpecified;
        
        /// <remarks/>
        public bool DisplayPrompt {
            get {
                return this.displayPromptField;
            }
            set {
                this.displayPromptField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayPromptSpecified {
            get {
                return this.displayPromptFieldSpecified;
            }
            set {
                this.displayPromptFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        /// <remarks/>
        public string DefaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks/>
        public bool MaskEntries {
            get {
                return this.maskEntriesField;
            }
            set {
                this.maskEntriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskEntriesSpecified {
            get {
                return this.maskEntriesFieldSpecified;
            }
            set {
                this.maskEntriesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public short PromptIndex {
            get {
                return this.promptIndexField;
            }
            set {
                this.promptIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PromptIndexSpecified {
            get {
                return this.promptIndexFieldSpecified;
            }
            set {
                this.promptIndexFieldSpecified = value;
            }
        }
    }
}
