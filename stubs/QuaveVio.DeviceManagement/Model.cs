// Stand-in for the device-management server's model classes (QuaveVio.DeviceManagement.Model):
// the classes the XeroxEx plugin creates and those the host hands in.
using QuaveVio.DeviceManagement.Contracts;
using System.Collections.Generic;

namespace QuaveVio.DeviceManagement.Model
{
    public enum DataType { Text, Boolean, Number }

    public enum ScopeType { DeviceGroup, ApplicationProfile }

    public enum UIHintType { Email, Password, IPAddress }

    public class DeviceAction : IDeviceAction
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool Enabled { get; set; }
    }

    public class PropertyOption : IPropertyOption
    {
        public PropertyOption(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    public class PropertyDefinition : IPropertyDefinition
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public DataType DataType { get; set; }
        public ScopeType Scope { get; set; }
        public string DefaultValue { get; set; }
        public List<IPropertyOption> SelectOptions { get; set; }
        public bool Enabled { get; set; }
        public bool Required { get; set; }
        public bool HasChangeEvent { get; set; }
        public UIHintType UIHint { get; set; }
    }

    public class Property : IProperty
    {
        public string Name { get { return Definition.Name; } }
        public string Value { get; set; }
        public bool Hidden { get; set; }
        public IPropertyDefinition Definition { get; set; }
    }

    public class ApplicationProfileType : IApplicationProfileType
    {
        public string Name { get; set; }
        public IEnumerable<IPropertyDefinition> Properties { get; set; }
    }

    public class ApplicationProfile : IApplicationProfile
    {
        public IEnumerable<IProperty> Properties { get; set; }
    }

    public class DeviceActionResult : IDeviceActionResult
    {
        public bool Success { get; set; }
        public int Code { get; set; }
        public int DeviceId { get; set; }
    }

    public class DeviceStatus : IDeviceStatus
    {
        public bool Success { get; set; }
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public class DeviceConfiguration : IDeviceConfiguration
    {
        public string Name { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public IEnumerable<IProperty> Properties { get; set; }
    }

    public class Device : DeviceConfiguration, IDevice
    {
        public int Id { get; set; }
        public string Address { get; set; }
    }
}
