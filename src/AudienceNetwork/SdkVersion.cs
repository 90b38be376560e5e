/*
 * Exposes the SDK build version as a fixed string, "5.1.0".
 */
namespace AudienceNetwork
{
    public class SdkVersion
    {
        public static string Build { get { return "5.1.0"; } }
    }
}
