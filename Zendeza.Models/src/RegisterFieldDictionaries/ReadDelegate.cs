/*
 * Register read callback that fills data by reference and reports success.
 */
namespace Zendeza.Models.RegisterFieldDictionaries
{
    public delegate bool ReadDelegate(byte address, ref byte data);
}
