using System.Net;
using System.Text;
using System.IO;

namespace Xerox.JBA
{
    /*
     * The task of this class is to wrap the JBA operations in generic C# calls.
     * The functions provided are generic as much as possible.
     */
    class JBAHelper
    {
        private const string jbaBaseURL = "{1}://{0}/acct/";
        private string _jbaUrl;

        internal JBAHelper(string logPath, string deviceAddr, bool useSSL)
            : this(deviceAddr, useSSL)
        {
        }

        internal JBAHelper(string deviceAddr, bool useSSL)
        {
            string protocolUsed = useSSL ? "https" : "http"; 
            // The arguments follow the placeholder order, address first and scheme second.
            // Swapping them would put the scheme where the host belongs.
            _jbaUrl = string.Format(jbaBaseURL, deviceAddr, protocolUsed); 
        }

        internal string getJBAURL()
        {
            return _jbaUrl;
        }

        /*
       * This will retrieve the configuration records for all the live users. Session 
       * data consists of all configured user IDs with a state indicator for each user.
       */
        internal string get_auth()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl + "get_auth");
            httpRequest.ContentType = "application/xrx-acct-data";
            httpRequest.Method = "POST";
            // The body is sent as these exact ASCII bytes. It uses a line feed as separator, while
            // purgeData uses a carriage return.
            string postString = "+aaav1.0+\n+d";
            byte[] byteData = Encoding.ASCII.GetBytes(postString);
            // ContentLength must be set before GetRequestStream and must match the bytes written.
            // Writing a different count makes the request fail with an exception.
            httpRequest.ContentLength = byteData.Length;
            // This adds a custom header from a "name:value" string. It does not switch the
            // transport to chunked, so the body still goes out with the Content-Length above.
            httpRequest.Headers.Add("Request-encoding:chunked");
            using (Stream requestStream = httpRequest.GetRequestStream())
                requestStream.Write(byteData, 0, byteData.Length);
            // GetResponse throws WebException on error statuses, so failures reach the caller as
            // exceptions rather than as returned text. The result has surrounding whitespace
            // trimmed.
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }

        /*
         * This will retrieve a single configuration data file that contains the current 
         * setting of all Authentication and Accounting configurations for JBA.
         */
        internal string get_config()
        {
            // No Method is set, so this request is a GET with no body, despite the content type.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl+"get_config");
            httpRequest.ContentType = "application/xrx-acct-data";
            httpRequest.Headers.Add("Request-encoding:chunked");
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }

        /*
         * This will retrieve all accounting records that are stored on the printer.
         */
        internal string get_acct()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl + "get_acct");
            httpRequest.ContentType = "application/xrx-acct-data";
            httpRequest.Headers.Add("Request-encoding:chunked");
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }

        /*
         * This will delete all accounting and session records that are stored in the printer.
         */
        internal string purge()
        {
            // This is a plain GET with no body and without the Request-encoding header that the
            // other calls send.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl + "purge");
            httpRequest.ContentType = "application/xrx-acct-data";
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }

        /*
         * This will update Accounting information that are present in the printer. 
         * The data sent to set_auth is appended to the printer. The printer only 
         * centrally stores the Accounting Information from devices with old Account 
         * data software and sets those devices to ‘master’ mode, with the latest 
         * firmware, the device will configure itself to master and push the data it knows 
         * about to the printer. If the latest device is in a ‘slave’ mode and it has new 
         * data to update, that other device can update the master data.
         * 
         * <login id="100133"/> 
         * <user id="Anonymous1" status="valid"/> 
         * <user id="Anonymous2" status="invalid"/> 
         * <user id="Anonymous3" status="reset"/>
         */
        internal string set_auth(byte[] bytes)
        {
            // The caller's bytes are posted verbatim, and no format check happens here. A null
            // array throws as soon as its Length is read.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl + "set_auth");
            httpRequest.ContentType = "application/xrx-acct-data";
            httpRequest.Method = "POST";
            httpRequest.ContentLength = bytes.Length;
            httpRequest.Headers.Add("Request-encoding:chunked");
            using (Stream requestStream = httpRequest.GetRequestStream())
                requestStream.Write(bytes, 0, bytes.Length);
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }

        /*
         * Configure JBA print services.
         * 
         *  <global servicelock="off">
         *      <localaccounting allowed="yes">
         *          <service type="print" set="yes">
         *          <charge>yes</charge>
         *              <limit>12</limit>
         *              <user id="." set="yes">
         *                  <limit>10</limit>
         *              </user>
         *              <user id="foo" set="no">
         *              </user>
         *          </service>
         *          <service type="copy" set="no" />
         *          <service type="scan" set="no" />
         *      </localaccounting>
         *      <networkaccounting allowed="no" />
         *      <authentication allowed="yes">
         *          <lockout allowed="no" retries="3" time="300" />
         *          <method allowed="yes" type="JBA">
         *              <control access="all" />
         *          </method>
         *          <method allowed="no" type="LDAP">
         *              <control access="service" locked="no" />
         *              <service type="print" />
         *          </method>
         *          <method allowed="no" type="SMB">
         *              <control access="service" locked="no" />
         *          </method>
         *          <method allowed="no" type="KERBEROS">
         *              <control access="service" locked="no" />
         *          </method>
         *          <method allowed="no" type="SESSION_LIMIT">
         *              <control access="service" locked="no" />
         *              <service type="print" />
         *          </method>
         *      </authentication>
         *  </global>
         */
        internal string set_config(byte[] bytes)
        {
            // The caller's bytes are posted verbatim, and the device receives them exactly as
            // given. A null array throws as soon as its Length is read.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl + "set_config");
            httpRequest.ContentType = "application/xrx-acct-data";
            httpRequest.Method = "POST";
            httpRequest.ContentLength = bytes.Length;
            httpRequest.Headers.Add("Request-encoding:chunked");
            using (Stream requestStream = httpRequest.GetRequestStream())
                requestStream.Write(bytes, 0, bytes.Length);
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }

        internal string purgeData()
        {
            // The purge command goes to the set_auth endpoint as a POST body, not to the purge
            // endpoint that purge() uses.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_jbaUrl + "set_auth");
            httpRequest.ContentType = "application/xrx-acct-data";
            httpRequest.Method = "POST";
            // This body uses a carriage return as separator and is sent as exactly these ASCII
            // bytes.
            string postString = "+aaav1.0+\r+purge";
            byte[] byteData = Encoding.ASCII.GetBytes(postString);
            httpRequest.ContentLength = byteData.Length;
            httpRequest.Headers.Add("Request-encoding:chunked");
            using (Stream requestStream = httpRequest.GetRequestStream())
                requestStream.Write(byteData, 0, byteData.Length);
            using (WebResponse response = httpRequest.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd().Trim();
        }
    }//End class JBAHelper
}//End namespace JBA
