/*
 * DLogin carries player and device fields, and DServer the IP and port that GameService connects
 * its game client to; three further classes are empty.
 */
namespace ZGC.Data.Login
{
    public class DLogin
    {
        public string PID { get; set; }
        public string DeviceModel { get; set; }
        public string OperatingSystem { get; set; }
        public string SystemMemorySize { get; set; }
        public string DeviceUID { get; set; }
        public string Platform { get; set; }
    }

    public class DCheckVersionResult { }

    public class DLoginUser { }

    public class DServer
    {
        public string IP { get; set; }
        public int Port { get; set; }
    }

    public class DCreatePlayer { }
}
