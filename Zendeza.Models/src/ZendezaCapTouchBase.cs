/*
 * Abstract device base subclass that adds no members of its own.
 */
namespace Zendeza.Models
{
    public abstract class ZendezaCapTouchBase : ZendezaDeviceBase
    {
    }
}
