// Stand-in for the NativeShare plugin's share sheet (a device feature): prints what would be shared.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Debug.Log("[share sheet] \"" + body + "\" with " + filePath + " (" + mimeType + ")");
    }
}
