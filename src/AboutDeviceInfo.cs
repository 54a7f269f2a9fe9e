/*
 * Holds one device title and version string pair, set together by AddDeviceInfo after
 * construction.
 */
namespace ViewCreatorPro
{
    public class AboutDeviceInfo
    {
        public string ad_title;
        public string ad_version;

        public AboutDeviceInfo()
        {
        }

        public void AddDeviceInfo(string title, string version)
        {
            this.ad_title = title;
            this.ad_version = version;
        }
    }
}
