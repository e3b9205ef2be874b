using System.ComponentModel;
using System.Reflection;

namespace Jalrenor.Gui.Common.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// The text of the member's [Description], or the member name when it has none.
    /// </summary>
    public static string ToEnumDescription(this Enum value)
    {
        var member = value.GetType().GetField(value.ToString());
        return member?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
