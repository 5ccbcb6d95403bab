using System;
using System.Collections.Generic;
using System.IO;
using Selledor.Util;

namespace SelleDor.Utils.Remoting
{
    /// <summary>
    /// The servers the user has worked with, kept for the user in BaselineServers.xml under the
    /// application data folder (Selledor/Baseline). A new instance reads the file; Save writes it.
    /// </summary>
    public class BaselineServerSettings
    {
        private List<BaselineServer> servers;

        public BaselineServerSettings()
        {
            servers = File.Exists(FileName)
                ? Serialization.DeserializeFromFile<List<BaselineServer>>(FileName)
                : new List<BaselineServer>();
        }

        public static string FileName
        {
            get
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Path.Combine("Selledor", "Baseline")), "BaselineServers.xml");
            }
        }

        public IList<BaselineServer> Servers
        {
            get { return servers; }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            Serialization.SerializeToFile(servers, FileName);
        }
    }
}
