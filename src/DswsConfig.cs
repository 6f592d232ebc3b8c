using System.Configuration;

namespace Minerex.Financial.Dsws.Security.Configuration
{
    /// <summary>
    /// DSWS settings, read once from the application's configuration file.
    /// </summary>
    public class DswsConfig
    {
        public static readonly DswsConfig DefaultInstance = new DswsConfig();

        public string Cluster { get; } = ConfigurationManager.AppSettings["dsws.cluster"];
    }
}
