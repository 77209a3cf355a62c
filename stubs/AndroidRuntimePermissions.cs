// Plain stand-in for the AndroidRuntimePermissions plugin: it keeps each permission requested.
using System.Collections.Generic;

public static class AndroidRuntimePermissions
{
	public static readonly List<string> requested = new List<string>();

	public static void RequestPermission(string permission)
	{
		requested.Add(permission);
	}
}
