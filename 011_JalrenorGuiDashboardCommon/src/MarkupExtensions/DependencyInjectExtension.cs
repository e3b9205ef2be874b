using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace Jalrenor.Gui.Dashboard.Common.MarkupExtensions;

/// <summary>
/// Lets XAML take an instance from the application's container, e.g.
/// {common:DependencyInject {x:Type view:ConnectionStartupStateView}}. The application sets
/// Resolver once the container is built.
/// </summary>
[ExcludeFromCodeCoverage]
[MarkupExtensionReturnType(typeof(object))]
public class DependencyInjectExtension : MarkupExtension
{
    public static Func<Type, object> Resolver { get; set; } = null!;

    public DependencyInjectExtension()
    {
    }

    public DependencyInjectExtension(Type type)
    {
        Type = type;
    }

    [ConstructorArgument("type")]
    public Type Type { get; set; } = null!;

    public override object ProvideValue(IServiceProvider serviceProvider) => Resolver(Type);
}
