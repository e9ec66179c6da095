// Stand-in for MyBox's [ButtonMethod]: an inspector button for a method, so here it does nothing.
using System;

namespace MyBox
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonMethodAttribute : Attribute
    {
    }
}
