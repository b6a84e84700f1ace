/*
 * Keeps the client save in step with the server by regularly building a fresh CloudDocumentPackage
 * and then uploading it whole (Full) or uploading JSON diffs of its four documents against the
 * last package the server accepted (Diff). A download reply calls Initialize, which stores the
 * server package and starts the worker. After that, Update ticks the timer, and each expiry queues
 * DoSyncToServer. Reply events from ClientNetworkService choose the next mode and promote
 * localPackage to serverPackage, so serverPackage, localPackage and syncMode are shared between
 * DoSyncToServer and those handlers.
 */
using System;
using System.IO.Compression;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using MoreLinq;
using LitJson;
using JsonDiffPatchDotNet;
using System.Diagnostics;

namespace Gravity.ColorRoad
{
    // 客户端和服务器端的存档同步服务
    // 当客户端确定服务器端为最新的情况下，分两种方式作为客户端向服务器端方向的同步手段
    // Full: 用DatabaseService得到客户端完整的CloudDocumentPackage，上传给服务器
    // Diff: 采用Json Diff方式，保存和服务器同版本的上次CloudDocumentPackage，本地通过DatabaseService得到最新的CloudDocumentPackage，
    // 比较两者的差异，得到CloudPatchPackage，将补丁上传服务器。
    // CloudDocumentPackage->CloudPatchPackage是Json Diff方式来做的，即在json string层级比较差异。

    public class CloudStorageService : MonoBehaviour
    {
        public enum SyncMode
        {
            Full,
            Diff,
        }


        /// <summary>
        /// Base that diffs are taken against; it is null after a failed download, which is paired
        /// with Full mode, where it is not read.
        /// </summary>
        CloudDocumentPackage serverPackage = null;
        /// <summary>
        /// Built anew by each DoSyncToServer; a success reply makes the most recently built package
        /// the new serverPackage.
        /// </summary>
        CloudDocumentPackage localPackage = null;

        JsonDiffPatch jdp = null;

        /// <summary>
        /// Any success reply switches to Diff; a failed sync reply switches back to Full, while a
        /// failed upload reply leaves the mode unchanged.
        /// </summary>
        SyncMode syncMode = SyncMode.Full;

        bool initialized = false;

        bool enableSync = false;

        public bool EnableSync
        {
            get { return enableSync; }
            set { enableSync = value; }
        }

        /// <summary>
        /// Passed to the Timer only in Awake, so a change made after Awake does not alter the
        /// period.
        /// </summary>
        public float syncPeriod = 60; //seconds to sync with server

        /// <summary>
        /// With the default 2, failed upload replies move uploadCounter from 0 to 1 and from 1 to
        /// 2, and the third failure in a row finds 2 &gt;= 2 and turns sync off; any successful
        /// upload resets the count.
        /// </summary>
        public int uploadRetry = 2;

        int uploadCounter = 0;

        /// <summary>
        /// When set, each DoSyncToServer run is timed with sw and logged with its mode and whether
        /// anything was sent.
        /// </summary>
        public bool enableDebug = true;



        WorkerThread worker;
        Timer timer;
        Stopwatch sw;

        private static CloudStorageService instance;

        public static CloudStorageService Instance
        {
            get
            {
                // Falls back to a scene search when Awake has not run or OnDisable cleared the
                // field; when no object exists it logs and returns null.
                if (!instance)
                {
                    instance = FindObjectOfType(typeof(CloudStorageService)) as CloudStorageService;
                    if (!instance)
                    {
                        UnityEngine.Debug.Log("Can not find CloudStorageService instance");
                    }
                }
                return instance;
            }
        }


        /// <summary>
        /// ClientNetworkService.Instance must already exist here because the three reply handlers
        /// are subscribed in Awake; the timer takes the syncPeriod value current at this point.
        /// </summary>
        void Awake() // OnAwake方法
        {
            instance = this;

            timer = new Timer(syncPeriod);
            ClientNetworkService.Instance.ReplyUploadCloudDocumentEvent += OnReplyUploadCloudDocument;
            ClientNetworkService.Instance.ReplySyncCloudDocumentEvent += OnReplySyncCloudDocument;
            ClientNetworkService.Instance.ReplyDownloadCloudDocumentEvent += OnReplyDownloadCloudDocument;

            jdp = new JsonDiffPatch();
            sw = new Stopwatch();
        }

        void Update()
        {
            // Nothing ticks before Initialize or while sync is disabled, so disabling sync pauses
            // the countdown instead of letting it run out.
            if (!initialized || !enableSync)
            {
                return;
            }

            timer.Update();
            if (timer.IsEnd)
            {
                timer.Reset();
                Sync();
            }
        }

        private void OnDisable()// OnDisable方法
        {
            instance = null;
        }

        /// <summary>
        /// Each call re-enables sync, even after upload retries turned it off, and creates and
        /// starts a new worker around DoSyncToServer.
        /// </summary>
        public void Initialize(CloudDocumentPackage serverPackage, SyncMode mode)
        {
            initialized = true;
            this.serverPackage = serverPackage;
            this.syncMode = mode;

            enableSync = true;

            worker = new WorkerThread(DoSyncToServer);

            worker.Start();
        }

        /// <summary>
        /// Must follow Initialize, since it stops the worker that Initialize created.
        /// </summary>
        public void Shutdown()
        {
            initialized = false;
            enableSync = false;
            this.serverPackage = null;
            localPackage = null;
            worker.Stop();

        }

