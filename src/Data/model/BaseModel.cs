/*
 * Base class for models whose static flag is shared by every instance and subclass.
 */
using Microsoft.AspNetCore.Components;

namespace SharedPages.Data.model
{
    public class BaseModel
    {
        public BaseModel()
        {
        }

        [Parameter]
        public static bool NotIsUnitTest { get; set; } = true;
    }
}
