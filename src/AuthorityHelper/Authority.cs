/*
 * Holds authentication settings in settable properties and turns them into a labelled, multi-line
 * text summary through ToString, one line per property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace AuthorityHelper
{
    public class Authority
    {
        public Authority()
        {
        }

        public bool CA_Enabled { get; set; }

        public string ServerAddress { get; set; }

        public string ServerPath { get; set; }

        public string DefaultPrompt { get; set; }

        public string DefaultTitle { get; set; }

        public bool LocalLogon { get; set; }

        public bool SetAccountingCodes { get; set; }

        public override string ToString()
        {
            var srvAddr = ServerAddress ?? string.Empty;
            var dotSplit = srvAddr.Split('.');
            if (dotSplit.Length == 5)
            {
                srvAddr = string.Format("{0}.{1}.{2}.{3}:{4}", dotSplit[0], dotSplit[1], dotSplit[2], dotSplit[3], dotSplit[4]);
            }
            var s = new System.Text.StringBuilder();
            s.AppendFormat("Authentication Enabled: {0}" + Environment.NewLine, CA_Enabled);
            s.AppendFormat("Web Server Address: {0}" + Environment.NewLine, srvAddr);
            s.AppendFormat("ServerAddress url Path: {0}" + Environment.NewLine, ServerPath);
            s.AppendFormat("Default Prompt: {0}" + Environment.NewLine, DefaultPrompt);
            s.AppendFormat("Default Title: {0}" + Environment.NewLine, DefaultTitle);
            s.AppendFormat("Local Logon: {0}" + Environment.NewLine, LocalLogon);
            s.AppendFormat("Set Accounting Codes: {0}" + Environment.NewLine, SetAccountingCodes);
            return s.ToString();
        }
    }
}
