/*
 * Hands out one shared AppConfig, made once with the class, whose version starts at "1.0".
 */
using UnityEngine;

public class AppConfigController : MonoBehaviour
{
    public class AppConfig
    {
        public string version = "1.0";
    }

    private static AppConfig _currentAppConfig = new AppConfig();

    public static AppConfig GetCurrentAppConfig()
    {
        return _currentAppConfig;
    }
}
