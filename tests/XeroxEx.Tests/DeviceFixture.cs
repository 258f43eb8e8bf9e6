/*
 * Runs the Python device script for the whole test collection and keeps every line it prints,
 * under a lock. Through Mark and Lines, tests read only the output printed after a given point.
 * Startup blocks until a ready line carries the snmpd process id, and Dispose needs that id.
 * DeviceTests resets the device before each test, and DeviceCollection binds the fixture to the
 * "Device" collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace XeroxEx.Tests
{
    /// <summary>Starts the device stand-in (stubs/device/device.py) once, and stops it and its snmpd by process id.</summary>
    public class DeviceFixture : IDisposable
    {
        public const string Address = "127.0.0.2";
        /// <summary>
        /// Contains the machine name, so expected output lines must be built from this same value.
        /// </summary>
        public static readonly string RegistrationName = "Fabrikam_QuaveVioUC_" + Environment.MachineName;

        readonly Process device;
        readonly List<string> output = new List<string>();
        /// <summary>
        /// Stays zero until the ready line arrives; while it is zero, Dispose kills only the
        /// script.
        /// </summary>
        int snmpdPid;

        public DeviceFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build output directory until one contains stubs/device/device.py;
            // the loop has no other exit.
            while (!File.Exists(Path.Combine(root, "stubs", "device", "device.py")))
            {
                // TrimEnd drops a trailing separator, so GetDirectoryName returns the parent
                // rather than the same directory.
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            ManualResetEventSlim ready = new ManualResetEventSlim();
            device = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "device", "device.py") + "\" " + Address)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The handler runs off the test thread, so the list is locked against Lines and Mark.
            device.OutputDataReceived += (sender, e) =>
            {
                // Null data marks the end of the output stream.
                if (e.Data == null)
                {
                    return;
                }
                lock (output)
                {
                    output.Add(e.Data);
                }
                // A line such as "ready (snmpd pid 4321)" sets snmpdPid to 4321 and releases the
                // wait below.
                Match match = Regex.Match(e.Data, @"ready \(snmpd pid (\d+)\)");
                if (match.Success)
                {
                    snmpdPid = int.Parse(match.Groups[1].Value);
                    ready.Set();
                }
            };
            device.BeginOutputReadLine();
            // Waits up to 60 seconds; on timeout the processes are stopped and the captured output
            // goes into the exception.
            if (!ready.Wait(60000))
            {
                Dispose();
                throw new InvalidOperationException("The device stand-in did not start: " + string.Join(Environment.NewLine, Lines()));
            }
        }

        /// <summary>Takes the application, accounting and authentication off the device.</summary>
        public void Reset()
        {
            PluginDriver driver = new PluginDriver(Address);
            // Each unregister must return its own code (104, 105, 106), or the test fails in its
            // constructor.
            Assert.Equal(104, driver.Perform("UnregisterApplication").Code);
            Assert.Equal(105, driver.Perform("UnregisterAccounting").Code);
            Assert.Equal(106, driver.Perform("UnregisterAuthentication").Code);
        }

        /// <summary>The lines the device has printed since the mark.</summary>
        public string[] Lines(int mark = 0)
        {
            lock (output)
            {
                // Skipping a count taken earlier by Mark leaves only the newer lines; the default
                // of 0 returns everything.
                return output.Skip(mark).ToArray();
            }
        }

        public int Mark()
        {
            lock (output)
            {
                return output.Count;
            }
        }

        public void Dispose()
        {
            if (snmpdPid != 0)
            {
                // snmpd runs as its own process, so it is killed by its id on top of the script.
                Process.GetProcessById(snmpdPid).Kill();
            }
            device.Kill();
            // Blocks until the script has exited, so the fixture is fully stopped when disposal
            // returns.
            device.WaitForExit();
        }
    }

    /// <summary>Tests against the device stand-in, each starting with nothing registered on it.</summary>
    [Collection("Device")]
    public abstract class DeviceTests
    {
        protected readonly DeviceFixture device;

        protected DeviceTests(DeviceFixture device)
        {
            this.device = device;
            // xUnit builds a new test class instance for each test, so this reset runs before
            // every test.
            device.Reset();
        }

        /// <summary>
        /// A new driver per call, so settings never carry over between calls; only device state
        /// does.
        /// </summary>
        protected static PluginDriver Driver(params string[] settings)
        {
            return new PluginDriver(DeviceFixture.Address, settings);
        }
    }

    /// <summary>
    /// Ties the "Device" name to the fixture: xUnit creates one DeviceFixture for every class in
    /// the collection and disposes it after the last.
    /// </summary>
    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }
}
