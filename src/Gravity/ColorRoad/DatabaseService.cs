/*
 * Keeps the player, inventory, state and version documents plus a metadata document in memory, and
 * mirrors each one to its own encrypted file under the persistent data path. Load either reads the
 * files, sending an older save version through UpgradeSave, or falls back to bundled new-user data
 * and marks all four documents for writing. The Update overloads only raise a dirty flag and call
 * DoWork on the worker. The worker's job, SaveDocuments, writes each flagged file, bumps that
 * document's counter in the metadata and rewrites the metadata file. CreateDocumentPackage turns
 * the in-memory documents into JSON with hashes and those counters for cloud sync.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Converters;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Gravity.ColorRoad
{
    /// <summary>
    ///     游戏存档数据库
    /// </summary>
    public class DatabaseService
    {
        private NewUserData newUserData;
        internal Player playerDoc;
        internal Inventory inventoryDoc;
        internal State stateDoc;
        internal Version versionDoc;
        internal Metadata metadataDoc;

        /// <summary>
        /// Dirty flags. The Update overloads and UpdateAll set them, and SaveDocuments clears each
        /// one just before writing its file, so a flag raised during that write stays set for the
        /// next SaveDocuments call.
        /// </summary>
        private bool savePlayer = false,
            saveInventory = false,
            saveState = false,
            saveVersion = false;

        /// <summary>
        /// Built with SaveDocuments as its job. Every Update overload calls DoWork, the constructor
        /// starts the worker and Shutdown stops it.
        /// </summary>
        private WorkerThread worker;

        private EncryptionService encryptionService;
        private StringEnumConverter enumConverter;
        private GameSaveManager gameSaveManager;
        private Stopwatch sw;
        private readonly object saveLock = new object();

        private bool enableDebug = false;

        public readonly string PlayerDocPath;
        public readonly string InventoryDocPath;
        public readonly string StateDocPath;
        public readonly string VersionDocPath;
        public readonly string MetadataDocPath;

        /// <summary>
        /// Lazy singleton: the empty static constructor in Nested keeps the runtime from
        /// initialising instance early, so the service and its worker are created on the first read
        /// of Instance.
        /// </summary>
        public static DatabaseService Instance => Nested.instance;

        private class Nested
        {
            static Nested()
            {
            }

            internal static readonly DatabaseService instance = new DatabaseService();
        }

        /// <summary>
        /// encryptionService is read only once, here, so an EncryptionService must already exist in
        /// the scene when Instance is first used; otherwise the field stays null for the life of
        /// the singleton.
        /// </summary>
        private DatabaseService()
        {
            PlayerDocPath = $"{Application.persistentDataPath}/{"Player.json"}";
            InventoryDocPath = $"{Application.persistentDataPath}/{"Inventory.json"}";
            StateDocPath = $"{Application.persistentDataPath}/{"State.json"}";
            VersionDocPath = $"{Application.persistentDataPath}/{"Version.json"}";
            MetadataDocPath = $"{Application.persistentDataPath}/{"Metadata.json"}";

            enumConverter = new StringEnumConverter();
            gameSaveManager = new GameSaveManager();
            encryptionService = EncryptionService.Instance;
            sw = new Stopwatch();
            worker = new WorkerThread(SaveDocuments);
            worker.Start();
        }

        public void Shutdown()
        {
            worker.Stop();
        }

        /// <summary>
        /// Returns true when new-user data replaced the save and false when the files loaded.
        /// Example: with State.json missing, VerifyFile fails, the bundled "Local/NewUserData"
        /// resource supplies all four documents, a fresh Metadata restarts the counters, and the
        /// four Update calls queue every file for writing.
        /// </summary>
        public bool Load()
        {
            var loadNewUser = true;
            if (VerifyFile())
            {
                if (LoadData())
                {
                    loadNewUser = false;
                }
                else
                {
                    if (enableDebug)
                        Debug.LogFormat("Load data failed");
                }
            }

            if (loadNewUser)
            {
                if (enableDebug)
                    Debug.Log("Create new save files.");
                newUserData = DataManager.Instance.Load<NewUserData>("Local/NewUserData");
                versionDoc = newUserData.version;
                playerDoc = newUserData.player;
                inventoryDoc = newUserData.inventory;
                stateDoc = newUserData.state;

                metadataDoc = new Metadata();

                Update(versionDoc);
                Update(playerDoc);
                Update(inventoryDoc);
                Update(stateDoc);
            }

            return loadNewUser;
        }

        /// <summary>
        /// Checks only that the four document files exist; whether their contents decrypt and parse
        /// is decided by LoadData.
        /// </summary>
        private bool VerifyFile()
        {
            if (!File.Exists(VersionDocPath))
            {
                if (enableDebug)
                    Debug.LogFormat("File {0} not exist", VersionDocPath);
                return false;
            }

            if (!File.Exists(PlayerDocPath))
            {
                if (enableDebug)
                    Debug.LogFormat("File {0} not exist", PlayerDocPath);
                return false;
            }

            if (!File.Exists(InventoryDocPath))
            {
                if (enableDebug)
                    Debug.LogFormat("File {0} not exist", InventoryDocPath);
                return false;
            }

            if (!File.Exists(StateDocPath))
            {
                if (enableDebug)
                    Debug.LogFormat("File {0} not exist", StateDocPath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the version document first. Any saveVersion other than "1.0.0" hands the result to
        /// UpgradeSave, and the other documents are not read here. Any exception while reading is
        /// logged and returned as false, which sends Load to the new-user branch.
        /// </summary>
        private bool LoadData()
        {
            try
            {
                versionDoc = LoadFromJson<Version>(VersionDocPath);
                if (versionDoc == null)
                    return false;
                if (versionDoc.saveVersion != "1.0.0")
                {
                    return UpgradeSave();
                }

                playerDoc = LoadFromJson<Player>(PlayerDocPath);
                inventoryDoc = LoadFromJson<Inventory>(InventoryDocPath);
                stateDoc = LoadFromJson<State>(StateDocPath);
                metadataDoc = LoadFromJson<Metadata>(MetadataDocPath);

                if (playerDoc == null || inventoryDoc == null || stateDoc == null || metadataDoc == null)
                    return false;
            }
            catch (Exception)
            {
                Debug.LogWarning("Save file corrupted");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tries the main file, then its underscore backup, and returns default (null for reference
        /// types) when both are missing or load as null. An exception from the main file is not
        /// caught here, so the backup is tried only when the main load returns null.
        /// </summary>
        public T LoadFromJson<T>(string path)
        {
            var obj = TryLoadFromJson<T>(path);
            if (obj != null)
            {
                return obj;
            }

            // 如果出错， 尝试加载备份文件
            var backupPath = GetBackupPath(path);
            obj = TryLoadFromJson<T>(backupPath);
            if (obj != null)
            {
                return obj;
            }

            return default(T);
        }

        private T TryLoadFromJson<T>(string path)
        {
            if (!File.Exists(path))
            {
                return default(T);
            }

            return SaveHelper.Load<T>(path, encryptionService);
        }

        /// <summary>
        /// Copies the current file over its backup before writing, so the backup holds the content
        /// from just before this write. The first write of a file creates no backup.
        /// </summary>
        public void SaveToJson(object obj, string path)
        {
            if (File.Exists(path))
            {
                // 保存之前先备份到文件中
                var backupPath = GetBackupPath(path);
                File.Copy(path, backupPath, true);
            }

            SaveHelper.Save(obj, path, encryptionService, enumConverter);
        }

        /// <summary>
        /// Example: ".../Player.json" becomes ".../_Player.json", always joined with a forward
        /// slash.
        /// </summary>
        private string GetBackupPath(string path)
        {
            return $"{Path.GetDirectoryName(path)}/_{Path.GetFileName(path)}";
        }

        /// <summary>
        /// Success depends on GameSaveManager.UpdateSave. On success the version is stamped "1.0.0"
        /// and all four documents are queued for writing, so the upgraded data reaches disk.
        /// </summary>
        private bool UpgradeSave()
        {
            if (enableDebug)
                Debug.LogFormat("UpgradeSave");
            if (!gameSaveManager.UpdateSave(versionDoc.saveVersion))
            {
                return false;
            }

            versionDoc.saveVersion = "1.0.0";
            Update(versionDoc);
            Update(playerDoc);
            Update(inventoryDoc);
            Update(stateDoc);

            return true;
        }

        /// <summary>
        /// Runs as the worker's job and, through UpdateAll, on the caller's thread. Each flag is
        /// cleared before its write, and the matching metadata counter rises by one after it. The
        /// metadata file is written on every call, even when no flag was set. Example: one
        /// Update(Player) before a pass writes Player.json, moves playerDocVersion from n to n+1
        /// and rewrites Metadata.json.
        /// </summary>
        private void SaveDocuments()
        {
            lock (saveLock)
            {
                if (enableDebug)
                {
                    sw.Reset();
                    sw.Start();
                }

                if (savePlayer)
                {
                    savePlayer = false;
                    SaveToJson(playerDoc, PlayerDocPath);
                    // The counter counts file writes, not Update calls: several Updates flagged before
                    // one pass give a single write and a single increment.
                    metadataDoc.playerDocVersion++;
                }

                if (saveInventory)
                {
                    saveInventory = false;
                    SaveToJson(inventoryDoc, InventoryDocPath);
                    metadataDoc.inventoryDocVersion++;
                }

                if (saveState)
                {
                    saveState = false;
                    SaveToJson(stateDoc, StateDocPath);
                    metadataDoc.stateDocVersion++;
                }

                if (saveVersion)
                {
                    saveVersion = false;
                    SaveToJson(versionDoc, VersionDocPath);
                    metadataDoc.versionDocVersion++;
                }

                SaveToJson(metadataDoc, MetadataDocPath);

                if (enableDebug)
                {
                    sw.Stop();
                    Debug.LogFormat("SaveDocuments cost: {0}ms", sw.Elapsed.TotalMilliseconds);
                }
            }
        }

        /// <summary>
        /// The doc argument is used only for the debug log, and SaveDocuments writes the playerDoc
        /// field. Callers must therefore change the object returned by FindPlayer rather than pass
        /// a different one; the same holds for the other overloads.
        /// </summary>
        public void Update(Player doc)
        {
            if (enableDebug)
                Debug.LogFormat("Update {0}", doc.GetType().Name);
            savePlayer = true;
            worker.DoWork();
        }

        public void Update(Inventory doc)
        {
            if (enableDebug)
                Debug.LogFormat("Update {0}", doc.GetType().Name);
            saveInventory = true;
            worker.DoWork();
        }

        public void Update(State doc)
        {
            if (enableDebug)
                Debug.LogFormat("Update {0}", doc.GetType().Name);
            saveState = true;
            worker.DoWork();
        }

        public void Update(Version doc)
        {
            if (enableDebug)
                Debug.LogFormat("Update {0}", doc.GetType().Name);
            saveVersion = true;
            worker.DoWork();
        }

        /// <summary>
        /// Sets all four flags and runs SaveDocuments directly on the calling thread instead of
        /// waking the worker, so every file is written before this returns.
        /// </summary>
        public void UpdateAll()
        {
            savePlayer = true;
            saveInventory = true;
            saveState = true;
            saveVersion = true;
            SaveDocuments();
        }

        public Player FindPlayer()
        {
            return playerDoc;
        }

        public Inventory FindInventory()
        {
            return inventoryDoc;
        }

        public State FindState()
        {
            return stateDoc;
        }

        /// <summary>
        /// Each document is serialised with its own ToJson, hashed with MD5 through HashUtility,
        /// and paired with its write counter from the metadata. The data comes from memory, so it
        /// can include changes not yet written to disk.
        /// </summary>
        public CloudDocumentPackage CreateDocumentPackage()
        {
            var package = new CloudDocumentPackage();

            var playerJson = playerDoc.ToJson();
            var serverPlayerHash = HashUtility.GetMD5Hash(playerJson);
            package.player.data = playerJson;
            package.player.hash = serverPlayerHash;
            package.player.docVersion = metadataDoc.playerDocVersion;
            
            var inventoryJson = inventoryDoc.ToJson();
            var inventoryHash = HashUtility.GetMD5Hash(inventoryJson);
            package.inventory.data = inventoryJson;
            package.inventory.hash = inventoryHash;
            package.inventory.docVersion = metadataDoc.inventoryDocVersion;
            
            var stateJson = stateDoc.ToJson();
            var stateHash = HashUtility.GetMD5Hash(stateJson);
            package.state.data = stateJson;
            package.state.hash = stateHash;
            package.state.docVersion = metadataDoc.stateDocVersion;
            
            var versionJson = versionDoc.ToJson();
            var versionHash = HashUtility.GetMD5Hash(versionJson);
            package.version.data = versionJson;
            package.version.hash = versionHash;
            package.version.docVersion = metadataDoc.versionDocVersion;

            return package;
        }
    }
}
