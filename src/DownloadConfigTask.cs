/*
 * Downloads the server config JSON from the CDN and, when it parses, installs it as MasterServer's
 * currentConfig for later tasks such as the patch check and login. An HTTP error, an empty body or
 * a parse exception is only logged, leaving the existing config in place. Done and progress 1 are
 * set in every case, so later tasks still run, possibly on the default Config.
 */
using System;
using System.Collections;
using Gravity;
using UnityEngine;

public class DownloadConfigTask : MonoBehaviour, ITask
{
    /// <summary>
    /// Relative to MasterServer.cdnUrl; the two are joined with a single slash.
    /// </summary>
    public string configUri = "config/serverConfig.json";

    private float progress;
    private bool done;

    #region Properties

    public float Progress
    {
        get { return this.progress; }
    }

    public bool IsDone
    {
        get { return this.done; }
    }

    #endregion

    #region ITask

    public void StartTask()
    {
        StartCoroutine(this.DoWork());
    }
    #endregion

    /// <summary>
    /// GetCurrentMethod runs inside the static initializer here, so DeclaringType is this class and
    /// the logger is named after it.
    /// </summary>
    private static readonly Gravity.ILogger logger = new UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private IEnumerator DoWork()
    {
        string url = string.Format("{0}/{1}", MasterServer.Instance.cdnUrl, configUri);
        logger.Info("Download config from {0}", url);

        WWW www = new WWW(url);

        yield return www;

        // check for errors
        MasterServer.Config config = null;

        // The body is read only when WWW reports no error. All three failure branches below leave
        // config null.
        if (string.IsNullOrEmpty(www.error))
        {
            string text = www.text;
            if (string.IsNullOrEmpty(text))
            {
                logger.Warn("Invalid config.");
            }
            else
            {
                try
                {
                    config = JsonExtension.FromJson<MasterServer.Config>(text);
                }
                catch (Exception)
                {
                    logger.Error("Invalid config.");
                }
            }
        }
        else
        {
            logger.Warn("Failed to download config.");
        }

        // Disposed once the text has been read, before the config is applied.
        www.Dispose();

        if (config != null)
        {
            logger.Info("Download config success. config={0}", config.ToJson());
            MasterServer.Instance.currentConfig = config;
        }

        this.progress = 1f;
        this.done = true;
    }

}
