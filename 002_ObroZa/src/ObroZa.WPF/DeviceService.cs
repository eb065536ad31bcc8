/*
 * Answers questions about the host by reading Linux system files and a few .NET runtime values.
 * DeviceId, IsDeviceRunningOnVm, ActiveScreens and IsLaptop go through ReadOrEmpty or directory
 * checks, so an absent file gives an empty string, false or zero. The drive methods parse
 * /proc/self/mountinfo into device number, mount point and source with Mounts. VolumeId then turns
 * a mount into a UUID by matching its source against the links in /dev/disk/by-uuid, and falls
 * back to the device number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using ObroZa.Contracts;

namespace ObroZa.WPF
{
    /// <summary>
    /// Reads this machine: its volumes, its firmware's vendor and its displays.
    /// </summary>
    public class DeviceService : IDeviceService
    {
        /// <summary>
        /// Lowercase substrings that are looked for in the lowercased firmware vendor and product
        /// name.
        /// </summary>
        private static readonly string[] Hypervisors = { "vmware", "virtualbox", "innotek", "qemu", "kvm", "xen", "bochs", "parallels", "hyper-v", "virtual machine" };

        public string DeviceId() => ReadOrEmpty("/etc/machine-id");

        /// <summary>
        /// The id of the volume that holds the file: its file system UUID where the system names one, else its device number.
        /// </summary>
        public string DriveId(string filePath) => VolumeId(Mounts().Where(m => IsUnder(Path.GetFullPath(filePath), m.MountPoint)).OrderByDescending(m => m.MountPoint.Length).First());

        /// <summary>
        /// Gives one id per distinct volume, so mounts that share a device and source collapse into
        /// one id.
        /// </summary>
        public List<string> DrivesId(string filePath = "") => Mounts().Select(VolumeId).Distinct().ToList();

        public bool IsDeviceRunningOnVm()
        {
            // Vendor and product are joined with a space before matching, so a hypervisor name in
            // either one counts.
            var firmware = (ReadOrEmpty("/sys/class/dmi/id/sys_vendor") + " " + ReadOrEmpty("/sys/class/dmi/id/product_name")).ToLowerInvariant();
            return Hypervisors.Any(firmware.Contains);
        }

        /// <summary>
        /// Counts subdirectories whose status file reads exactly "connected" once trimmed; a
        /// directory without a status file reads as empty and is not counted.
        /// </summary>
        public int ActiveScreens() => Directory.Exists("/sys/class/drm")
            ? Directory.GetDirectories("/sys/class/drm").Count(d => ReadOrEmpty(Path.Combine(d, "status")) == "connected")
            : 0;

        /// <summary>
        /// Counts as a laptop when any power supply named BAT* exists.
        /// </summary>
        public bool IsLaptop() => Directory.Exists("/sys/class/power_supply") && Directory.GetDirectories("/sys/class/power_supply", "BAT*").Any();

        public string DeviceInfo() => RuntimeInformation.OSDescription;

        public string DeviceType() => "Desktop";

        public string AppVersion() => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public string AppDirectory() => AppContext.BaseDirectory;

        /// <summary>
        /// LocalApplicationData is created if it is missing; the ObroZa folder under it is not
        /// created here.
        /// </summary>
        public string AppDbPath() => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ObroZa", "ObroZa.db");

        public bool HasInternetAccess() => NetworkInterface.GetIsNetworkAvailable();

        public int FreeTcpPort()
        {
            // Port 0 makes the system pick a free loopback port. The listener stops before
            // returning, so the port is free but not reserved for the caller.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Trim drops the trailing newline these system files end with.
        /// </summary>
        private static string ReadOrEmpty(string path) => File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;

        /// <summary>
        /// The added "/" keeps /home2 from counting as under /home.
        /// </summary>
        private static bool IsUnder(string path, string mountPoint) =>
            mountPoint == "/" || path == mountPoint || path.StartsWith(mountPoint + "/");

        /// <summary>
        /// The mounted volumes, from /proc/self/mountinfo: device number, mount point and source device.
        /// </summary>
        private static IEnumerable<(string Device, string MountPoint, string Source)> Mounts() =>
            File.ReadLines("/proc/self/mountinfo").Select(line => line.Split(' ')).Select(fields =>
                (fields[2], fields[4].Replace("\\040", " "), fields[Array.IndexOf(fields, "-") + 2]));

        /// <summary>
        /// Each by-uuid link's target is resolved against its own folder, then compared with the
        /// mount's source device. The link's file name is the UUID; without a match, the device
        /// number is used.
        /// </summary>
        private static string VolumeId((string Device, string MountPoint, string Source) mount)
        {
            const string byUuid = "/dev/disk/by-uuid";
            var uuid = Directory.Exists(byUuid)
                ? Directory.GetFiles(byUuid).FirstOrDefault(link => Path.GetFullPath(new FileInfo(link).LinkTarget ?? link, byUuid) == mount.Source)
                : null;
            return uuid != null ? Path.GetFileName(uuid) : mount.Device;
        }
    }
}
