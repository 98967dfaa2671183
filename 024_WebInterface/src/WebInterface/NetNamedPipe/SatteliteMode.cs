/*
 * Two modes with explicit values: Watch is 0, Update is 1.
 */
namespace WebInterface.NetNamedPipe
{
    public enum SatteliteMode : int
    {
        Watch = 0, Update = 1
    }
}
