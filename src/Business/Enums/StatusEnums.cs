namespace GALREVAN.BaseService.Business.Enums
{
    /// <summary>
    /// Status of a category
    /// </summary>
    public enum StatusEnums : byte
    {
        Inactive = 0,
        Active = 1,
    }
}
