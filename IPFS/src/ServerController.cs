/*
 * Keeps device and app details in public string fields that start empty, and formats them on
 * demand as a URL query fragment or as a brace-wrapped key list. Callers fill the fields on the
 * shared instance before asking for either form.
 */
using System;

namespace IPFS
{
    public class ServerController
    {
        private static ServerController instance;
        public string deviceToken = "";
        public string deviceType = "";
        public string deviceManufacture = "";
        public string deviceOSVersion = "";
        public string deviceCarrier = "";
        public string appVersion = "";
        private static object sync = new object();

        public ServerController()
        {
        }

        public static ServerController Instance
        {
            get {
                // The check and the creation both run under the lock, so concurrent first reads
                // create only one instance.
                lock (sync){
                    if (instance == null){
                        instance = new ServerController();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// The prefix goes in unchanged, for example "?" or "&amp;". Field values are not
        /// URL-encoded.
        /// </summary>
        public string getDeviceInfoQueryString(string prefix) {
            return String.Format ("{0}deviceToken={1}&deviceType={2}&deviceManufacture={3}&deviceOSVersion={4}&deviceCarrier={5}&appVersion={6}", prefix, deviceToken, deviceType, deviceManufacture, deviceOSVersion, deviceCarrier, appVersion);
        }

        public string getDeviceInfoJSON() {
            // The braces go in as arguments because literal braces in a format string would need
            // escaping. With deviceToken "t1" and the other fields empty, the result begins
            // {'deviceToken'='t1','deviceType'='',...
            return String.Format ("{0}'deviceToken'='{1}','deviceType'='{2}','deviceManufacture'='{3}','deviceOSVersion'='{4}','deviceCarrier'='{5}','appVersion'='{6}'{7}", 
                                    "{", deviceToken, deviceType, deviceManufacture, deviceOSVersion, deviceCarrier, appVersion, "}");
        }
    }
}
