/*
 * Callback type that takes a numeric location identifier and a message string.
 */
namespace Helper {
    public delegate void Logger(int locationId, string message);
}
