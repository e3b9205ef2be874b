namespace Jalrenor.Gui.Common;

/// <summary>
/// List item that wraps a data contract and shows it by <see cref="Name"/>.
/// </summary>
public abstract class EntityItem<T>
{
    protected T _model;

    protected EntityItem(T model)
    {
        _model = model;
    }

    public abstract string Name { get; }

    /// <summary>
    /// The wrapped data contract.
    /// </summary>
    public T Model() => _model;

    public override string ToString() => Name;
}
