using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Common.Extensions;

public static class PropertyChangedExtensions
{
    /// <summary>
    /// Emits the source each time the named property raises PropertyChanged. Nothing is emitted
    /// on subscribe.
    /// </summary>
    public static IObservable<T> ObservePropertyChanged<T, TProperty>(this T source, Expression<Func<T, TProperty>> property)
        where T : INotifyPropertyChanged
    {
        var name = PropertyName(property.Body);
        return PropertyChanges(source).Where(propertyName => propertyName == name).Select(_ => source);
    }

    /// <summary>
    /// Emits the source each time the property of that name raises PropertyChanged.
    /// </summary>
    public static IObservable<T> ObservePropertyChanged<T>(this T source, string propertyName)
        where T : INotifyPropertyChanged
    {
        return PropertyChanges(source).Where(name => name == propertyName).Select(_ => source);
    }

    /// <summary>
    /// Emits the source each time any of the named properties raises PropertyChanged.
    /// </summary>
    public static IObservable<T> ObservePropertiesChanged<T>(this T source, params Expression<Func<T, object>>[] properties)
        where T : INotifyPropertyChanged
    {
        var names = properties.Select(p => PropertyName(p.Body)).ToHashSet();
        return PropertyChanges(source).Where(propertyName => propertyName != null && names.Contains(propertyName)).Select(_ => source);
    }

    private static IObservable<string?> PropertyChanges<T>(T source) where T : INotifyPropertyChanged
    {
        return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                             h => source.PropertyChanged += h,
                             h => source.PropertyChanged -= h)
                         .Select(e => e.EventArgs.PropertyName);
    }

    /// <summary>
    /// Value-type properties reach an object-typed lambda wrapped in a Convert node.
    /// </summary>
    private static string PropertyName(Expression body)
    {
        if (body is UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked } unary)
            body = unary.Operand;

        return body is MemberExpression member
            ? member.Member.Name
            : throw new ArgumentException($"Expression '{body}' does not name a property");
    }
}
