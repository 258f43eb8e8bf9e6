/*
 * Turns job-based accounting on or off on a device. It builds an XML accounting-configuration
 * payload and sends it through an AccessConfigHelper created from the device address and admin
 * credentials. RegisterAccounting and UnRegisterAccounting both build the payload with
 * GenerateSetAccountingRequest and pass it to SetAccountingMethodConfiguration. Each returns true
 * on success, or false after logging the caught exception to the optional logger under a numbered
 * code.
 */
using System;
using System.IO;
using System.Text;
using Xerox.AccessConfigApp;
using Xerox.AccessConfigApp.AccessConfigService;
using Helper;

namespace AuthorityHelper
{
    class AccountingRegistrationHelper
    {
        /// <summary>
        /// Reports UTF-8 as its Encoding, so an XmlWriter writing into it declares utf-8 rather
        /// than the StringWriter default of UTF-16.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    
        public static bool RegisterAccounting(string deviceAddress, string adminUsername, string adminPassword, string accountingServerUrl, bool requestPreAuthorizationForCopies, bool requestPreAuthorizationForPrints, Logger logger)
        {
            try
            {
                bool useSSL = accountingServerUrl.ToLower().Contains("https");
                AccessConfigHelper configHelper = new AccessConfigHelper(deviceAddress, adminUsername, adminPassword, useSSL);

                // Accounting is enabled here, and each pre-authorization flag becomes PreAuth or
                // None in the payload.
                SetAccountingMethodConfigurationRequestType request = GenerateSetAccountingRequest(true, requestPreAuthorizationForCopies, requestPreAuthorizationForPrints, accountingServerUrl, logger);
                configHelper.SetAccountingMethodConfiguration(request);

                if (logger != null)
                {
                    logger(7100, "Accounting Registration was successful");
                }

                return true;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger(7101, ex.Message);
                }
            }
            // Reached only after an exception, so a failed registration logs 7101 with the
            // exception message and then 7105.
            if (logger != null)
            {
                logger(7105, "Accounting Registration failed");
            }
            return false;
        }

        private static SetAccountingMethodConfigurationRequestType GenerateSetAccountingRequest(bool enableAccounting, bool requestPreAuthorizationForCopies, bool requestPreAuthorizationForPrints, string accountingServerUrl, Logger logger)
        {
            SetAccountingMethodConfigurationRequestType request = new SetAccountingMethodConfigurationRequestType();
            StringBuilder arg = new StringBuilder();
            arg.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            arg.Append("<AccountingMethodConfigurationPayload xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.xerox.com/webservices/office/accessconfig/1\">");
            // bool.ToString yields "True" or "False"; lowercasing gives the XML boolean forms
            // "true" and "false".
            arg.AppendFormat("<AccountingMethods><JBA><AccountingMethodEnabled>{0}</AccountingMethodEnabled><Validation>false</Validation>", enableAccounting.ToString().ToLower());
            arg.Append("<JBAPromptDetails><Label>a</Label><DefaultValue></DefaultValue><PromptIndex>0</PromptIndex></JBAPromptDetails>");
            arg.Append("<JBAPromptDetails><Label>ab</Label><DefaultValue></DefaultValue><PromptIndex>1</PromptIndex></JBAPromptDetails>");
            arg.Append("<JBAByService><JBAPromptsByService><JBAPromptByService><PromptOptionName>CopyServicePrompt</PromptOptionName><PromptOptionValue>Prompt</PromptOptionValue></JBAPromptByService>");
            arg.Append("<JBAPromptByService><PromptOptionName>PrintServicePrompt</PromptOptionName><PromptOptionValue>Prompt</PromptOptionValue></JBAPromptByService>");
            arg.Append("<JBAPromptByService><PromptOptionName>ScanServicePrompt</PromptOptionName><PromptOptionValue>Prompt</PromptOptionValue></JBAPromptByService>");
            arg.Append("</JBAPromptsByService></JBAByService></JBA></AccountingMethods>");
            arg.Append("<JobLimitsSettings><JobLimitsMethodSelected>JobBasedAccounting</JobLimitsMethodSelected>");
            // For example, copies true and prints false gives
            // <CopyJob>PreAuth</CopyJob><PrintJob>None</PrintJob>.
            arg.AppendFormat("<AuthorizationType><CopyJob>{0}</CopyJob><PrintJob>{1}</PrintJob></AuthorizationType>", requestPreAuthorizationForCopies ? "PreAuth" : "None", requestPreAuthorizationForPrints ? "PreAuth" : "None");
            // Escape turns characters such as & and < into entities, so "srv/acct?a=1&b=2" becomes
            // "srv/acct?a=1&amp;b=2" and the payload stays well-formed XML.
            arg.AppendFormat("<ServerURL>{0}</ServerURL>", System.Security.SecurityElement.Escape(accountingServerUrl));
            arg.AppendFormat("<Timeout>{0}</Timeout>", 30);
            arg.Append("<PrintErrorHandling>Print</PrintErrorHandling></JobLimitsSettings></AccountingMethodConfigurationPayload>");
            // The whole XML document travels as one string property of the request.
            request.AccessConfig_AccountingMethodConfigurationPayload = arg.ToString();
            return request;
        }

        public static bool UnRegisterAccounting(string deviceAddress, string adminUsername, string adminPassword, Logger logger)
        {
            // Disables accounting with both authorization types set to None and an empty server
            // URL, which produces an empty ServerURL element.
            SetAccountingMethodConfigurationRequestType request = GenerateSetAccountingRequest(false, false, false, string.Empty, logger);

            try
            {
                // The connection here always uses SSL, while RegisterAccounting takes it from the
                // server URL.
                AccessConfigHelper configHelper = new AccessConfigHelper(deviceAddress, adminUsername, adminPassword, true);
                configHelper.SetAccountingMethodConfiguration(request);
                return true;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger(7106, ex.Message);
                }
            }
            // A failure logs only code 7106 with the exception message, and a success logs
            // nothing.
            return false;
        }
    }
}
