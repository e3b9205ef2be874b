namespace Jalrenor.DataContracts.Curve;

/// <summary>Conversion factor to a unit of volume; an empty Density means none is set.</summary>
public class Density
{
    public Density()
    {
    }

    public Density(UnitOfMeasure unitOfVolume, double? factor)
    {
        UnitOfVolume = unitOfVolume;
        Factor = factor;
    }

    public UnitOfMeasure UnitOfVolume { get; init; }
    public double? Factor { get; init; }
}
