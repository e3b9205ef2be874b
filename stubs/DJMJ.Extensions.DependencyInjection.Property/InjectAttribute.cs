// Stand-in for the DJMJ property injection library: marks a property the container sets after construction.
namespace Microsoft.Extensions.DependencyInjection
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
