using Jalrenor.DataContracts.Configuration;

namespace Jalrenor.Tests.Support;

/// <summary>Points the program at the in-process backend stand-in.</summary>
public class TestConfigProvider(JalrenorConfiguration configuration) : IConfigProvider
{
    public JalrenorConfiguration Configuration { get; } = configuration;
}
