/*
 * A typed view of the plugin's configuration section. It holds five optional attributes: a return
 * code and success flag each for status and for actions, plus a status message. Each accessor
 * reads and writes through the ConfigurationSection indexer by attribute name and gets its
 * DefaultValue when the attribute is absent.
 */
using System.Configuration;

namespace QuaveVio.DeviceManagement.Plugins.XeroxEx
{
    public class XeroxExConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// The name in the attribute and in both accessors must be the same string, and the cast in
        /// the getter relies on DefaultValue and the parsed value having the property's type.
        /// </summary>
        [ConfigurationProperty("statusReturnCode", DefaultValue = 1, IsKey = false, IsRequired = false)]
        public int StatusReturnCode
        {
            get { return (int)base["statusReturnCode"]; }
            set { base["statusReturnCode"] = value; }
        }

        [ConfigurationProperty("actionReturnCode", DefaultValue = 1, IsKey = false, IsRequired = false)]
        public int ActionReturnCode
        {
            get { return (int)base["actionReturnCode"]; }
            set { base["actionReturnCode"] = value; }
        }

        [ConfigurationProperty("statusReturnSuccess", DefaultValue = true, IsKey = false, IsRequired = false)]
        public bool StatusReturnSuccess
        {
            get { return (bool)base["statusReturnSuccess"]; }
            set { base["statusReturnSuccess"] = value; }
        }

        [ConfigurationProperty("actionReturnSuccess", DefaultValue = true, IsKey = false, IsRequired = false)]
        public bool ActionReturnSuccess
        {
            get { return (bool)base["actionReturnSuccess"]; }
            set { base["actionReturnSuccess"] = value; }
        }

        /// <summary>
        /// The empty-string default means the getter returns "" rather than null when the attribute
        /// is left out.
        /// </summary>
        [ConfigurationProperty("statusReturnMessage", DefaultValue = "", IsKey = false, IsRequired = false)]
        public string StatusReturnMessage
        {
            get { return (string)base["statusReturnMessage"]; }
            set { base["statusReturnMessage"] = value; }
        }
    }
}
