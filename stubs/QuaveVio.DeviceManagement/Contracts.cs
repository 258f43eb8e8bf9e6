// Stand-in for the device-management server's contracts (QuaveVio.DeviceManagement.Contracts):
// the members the XeroxEx plugin implements or calls, and that the example host calls.
using QuaveVio.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Resources;

namespace QuaveVio.DeviceManagement.Contracts
{
    public interface IPlugin
    {
        IAppLog Logger { get; set; }
        ResourceManager Resources { get; }
        void Initialization();
    }

    public interface IDeviceType
    {
        string DisplayName { get; set; }
        IApplicationProfileType ApplicationDefinition { get; set; }
        IEnumerable<IDeviceAction> Actions { get; set; }
        IEnumerable<IPropertyDefinition> Properties { get; set; }
        IDeviceActionResult PerformAction(IDeviceAction actionId, IDevice device, IApplicationProfile applicationProfile, Action<int, string> progressUpdateCallback);
        IDeviceStatus GetStatus(IDevice device);
    }

    public interface IHavePropertyChangeEvents
    {
        List<IProperty> OnApplicationProfilePropertyChange(IApplicationProfile appProfile, string changedProperty);
        List<IProperty> OnBeforeValidateApplicationProfileProperties(IApplicationProfile appProfile);
        List<IProperty> OnBeforeValidateDeviceGroupProperties(IDeviceGroup deviceGroup, IApplicationProfile appProfile);
        List<IProperty> OnBeforeValidateDeviceProperties(IDevice device, IApplicationProfile appProfile);
        List<IProperty> OnDeviceGroupPropertyChange(IDeviceGroup deviceGroup, IApplicationProfile appProfile, string changedProperty);
        List<IProperty> OnDevicePropertyChange(IDevice device, IApplicationProfile appProfile, string changedProperty);
        List<IProperty> OnEditApplicationProfile(IApplicationProfile appProfile);
        List<IProperty> OnEditDevice(IDevice device, IApplicationProfile appProfile);
        List<IProperty> OnEditDeviceGroup(IDeviceGroup deviceGroup, IApplicationProfile appProfile);
    }

    public interface IDeviceAction
    {
        string Name { get; set; }
    }

    public interface IPropertyDefinition
    {
        string Name { get; set; }
        string DefaultValue { get; set; }
    }

    public interface IPropertyOption
    {
        string Value { get; set; }
    }

    public interface IApplicationProfileType
    {
        IEnumerable<IPropertyDefinition> Properties { get; set; }
    }

    public interface IDeviceActionResult
    {
        bool Success { get; set; }
        int Code { get; set; }
        int DeviceId { get; set; }
    }

    public interface IDeviceStatus
    {
        bool Success { get; set; }
        int Code { get; set; }
        string Message { get; set; }
    }

    public interface IDevice
    {
        int Id { get; set; }
        string Address { get; set; }
        IEnumerable<IProperty> Properties { get; set; }
    }

    public interface IDeviceConfiguration
    {
        string Name { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        IEnumerable<IProperty> Properties { get; set; }
    }

    public interface IApplicationProfile
    {
        IEnumerable<IProperty> Properties { get; set; }
    }

    public interface IDeviceGroup
    {
        IEnumerable<IProperty> Properties { get; set; }
    }

    public interface IProperty
    {
        string Name { get; }
        string Value { get; set; }
        bool Hidden { get; set; }
        IPropertyDefinition Definition { get; set; }
    }

    public class PluginException : Exception
    {
        public PluginException(string message) : base(message)
        {
        }
    }

    public static class ConfigurationHelper
    {
        /// <summary>Opens the plugin's own configuration file, &lt;plugin assembly&gt;.config.</summary>
        public static Configuration GetPluginConfiguration(Type pluginType)
        {
            return ConfigurationManager.OpenExeConfiguration(pluginType.Assembly.Location);
        }
    }
}

namespace QuaveVio.Framework.Contracts
{
    public interface IAppLog
    {
        void LogInformation(string message, params object[] args);
        void LogVerbose(string message, params object[] args);
        void LogError(string message, params object[] args);
        void LogError(Exception ex);
    }
}

namespace QuaveVio.DeviceManagement.Plugins.NEUF
{
    using QuaveVio.DeviceManagement.Contracts;
    using System.Linq;

    public static class Helper
    {
        /// <summary>Marks hidden each property that matches the predicate.</summary>
        public static void HideAll(IEnumerable<IProperty> properties, Func<IProperty, bool> predicate)
        {
            foreach (var property in properties.Where(predicate))
            {
                property.Hidden = true;
            }
        }
    }
}
