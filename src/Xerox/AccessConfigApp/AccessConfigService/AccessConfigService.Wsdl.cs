namespace Xerox.AccessConfigApp.AccessConfigService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetAccessConfigInfoCompletedEventHandler(object sender, GetAccessConfigInfoCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetAccountingMethodConfigurationCompletedEventHandler(object sender, GetAccountingMethodConfigurationCompletedEventArgs e);
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xerox.com/webservices/office/accessconfig/1")]
    public enum AccessDisplayType {
        
        /// <remarks/>
        xeOPEN,
        
        /// <remarks/>
        xeLOCKED,
        
        /// <remarks/>
        xeHIDDEN,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetInterfaceVersionCompletedEventHandler(object sender, GetInterfaceVersionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetAccessConfigInfoCompletedEventHandler(object sender, SetAccessConfigInfoCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetAccountingMethodConfigurationCompletedEventHandler(object sender, SetAccountingMethodConfigurationCompletedEventArgs e);
}