        // Sync with server in the background thread, non-blocking
        public void Sync()
        {
            if (!initialized)
            {
                UnityEngine.Debug.LogError("CloudStorageService is not initialized.");
                return;
            }

            // Only queues DoSyncToServer on the worker; the outcome comes back later through the
            // reply handlers.
            worker.DoWork();
        }

        void OnReplySyncCloudDocument(CloudStorageResult result)
        {
            if (result != CloudStorageResult.Success)
            {
                // if sync failed once, change to full mode
                UnityEngine.Debug.LogErrorFormat("OnReplySyncCloudDocument, result={0}", result);
                syncMode = SyncMode.Full;
                return;
            }


            // if sync success, use local save as new server save
            serverPackage = localPackage;
            syncMode = SyncMode.Diff;
        }

        /// <summary>
        /// The server's document is the base of the diffs; without one, the first sync uploads the
        /// whole local package.
        /// </summary>
        void OnReplyDownloadCloudDocument(CloudStorageResult result, CloudDocumentPackage package)
        {
            if (result != CloudStorageResult.Success)
            {
                UnityEngine.Debug.LogFormat("OnReplyDownloadCloudDocument, result={0}", result);
                Initialize(null, SyncMode.Full);
                return;
            }

            Initialize(package, SyncMode.Diff);
        }

        void OnReplyUploadCloudDocument(CloudStorageResult result)
        {
            if (result != CloudStorageResult.Success)
            {
                UnityEngine.Debug.LogErrorFormat("OnReplyUploadCloudDocument, result={0}", result);

                if (uploadCounter >= uploadRetry)
                {
                    enableSync = false;
                    return;
                }

                ++uploadCounter;

                return;
            }
            else
            {
                uploadCounter = 0;
            }

            // if sync success, use local save as new server save
            syncMode = SyncMode.Diff;
            serverPackage = localPackage;
        }


        /// <summary>
        /// In Full mode the whole package is uploaded as is; in Diff mode a patch is sent only when
        /// CheckChanged finds a version change or a diff, and changed only feeds the debug log.
        /// </summary>
        void DoSyncToServer()
        {
            if (enableDebug)
            {
                sw.Reset();
                sw.Start();
            }

            


            localPackage = DatabaseService.Instance.CreateDocumentPackage();

            bool changed = true;
            if (syncMode == SyncMode.Full)
            {
                ClientNetworkService.Instance.ServerService.UploadCloudDocument(localPackage);
                
            }
            else
            {
                // CreatePatch also rewrites the data and hash of each changed document in
                // localPackage, so the package that later becomes serverPackage holds the patched
                // text.
                CloudPatchPackage package = CreatePatch();
                if (CheckChanged(package))
                {
                    ClientNetworkService.Instance.ServerService.SyncCloudDocument(package);
                }
                else
                {
                    changed = false;
                }
            }


            if (enableDebug)
            {
                sw.Stop();
                UnityEngine.Debug.LogFormat("SyncToServer, elapsed={0}ms, mode={1}, changed={2}", sw.Elapsed.TotalMilliseconds, syncMode, changed);
            }

           
        }


        /// <summary>
        /// Uses |= so that all four documents are checked; the package counts as changed if any one
        /// of them is.
        /// </summary>
        bool CheckChanged(CloudPatchPackage package)
        {
            bool changed = false;
            changed |= CheckChanged(package.player);
            changed |= CheckChanged(package.inventory);
            changed |= CheckChanged(package.state);
            changed |= CheckChanged(package.version);

            return changed;
        }

        /// <summary>
        /// Example: source and target versions 3 and 3 with a null diff give false; versions 3 and
        /// 4 give true even without a diff.
        /// </summary>
        bool CheckChanged(CloudPatch patch)
        {
            if (patch.sourceDocVersion != patch.targetDocVersion)
            {
                return true;
            }

            if (patch.diff != null)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Needs a non-null serverPackage, so it is reached only in Diff mode; each document is
        /// compared with its counterpart of the same kind.
        /// </summary>
        CloudPatchPackage CreatePatch()
        {
            CloudPatchPackage package = new CloudPatchPackage();


            CalculatePatch(serverPackage.player, localPackage.player, package.player);

            CalculatePatch(serverPackage.inventory, localPackage.inventory, package.inventory);

            CalculatePatch(serverPackage.state, localPackage.state, package.state);

            CalculatePatch(serverPackage.version, localPackage.version, package.version);




            return package;
        }

        /// <summary>
        /// Only CRLF pairs change: "a\r\nb" becomes "a\nb", while a lone \r is kept.
        /// </summary>
        public static string FormatString(string str)
        {
            // \r\n -> \n
            return str.Replace("\r\n", "\n");
        }

        /// <summary>
        /// Document versions are copied even when nothing differs; a null diff leaves patch.diff
        /// and patch.hash untouched.
        /// </summary>
        void CalculatePatch(CloudDocument source, CloudDocument target, CloudPatch patch)
        {
            patch.sourceDocVersion = source.docVersion;
            patch.targetDocVersion = target.docVersion;

            string diff = jdp.Diff(source.data, target.data);

            if (diff != null)
            {
                // The stored text is the base with the diff applied, not target.data itself, and
                // it is normalized before hashing, so target.data, target.hash and patch.hash all
                // describe the same string.
                string ss = jdp.Patch(source.data, diff);
                ss = FormatString(ss);
                string ss_md5 = HashUtility.GetMD5Hash(ss);

                target.data = ss;
                target.hash = ss_md5;

                patch.diff = diff;
                patch.hash = ss_md5;
            }
        }
    }

}
