// Stand-in for Microsoft Web Services Enhancements 3.0 (WSE 3.0, not served by any registry):
// the members the XeroxEx proxies call. Each request carries a WS-Security header with the
// client's UsernameToken (password digest, nonce, created) when the policy asks for it.
using Microsoft.Web.Services3.Addressing;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        private const string WsseNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string WsuNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string ProfileNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0";

        private EndpointReference destination;
        private Policy policy;
        private UsernameToken credential;

        /// <summary>
        /// RequireMtom is stored but never read here, so setting it does not switch messages to
        /// MTOM encoding as it does in WSE 3.0.
        /// </summary>
        public bool RequireMtom { get; set; }

        public EndpointReference Destination
        {
            get { return destination; }
            set
            {
                destination = value;
                Url = value.Address.Value.AbsoluteUri;
            }
        }

        public void SetPolicy(Policy policy)
        {
            this.policy = policy;
        }

        public void SetClientCredential<TSecurityToken>(TSecurityToken token)
        {
            credential = token as UsernameToken;
        }

        protected override XmlWriter GetWriterForMessage(SoapClientMessage message, int bufferSize)
        {
            if (credential != null && policy != null && policy.Assertions.OfType<UsernameOverTransportAssertion>().Any())
            {
                SoapUnknownHeader header = new SoapUnknownHeader();
                header.Element = CreateSecurityElement(credential);
                message.Headers.Add(header);
            }
            return base.GetWriterForMessage(message, bufferSize);
        }

        private static XmlElement CreateSecurityElement(UsernameToken token)
        {
            byte[] nonce = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(nonce);
            }
            string created = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            byte[] createdPassword = Encoding.UTF8.GetBytes(created + token.Password);
            byte[] digestInput = nonce.Concat(createdPassword).ToArray();
            string digest;
            using (SHA1 sha1 = SHA1.Create())
            {
                digest = Convert.ToBase64String(sha1.ComputeHash(digestInput));
            }

            XmlDocument doc = new XmlDocument();
            XmlElement security = doc.CreateElement("wsse", "Security", WsseNs);
            security.SetAttribute("xmlns:wsu", WsuNs);
            XmlElement usernameToken = doc.CreateElement("wsse", "UsernameToken", WsseNs);
            security.AppendChild(usernameToken);
            AppendText(usernameToken, "wsse", "Username", WsseNs, token.Username);
            AppendText(usernameToken, "wsse", "Password", WsseNs, digest).SetAttribute("Type", ProfileNs + "#PasswordDigest");
            AppendText(usernameToken, "wsse", "Nonce", WsseNs, Convert.ToBase64String(nonce));
            AppendText(usernameToken, "wsu", "Created", WsuNs, created);
            return security;
        }

        private static XmlElement AppendText(XmlElement parent, string prefix, string name, string ns, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(prefix, name, ns);
            element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }
    }
}

namespace Microsoft.Web.Services3.Addressing
{
    public class Address
    {
        public Address(Uri value)
        {
            Value = value;
        }

        public Uri Value { get; private set; }
    }

    public class EndpointReference
    {
        public EndpointReference(Uri address)
        {
            Address = new Address(address);
        }

        public Address Address { get; private set; }
    }
}

namespace Microsoft.Web.Services3.Design
{
    public class UsernameOverTransportAssertion
    {
    }

    public class Policy
    {
        private readonly Collection<object> assertions = new Collection<object>();

        public Collection<object> Assertions
        {
            get { return assertions; }
        }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    /// <summary>
    /// Only SendHashed is defined here, while WSE 3.0 also defines SendNone and SendPlainText.
    /// </summary>
    public enum PasswordOption
    {
        SendHashed
    }

    public class UsernameToken
    {
        /// <summary>
        /// passwordOption is ignored here, so the header built in CreateSecurityElement always
        /// carries a password digest; in WSE 3.0 the token keeps this option, and it decides
        /// whether the password is hashed, sent as plain text or left out.
        /// </summary>
        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; private set; }
        public string Password { get; private set; }
    }
}
