using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Cydevex.Extensions.EnumeratedType;

public static class EnumExtensions
{
    /// <summary>The <see cref="DisplayAttribute"/> name of the enum member, or null when it has none.</summary>
    public static string? GetDisplayName(this Enum value) =>
        value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static)?.GetCustomAttribute<DisplayAttribute>()?.GetName();
}
