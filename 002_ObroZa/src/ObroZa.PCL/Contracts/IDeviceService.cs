/*
 * Declares host queries: device and drive identifiers, virtual-machine, screen-count, laptop and
 * internet checks, app version and paths, and a free TCP port.
 */
using System.Collections.Generic;

namespace ObroZa.Contracts
{
    public interface IDeviceService
    {
        string DeviceId();

        string DriveId(string filePath);

        List<string> DrivesId(string filePath = "");

        bool IsDeviceRunningOnVm();

        int ActiveScreens();

        bool IsLaptop();

        string DeviceInfo();

        string DeviceType();

        string AppVersion();

        string AppDirectory();

        string AppDbPath();

        bool HasInternetAccess();

        int FreeTcpPort();
    }
}
