/*
 * Serializable four-part version number that can also be built from a package version. Build and
 * Revision default to -1 when only major and minor, or nothing at all, are given. For example, new
 * DashboardVersion(2, 3) gives 2.3 with -1 for both.
 */
using System;
using Windows.ApplicationModel;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class DashboardVersion : ICloneable
{
    public DashboardVersion(int major, int minor, int build, int revision)
        : this(major, minor)
    {
        Build = build;
        Revision = revision;
    }

    public DashboardVersion(int major, int minor)
        : this()
    {
        Major = major;
        Minor = minor;
    }

    public DashboardVersion()
    {
        Build = -1;
        Revision = -1;
    }

    public DashboardVersion(PackageVersion version)
    {
        Major = version.Major;
        Minor = version.Minor;
        Build = version.Build;
        Revision = version.Revision;
    }

    public int Major { get; set; }

    public int Minor { get; set; }

    public int Build { get; set; }

    public int Revision { get; set; }

    public object Clone()
    {
        return new DashboardVersion(Major, Minor, Build, Revision);
    }
}
