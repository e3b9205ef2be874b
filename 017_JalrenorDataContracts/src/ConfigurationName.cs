namespace Jalrenor.DataContracts;

/// <summary>Names of dynamic configuration entries; compared by name with ConfigName strings.</summary>
public enum ConfigurationName
{
    AutoRoll,
    RollWindow
}
