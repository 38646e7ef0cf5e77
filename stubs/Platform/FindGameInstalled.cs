// Stands in for the native FindGameInstalled helper (asks the phone whether a package is installed).
using System.Collections.Generic;

/// <summary>No package is installed unless a test adds it to InstalledPackages.</summary>
public static class FindGameInstalled
{
	public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

	public static bool IsAppInstalled(string packageName)
	{
		return InstalledPackages.Contains(packageName);
	}
}
