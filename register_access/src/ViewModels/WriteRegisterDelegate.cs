/*
 * Register access callbacks; a true result makes an item clear its dirty flag.
 */
namespace register_access.ViewModels
{
    public delegate bool ReadRegisterDelegate(byte address, ref byte data);
    public delegate bool WriteRegisterDelegate(byte address, byte data);
}
