/*
 * Loads data objects from text assets under the Resources "Data" folder and caches each one by its
 * path. Load checks the cache first. On a miss it calls LoadData, then LoadFromResources, which
 * reads the asset and passes it to Deserialize (JSON or BSON, chosen by fileFormat), and then
 * unloads the asset. PreLoad deserializes an asset the caller already holds and writes it into the
 * same cache. Callers reach the single shared instance through Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Converters;
using UnityEngine;

using Object = UnityEngine.Object;


public class DataManager
{
    public enum FileFormat
    {
        /// <summary>
        /// 以json格式进行序列化
        /// </summary>
        Json = 0,

        /// <summary>
        /// 以BSON格式进行序列化
        /// </summary>
        Bson = 1,

        /// <summary>
        /// 以自定义二进制序列化
        /// </summary>
        Binary = 2
    } //enum

    /// <summary>
    /// Keeps the single DataManager in a static readonly field, so the runtime's type
    /// initialization creates it exactly once.
    /// </summary>
    private class Nested
    {
        internal static readonly DataManager instance = new DataManager();
    }

    public static DataManager Instance
    {
        get
        {
            return Nested.instance;
        }
    }

    /// <summary>
    /// Selects the branch in Deserialize; Binary has no branch and makes every uncached load throw.
    /// </summary>
    public FileFormat fileFormat = FileFormat.Json; //读写方式

    /// <summary>
    /// Prefixed to every Load path, so Load("items") reads the Resources asset "Data/items".
    /// </summary>
    public const string BaseDirectory = "Data"; //数据存储位置
    //内置的StringEnum 方法可以保证你在类型中的枚举总是被写为字符串的形式，即便类型自身没有标注出转换器
    StringEnumConverter stringEnumConverter = new StringEnumConverter();

    //字典
    Dictionary<string, object> dataDictionary = new Dictionary<string, object>();

    #region public method

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="path"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public object Load(string path, Type type)
    {
        object o; 
        if (dataDictionary.ContainsKey(path))
        {
            o = dataDictionary[path];
            // Compares exact runtime types, so a cached instance of a subclass is rejected. A
            // cached null skips the check and is returned for any type.
            if (o != null && o.GetType() != type)
            {
                Debug.LogErrorFormat("Type not match, loaded={0}, expected={1}", o.GetType(), type);
                return null;
            }
            return o;                
        }

        //字典中不存在则直接读取
        o = LoadData(path, type);
        // A failed load is cached as null, so a later Load for that path returns null without
        // reloading.
        dataDictionary.Add(path, o);
        return o;
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public T Load<T>(string path)
    {
        // If T is a value type and the load yields null, unboxing null throws a
        // NullReferenceException.
        return (T)Load(path, typeof(T));
    }

    #endregion
    #region private method

    /// <summary>
    /// 从本地路径读取数据
    /// </summary>
    /// <param name="path">被读表格路径</param>
    /// <param name="type">该表格数据类型*Data</param>
    /// <returns>返回表格读取结果</returns>
    private object LoadData(string path, Type type)
    {
        return LoadFromResources(path, type);
    }

    /// <summary>
    /// 加载本地数据
    /// </summary>
    /// <param name="path"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private object LoadFromResources(string path, Type type)
    {
        string newPath = string.Format("{0}/{1}", BaseDirectory, path);
        Debug.Log("Resources.Load1" + newPath);
        TextAsset asset = Resources.Load<TextAsset>(newPath);

        if (asset == null)
        {
            Debug.LogErrorFormat("File {0} is not found.", newPath);
            return null;
        }

        object data = Deserialize(asset, type);
        // Runs only after Deserialize has built a separate object from the asset's text or bytes.
        Resources.UnloadAsset(asset);
        return data;
    }

    /// <summary>
    /// 数据预先加载
    /// </summary>
    /// <param name="path"></param>
    /// <param name="type"></param>
    /// <param name="asset"></param>
    public void PreLoad(string path, Type type, TextAsset asset)
    {
        object data = Deserialize(asset, type);
        if (dataDictionary.ContainsKey(path))
        {
            Debug.LogWarningFormat("Replace data {0}", path);
        }
        // Uses the indexer rather than Add, so a duplicate path overwrites the cached entry (after
        // the warning) instead of throwing.
        dataDictionary[path] = data;
    }

    private object Deserialize(TextAsset asset, Type type)
    {
        object data = null;
        if (fileFormat == FileFormat.Json)
        {
            // 将json格式的反序列化TextAsset
            data = JsonConvert.DeserializeObject(asset.text, type, stringEnumConverter);
        }
        else if (fileFormat == FileFormat.Bson)
        {
            using (var ms = new MemoryStream(asset.bytes))
            using (var reader = new BsonReader(ms))
            {
                var serializer = new JsonSerializer();
                data = serializer.Deserialize(reader, type);
            }
        }
        else
        {
            // Load does not catch this, so the exception propagates and no cache entry is added
            // for the path.
            throw new ApplicationException("Unsupported FileFormat");
        }
        return data;
    }
    #endregion
} //class
