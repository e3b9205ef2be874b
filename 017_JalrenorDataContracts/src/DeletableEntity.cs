namespace Jalrenor.DataContracts;

/// <summary>An entity the admin screens edit; Status says whether the server deleted it.</summary>
public abstract class DeletableEntity
{
    public EntityStatus Status { get; init; }
}
