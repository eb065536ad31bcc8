/*
 * Lists navigation stacks by fixed value: Main, plus error, virtual-machine, dual-display and
 * expired-product states.
 */
namespace ObroZa.Enums
{
    public enum ENavigationStacks
    {
        Main = 0,
        Error = 1,
        DeviceRunningOnVm = 2,
        DualDisplayDetected = 3,
        ProductExpired = 4
    }
}
