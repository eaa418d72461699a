// Stand-in for the MTA remote-config SDK: a custom property is the remote value where one is set,
// else the caller's default.
using System.Collections.Generic;

public class MTAAPI
{
    private static MTAAPI instance;

    /// <summary>The remote values; none are set unless the host or a test puts them here.</summary>
    public readonly Dictionary<string, string> remoteProperties = new Dictionary<string, string>();

    public static MTAAPI getInstance()
    {
        if (instance == null)
            instance = new MTAAPI();
        return instance;
    }

    public string GetCustomProperty(string key, string defaultValue)
    {
        string value;
        return remoteProperties.TryGetValue(key, out value) ? value : defaultValue;
    }
}
