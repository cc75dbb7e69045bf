/*
 * Renders one fixed markup block stating that it comes from the SharedPages library; it takes no
 * parameters and keeps no state.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace SharedPages
{
    using Microsoft.AspNetCore.Components;

    public class Component1 : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, @"<div class=""my-component"" b-j37vfzagrn>
    This component is defined in the <strong b-j37vfzagrn>SharedPages</strong> library.
</div>");
        }
    }
}
