// Stand-in for the AssetBundle Manager: bundles are art and not here, so initialising yields an empty manifest and an asset request gives the matching file under Resources (bundle folder/asset name) or a blank placeholder.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    public class AssetBundleManifest : Object
    {
    }

    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current => null;
        public bool MoveNext() => !IsDone();
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        protected Object asset;
        public AssetBundleLoadAssetOperation(Object asset) { this.asset = asset; }
        /// <summary>
        /// Done at once, because the asset is found when the operation is created; the AssetBundle
        /// Manager's operations finish only after their bundle has been downloaded and loaded.
        /// </summary>
        public override bool IsDone() => true;
        public T GetAsset<T>() where T : Object => asset as T;
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
    {
        public AssetBundleLoadManifestOperation(Object manifest) : base(manifest) { }
    }

    public static class AssetBundleManager
    {
        public enum LogMode { All, JustErrors }

        public static LogMode logMode = LogMode.All;
        public static AssetBundleManifest AssetBundleManifestObject { get; private set; }

        public static void Reset() { AssetBundleManifestObject = null; }
        /// <summary>
        /// The path is ignored here; in the AssetBundle Manager this call sets the base address
        /// that bundles are downloaded from.
        /// </summary>
        public static void SetSourceAssetBundleURL(string absolutePath) { }
        public static void SetDevelopmentAssetBundleServer() => SetSourceAssetBundleURL("http://127.0.0.1:7888/");

        public static AssetBundleLoadManifestOperation Initialize()
        {
            AssetBundleManifestObject = new AssetBundleManifest { name = "AssetBundleManifest" };
            return new AssetBundleLoadManifestOperation(AssetBundleManifestObject);
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            if (logMode == LogMode.All) Debug.Log("Loading " + assetName + " from " + assetBundleName + " bundle");
            return new AssetBundleLoadAssetOperation(FindInResources(assetBundleName, assetName, type) ?? Resources.Placeholder(type, assetName));
        }

        // The bundle name is a lowercased folder, so the file is looked up under Resources ignoring case.
        static Object FindInResources(string bundle, string asset, Type type)
        {
            string dir = Resources.Root;
            foreach (var part in bundle.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileNameWithoutExtension(asset);
            var file = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), asset, StringComparison.OrdinalIgnoreCase))
                ?? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            string rel = Path.GetRelativePath(Resources.Root, Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)));
            return Resources.Load(rel.Replace('\\', '/'), type);
        }
    }
}
