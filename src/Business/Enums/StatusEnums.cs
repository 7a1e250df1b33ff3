/*
 * The two category statuses; a category stores the byte value as its Status.
 */
namespace GALREVAN.BaseService.Business.Enums
{
    public enum StatusEnums : byte
    {
        Inactive = 0,
        Active = 1,
    }
}
