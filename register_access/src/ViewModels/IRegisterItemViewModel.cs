/*
 * Describes one register entry: name, byte address and data, dirty flag, group, and read/write
 * permissions.
 */
namespace register_access.ViewModels
{
    public interface IRegisterItemViewModel
    {
        string Name { get; set; }
        byte Address { get; set; }
        byte Data { get; set; }
        bool IsDirty { get; set; }
        string GroupName { get; set; }
        bool CanWrite { get; set; }
        bool CanRead { get; set; }
    }
}
