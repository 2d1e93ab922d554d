// Stand-in for the Muneris SDK's device id: an install id made once per install and kept in a
// file beside the prefs, so that saves encrypted with it stay readable on the next start.
using System;
using System.IO;

namespace Muneris
{
    public class DeviceId
    {
        public string InstallId;
    }

    public class Muneris
    {
        public static DeviceId GetDeviceId()
        {
            string file = Path.Combine(Path.GetDirectoryName(UnityEngine.PlayerPrefs.path), "installid");
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            }
            DeviceId id = new DeviceId();
            id.InstallId = File.ReadAllText(file);
            return id;
        }
    }
}
