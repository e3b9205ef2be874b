using Windows.ApplicationModel;

namespace Jalrenor.Gui.Common.Services;

public interface IPackageInfoProvider
{
    /// <summary>
    /// True when the app runs from an installed package, which can be updated.
    /// </summary>
    bool IsNetworkDeployment { get; }

    PackageVersion PackageVersion { get; }

    /// <summary>
    /// "Major.Minor.Build.Revision".
    /// </summary>
    string PackageVersionString { get; }
}
