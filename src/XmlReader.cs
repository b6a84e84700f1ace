/*
 * Turns XML text assets from Resources into lists of plain structs for levels, endless scores,
 * item sets and skins. Each of the four readers loads the asset at the given path, parses it with
 * Mono's SecurityParser and walks only the direct children of the root. It keeps the elements
 * tagged "table", in document order, and copies their attributes into struct fields. Numeric
 * attributes go through int.Parse, so a missing or non-numeric value throws and the whole read
 * fails. A path that loads no TextAsset leaves text null, and the read fails at text.text.
 */
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;
using System;
public class XmlReader : MonoBehaviour {

    /// <summary>
    /// One "table" row of level settings; weights always holds 20 entries, with weight1 at index 0.
    /// </summary>
    public struct LevelData
    {
        public int level;
        public int targetCount;
        public int itemColorId;
        public int clearColorID;
        public int cylinderColorID;
        public int sum;
        public int[] weights;
    }
    /// <summary>
    /// weights holds 10 values, taken from the attributes score20 through score3000 in that order.
    /// </summary>
    public struct EndlessData
    {
        public int id;
        public int[] weights;
    }
    /// <summary>
    /// index comes from the element's level attribute; items holds item1 to item20 at indices 0 to
    /// 19.
    /// </summary>
    public struct ItemData
    {
        public int index;
        public int[] items;
    }
    /// <summary>
    /// String fields come out null when their attribute is absent, because
    /// SecurityElement.Attribute returns null for unknown names.
    /// </summary>
    public struct SkinData
    {
        public int SkinID;
        public string UnlockType;
        public int Price;
        public int UnlockConditions;
        public string SkinName;
        public string Description;
        public string SkinType;
        public string TaskFinish;
        public string UnlockStatus;
        public string NewItem;
    }
    /// <summary>
    /// Reads the skinData.xml file
    /// </summary>
    /// <returns>A list of  skinData</returns>
    public static List<SkinData> ReadSkinData(string path)
    {

        // Rows keep the order of the elements in the file.
        List<SkinData> skinDataList = new List<SkinData>();

        //将xml文件放在Resources目录下面可以读取
        TextAsset text = new TextAsset();
        text = Resources.Load(path) as TextAsset;
        SecurityParser mSecurityParser = new SecurityParser();//读取器
        mSecurityParser.LoadXml(text.text);
        foreach (SecurityElement item in mSecurityParser.ToXml().Children)
        {
            // Elements with other tags are skipped without error, and elements nested deeper are
            // never visited.
            if (item.Tag.Equals("table"))
            {
                // t is never new-initialised, so C# requires every field to be assigned before
                // Add; a field added to SkinData must be read here too or this will not compile.
                SkinData t;
                //读取属性
                t.SkinID = int.Parse(item.Attribute("SkinID"));
                t.UnlockType = item.Attribute("UnlockType");
                t.Price = int.Parse(item.Attribute("Price"));
                t.UnlockConditions = int.Parse(item.Attribute("UnlockConditions"));
                t.SkinName = item.Attribute("SkinName");
                t.Description = item.Attribute("Description");
                t.SkinType = item.Attribute("SkinType");
                t.TaskFinish = item.Attribute("TaskFinish");
                t.UnlockStatus = item.Attribute("UnlockStatus");
                t.NewItem = item.Attribute("NewItem");
                skinDataList.Add(t);
            }
        }
        Debug.Log("XmlReader:ReadSkinData is reading...");
        return skinDataList;

    }

    /// <summary>
    /// Reads the ItemData.xml file
    /// </summary>
    /// <returns>A list of  itemData</returns>

    public static List<ItemData> ReadItemData(string path)
    {

        List<ItemData> itemDataList = new List<ItemData>();

        //将xml文件放在Resources目录下面可以读取
        TextAsset text = new TextAsset();
        text = Resources.Load(path) as TextAsset;
        SecurityParser mSecurityParser = new SecurityParser();//读取器
        mSecurityParser.LoadXml(text.text);
        foreach (SecurityElement item in mSecurityParser.ToXml().Children)
        {
            if (item.Tag.Equals("table"))
            {
                ItemData t;
                //读取属性
                t.index = int.Parse(item.Attribute("level"));
                // The array size is fixed at 20, so an element missing any of item1 to item20
                // throws at that attribute.
                t.items = new int[20];
                t.items[0] = int.Parse(item.Attribute("item1"));
                t.items[1] = int.Parse(item.Attribute("item2"));
                t.items[2] = int.Parse(item.Attribute("item3"));
                t.items[3] = int.Parse(item.Attribute("item4"));
                t.items[4] = int.Parse(item.Attribute("item5"));
                t.items[5] = int.Parse(item.Attribute("item6"));
                t.items[6] = int.Parse(item.Attribute("item7"));
                t.items[7] = int.Parse(item.Attribute("item8"));
                t.items[8] = int.Parse(item.Attribute("item9"));
                t.items[9] = int.Parse(item.Attribute("item10"));
                t.items[10] = int.Parse(item.Attribute("item11"));
                t.items[11] = int.Parse(item.Attribute("item12"));
                t.items[12] = int.Parse(item.Attribute("item13"));
                t.items[13] = int.Parse(item.Attribute("item14"));
                t.items[14] = int.Parse(item.Attribute("item15"));
                t.items[15] = int.Parse(item.Attribute("item16"));
                t.items[16] = int.Parse(item.Attribute("item17"));
                t.items[17] = int.Parse(item.Attribute("item18"));
                t.items[18] = int.Parse(item.Attribute("item19"));
                t.items[19] = int.Parse(item.Attribute("item20"));
                itemDataList.Add(t);
            }
        }
        Debug.Log("XmlReader:ReadItemData is reading...");
        return itemDataList;

    }

