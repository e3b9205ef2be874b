/*
 * Gives read access to the loaded JalrenorConfiguration.
 */
namespace Jalrenor.DataContracts.Configuration;

public interface IConfigProvider
{
    JalrenorConfiguration Configuration { get; }
}
