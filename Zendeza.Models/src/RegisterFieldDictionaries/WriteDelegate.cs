/*
 * Register write callback that takes an address and a byte, and reports success.
 */
namespace Zendeza.Models.RegisterFieldDictionaries
{
    public delegate bool WriteDelegate(byte address, byte data);
}