    /// <summary>
    /// Reads the LevelData.xml file
    /// </summary>
    /// <returns>A list of  levelData</returns>
    public static List<LevelData> ReadLevelData(string path)
    {

        // Same load-and-filter steps as the readers above, with a different set of attributes.
        List<LevelData> levelDataList = new List<LevelData>();

        //将xml文件放在Resources目录下面可以读取
        TextAsset text = new TextAsset();
        text = Resources.Load(path) as TextAsset;
        SecurityParser mSecurityParser = new SecurityParser();//读取器
        mSecurityParser.LoadXml(text.text);
        foreach (SecurityElement item in mSecurityParser.ToXml().Children)
        {
            if (item.Tag.Equals("table"))
            {
                // As with SkinData, every field of t has to be assigned here before the struct can
                // be added.
                LevelData t;
                //读取属性
                t.level = int.Parse(item.Attribute("level"));
                t.targetCount = int.Parse(item.Attribute("targetCount"));
                t.itemColorId = int.Parse(item.Attribute("itemColorId"));
                t.clearColorID = int.Parse(item.Attribute("clearColorID"));
                t.cylinderColorID = int.Parse(item.Attribute("cylinderColorID"));
                // sum is copied as given and is not compared with the weights.
                t.sum = int.Parse(item.Attribute("sum"));
                // weight1 to weight20 fill indices 0 to 19; a row missing any of them throws.
                t.weights = new int[20];
                t.weights[0] = int.Parse(item.Attribute("weight1"));
                t.weights[1] = int.Parse(item.Attribute("weight2"));
                t.weights[2] = int.Parse(item.Attribute("weight3"));
                t.weights[3] = int.Parse(item.Attribute("weight4"));
                t.weights[4] = int.Parse(item.Attribute("weight5"));
                t.weights[5] = int.Parse(item.Attribute("weight6"));
                t.weights[6] = int.Parse(item.Attribute("weight7"));
                t.weights[7] = int.Parse(item.Attribute("weight8"));
                t.weights[8] = int.Parse(item.Attribute("weight9"));
                t.weights[9] = int.Parse(item.Attribute("weight10"));
                t.weights[10] = int.Parse(item.Attribute("weight11"));
                t.weights[11] = int.Parse(item.Attribute("weight12"));
                t.weights[12] = int.Parse(item.Attribute("weight13"));
                t.weights[13] = int.Parse(item.Attribute("weight14"));
                t.weights[14] = int.Parse(item.Attribute("weight15"));
                t.weights[15] = int.Parse(item.Attribute("weight16"));
                t.weights[16] = int.Parse(item.Attribute("weight17"));
                t.weights[17] = int.Parse(item.Attribute("weight18"));
                t.weights[18] = int.Parse(item.Attribute("weight19"));
                t.weights[19] = int.Parse(item.Attribute("weight20"));
                levelDataList.Add(t);
            }
        }
        Debug.Log("XmlReader:ReadLevelDatais reading...");
        return levelDataList;

    }

    /// <summary>
    /// Reads the EndlessData.xml file
    /// </summary>
    /// <returns>A list of  endlessData</returns>

    public static List<EndlessData> ReadEndlessData(string path)
    {

        List<EndlessData> endlessDataList = new List<EndlessData>();

        //将xml文件放在Resources目录下面可以读取
        TextAsset text = new TextAsset();
        text = Resources.Load(path) as TextAsset;
        SecurityParser mSecurityParser = new SecurityParser();//读取器
        mSecurityParser.LoadXml(text.text);
        foreach (SecurityElement item in mSecurityParser.ToXml().Children)
        {
            if (item.Tag.Equals("table"))
            {
                // Both fields must be set before Add, for the same definite-assignment reason.
                EndlessData t;
                //读取属性
                t.id = int.Parse(item.Attribute("id"));
                // Each index takes a fixed attribute name; for example weights[2] comes from
                // score100. The numbers in the names are never parsed.
                t.weights = new int[10];
                t.weights[0] = int.Parse(item.Attribute("score20"));
                t.weights[1] = int.Parse(item.Attribute("score50"));
                t.weights[2] = int.Parse(item.Attribute("score100"));
                t.weights[3] = int.Parse(item.Attribute("score180"));
                t.weights[4] = int.Parse(item.Attribute("score250"));
                t.weights[5] = int.Parse(item.Attribute("score350"));
                t.weights[6] = int.Parse(item.Attribute("score500"));
                t.weights[7] = int.Parse(item.Attribute("score800"));
                t.weights[8] = int.Parse(item.Attribute("score1500"));
                t.weights[9] = int.Parse(item.Attribute("score3000"));
                endlessDataList.Add(t);

            }
        }
        Debug.Log("XmlReader:ReadEndlessData is reading...");
        return endlessDataList;
    }
}
