/*
 * Wraps a generated SOAP proxy for a device's access-configuration web service. The constructor
 * builds the endpoint URL from the device address and SSL flag, then attaches a username token
 * with a hashed password and a policy that carries it over the transport. Every later call goes
 * through that same configured proxy. The get and set methods forward request objects to the
 * proxy, and only SetAccessConfigInfo routes SOAP faults through ParseSoapException.
 */
using System;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services;
using System.Web.Services.Protocols;
using Xerox.AccessConfigApp.AccessConfigService;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;

namespace Xerox.AccessConfigApp
{
    class AccessConfigHelper
    {
        private const string Fmt_Url = "http{1}://{0}/webservices/office/accessconfig/1/";

        internal AccessConfigHelper(string deviceAddr, string username, string password, bool useSSL)
        {
            _proxy = new AccessConfigService.AccessConfigService();
            _proxy.Url = string.Format(Fmt_Url, deviceAddr, useSSL ? "s" : "");
            UsernameToken myToken = new UsernameToken(username, password, PasswordOption.SendHashed);

            // Turn on Username over Transport Assertion
            Policy policy = new Policy();
            // The username-over-transport assertion sends the token inside the message and relies
            // on the HTTP or HTTPS channel for protection.
            policy.Assertions.Add(new UsernameOverTransportAssertion());
            _proxy.SetPolicy(policy);

            _proxy.SetClientCredential<UsernameToken>(myToken);
        }

        internal string Url
        {
            get
            {
                // The constructor always assigns the proxy, so the empty-string branch only guards
                // a null field.
                if (_proxy != null)
                    return(_proxy.Url);
                else
                    return ("");
            }
        }

        /// <summary>
        /// Plain data carrier whose three fields are copied one by one into a
        /// SetAccessConfigInfoRequest.
        /// </summary>
        public class ApplicationAccessInfo
        {
            public string appName;
            public AccessDisplayType nonAuthAccess;
            public string accessList;
        }

        internal InterfaceVersion GetInterfaceVersion()
        {
            GetInterfaceVersionRequest req = new GetInterfaceVersionRequest();
            return (_proxy.GetInterfaceVersion(req));
        }

        internal GetAccessConfigInfoResponseElement[] GetAccessConfigInfo()
        {
            return (_proxy.GetAccessConfigInfo(new GetAccessConfigInfoRequest()));
        }

        internal void SetAccessConfigInfo(ApplicationAccessInfo accInfo)
        {
            SetAccessConfigInfoRequest request = new SetAccessConfigInfoRequest();
            request.ApplicationName = accInfo.appName;
            request.AccessInfo = new AccessConfigInfo();
            request.AccessInfo.AccessDisplay = accInfo.nonAuthAccess;
            request.AccessInfo.AllowUserList = accInfo.accessList;

            try
            {
                _proxy.SetAccessConfigInfo(request);
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                // Only SoapException is mapped here; any other exception from the call passes
                // through unchanged.
                throw (ParseSoapException(soapExc, accInfo.appName));
            }
        }

        internal GetAccountingMethodConfigurationResponseType GetAccountingMethodConfiguration()
        {
            return (_proxy.GetAccountingMethodConfiguration(new VoidRequest()));
        }

        internal void SetAccountingMethodConfiguration(SetAccountingMethodConfigurationRequestType request)
        {
            _proxy.SetAccountingMethodConfiguration(request);
        }

        //Helpers
        private static System.Exception ParseSoapException(System.Web.Services.Protocols.SoapException soapExc, string regName)
        {
            // With no detail element there is nothing to parse, so the original fault is returned
            // as is.
            if (soapExc.Detail == null || soapExc.Detail.InnerXml == null)
                return soapExc;

            XmlDocument detailDoc;
            try
            {
                detailDoc = new XmlDocument();
                detailDoc.LoadXml(soapExc.Detail.InnerXml);
            }
            catch (System.Exception)
            {
                return (soapExc);
            }
            return (soapExc);
        }
        /// <summary>
        /// Created once in the constructor and shared by all calls, so they all use the same URL,
        /// policy and credentials.
        /// </summary>
        private AccessConfigService.AccessConfigService _proxy;
    }
}
