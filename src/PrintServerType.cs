/*
 * Lists print server kinds; the default value, zero, is OutputManager, not None.
 */
namespace QuaveVio.DeviceManagement.Plugins.XeroxEx 
{
    public enum PrintServerType
    {
        OutputManager,
        Equitrac,
        None
    }
}
