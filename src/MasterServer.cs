/*
 * Holds the CDN base URL and the current server Config as a scene singleton that other tasks reach
 * through Instance. Awake registers the instance and installs an all-default Config, so game and
 * patch servers read as disabled until DownloadConfigTask replaces it. OnDisable clears the static
 * reference; the next Instance access then searches the scene again and logs when nothing is
 * found.
 */
using UnityEngine;

public class MasterServer : MonoBehaviour
{
    public class Config
    {
        public bool enableGameServer;
        public string gameServer;
        public int gameServerPort;

        public bool enablePatchServer;
        /// <summary>
        /// Patch versions the server offers. CheckPatchTask uses the CDN only when its
        /// currentPatchVersion is listed here.
        /// </summary>
        public int[] patchVersions;
    }

    public string cdnUrl;

    private static MasterServer instance;
    internal Config currentConfig;

    #region Singleton
    public static MasterServer Instance
    {
        get
        {
            // Unity's overloaded ! treats a destroyed MasterServer as missing, so a stale
            // reference triggers a fresh search.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(MasterServer)) as MasterServer;

                if (!instance)
                {
                    Debug.Log("Can not find MasterServer instance");
                }
            }

            return instance;
        }
    }
    #endregion

    #region Unity Event

    protected void Awake()
    {
        instance = this;
        currentConfig = new Config();
    }

    protected void OnDisable()
    {
        instance = null;
    }
    #endregion
}
