/*
 * Two enums in separate namespaces, each Male (0), then Female (1).
 */
namespace SharedPages.Models.Enums
{
    public enum GenderEnum
    {
        Male,
        Female
    }
}

namespace SharedPages.Models
{
    public enum GenderCodeEnum
    {
        Male,
        Female
    }
}
