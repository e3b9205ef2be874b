using System.Reflection;
using System.Runtime.CompilerServices;
using Windows.ApplicationModel;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Reads the package identity once. Without one (run from a build folder, or off Windows) the
/// version is the entry assembly's.
/// </summary>
public class PackageInfoProvider : IPackageInfoProvider
{
    public PackageInfoProvider()
    {
        try
        {
            PackageVersion = CurrentPackageVersion();
            IsNetworkDeployment = true;
        }
        catch (Exception)
        {
            var version = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version ?? new Version(0, 0);
            PackageVersion = new PackageVersion((ushort)version.Major, (ushort)version.Minor,
                                                (ushort)Math.Max(version.Build, 0), (ushort)Math.Max(version.Revision, 0));
        }

        PackageVersionString = $"{PackageVersion.Major}.{PackageVersion.Minor}.{PackageVersion.Build}.{PackageVersion.Revision}";
    }

    public bool IsNetworkDeployment { get; }

    public PackageVersion PackageVersion { get; }

    public string PackageVersionString { get; }

    /// <summary>
    /// Kept apart so that a failure to load the Windows runtime surfaces here, inside the try.
    /// Package.Current throws when the process has no package identity. Off Windows the Windows runtime is not touched:
    /// its half-made module would crash the process when finalized.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static PackageVersion CurrentPackageVersion() =>
        OperatingSystem.IsWindows() ? Package.Current.Id.Version : throw new PlatformNotSupportedException();
}
