/*
 * Holds the game's data tables, which are parsed from XML files that LoadTableData_Web downloads
 * as one zip archive and keeps as raw text in allFileData, keyed by file name. Nothing is parsed
 * at download time. Getters such as GetTableDataContainer look a TABLEKEY up in
 * mTableNameKeyTable, parse that file on first use and cache the result, while CheckItTable parses
 * every table in one pass. Each XML row becomes a dictionary from column name to text, keyed by
 * the text of the row's first element. Rows are stored one per key in mTableDataContainer, as
 * lists of rows sharing a key in mListDicContainer, or grouped further by a Group column in
 * mBoxDataContainer. InitTableKeyValue must fill the name map and LoadTableData_Web must finish
 * before the getters are used, or the parsers find no file text for a table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Valvivel;

public class csGameInfoManager : csSingleton<csGameInfoManager>
{
    /// <summary>
    /// Identifies each data table. Members take consecutive integer values from 0 in declaration
    /// order. TABLEKEY_END is not the last member, so its value is not a count of the tables.
    /// GetInfinityWaveInitInfoTableKey uses it as the "no table" result.
    /// </summary>
    public enum TABLEKEY
    {
        TABLEKEY_LanguageTable = 0,
        TABLEKEY_Hero_Script,
        TABLEKEY_Hero,
        TABLEKEY_Monster,
        TABLEKEY_Summons,
        TABLEKEY_LevelUpValue,
        TABLEKEY_Skill,
        TABLEKEY_Resist,
        TABLEKEY_Gress_Castle_Information,
        TABLEKEY_Gress_Castle_Appear,
        TABLEKEY_Gress_League_Appear,
        TABLEKEY_Gress_Base_Information,
        TABLEKEY_Gress_Base_Information1,
        TABLEKEY_Gress_Base_Appear,
        TABLEKEY_Gress_Base_Appear1,
        TABLEKEY_Gress_Castle_Box,
        TABLEKEY_Desert_Castle_Information,
        TABLEKEY_Desert_Castle_Appear,
        TABLEKEY_Desert_League_Appear,
        TABLEKEY_Desert_Base_Information,
        TABLEKEY_Desert_Base_Information1,
        TABLEKEY_Desert_Base_Information2,
        TABLEKEY_Desert_Base_Information3,
        TABLEKEY_Desert_Base_Appear,
        TABLEKEY_Desert_Base_Appear1,
        TABLEKEY_Desert_Base_Appear2,
        TABLEKEY_Desert_Base_Appear3,
        TABLEKEY_Desert_Castle_Box,
        TABLEKEY_Snowy_Castle_Information,
        TABLEKEY_Snowy_Castle_Appear,
        TABLEKEY_Snowy_League_Appear,
        TABLEKEY_Snowy_Base_Information,
        TABLEKEY_Snowy_Base_Information1,
        TABLEKEY_Snowy_Base_Information2,
        TABLEKEY_Snowy_Base_Appear,
        TABLEKEY_Snowy_Base_Appear1,
        TABLEKEY_Snowy_Base_Appear2,
        TABLEKEY_Snowy_Castle_Box,
        TABLEKEY_Lava_Castle_Information,
        TABLEKEY_Lava_Castle_Appear,
        TABLEKEY_Lava_League_Appear,
        TABLEKEY_Lava_Base_Information,
        TABLEKEY_Lava_Base_Information1,
        TABLEKEY_Lava_Base_Information2,
        TABLEKEY_Lava_Base_Appear,
        TABLEKEY_Lava_Base_Appear1,
        TABLEKEY_Lava_Base_Appear2,
        TABLEKEY_Lava_Castle_Box,
        TABLEKEY_Fantasy_Castle_Information,
        TABLEKEY_Fantasy_Castle_Appear,
        TABLEKEY_Fantasy_League_Appear,
        TABLEKEY_Fantasy_Base_Information,
        TABLEKEY_Fantasy_Base_Information1,
        TABLEKEY_Fantasy_Base_Appear,
        TABLEKEY_Fantasy_Base_Appear1,
        TABLEKEY_Fantasy_Castle_Box,
        TABLEKEY_Animation_Key,
        TABLEKEY_Spell_Card,
        TABLEKEY_Spell_Card_Rein,
        TABLEKEY_Building,
        TABLEKEY_Building_Function,
        TABLEKEY_Building_Function_Upgrade,
        TABLEKEY_Building_Upgrade,
        TABLEKEY_Hero_Advan,
        TABLEKEY_Equip,
        TABLEKEY_Equip_Advan,
        TABLEKEY_Initializing_Equip,
        TABLEKEY_Consumption_Item,
        TABLEKEY_Hero_Rein,
        TABLEKEY_Hero_LvUp,
        TABLEKEY_Box_Slot_price,
        TABLEKEY_Equip_Rein,
        TABLEKEY_Buff,
        TABLEKEY_Buff_Effect,
        TABLEKEY_Box_Components,
        TABLEKEY_Initializing_Spell_Card,
        TABLEKEY_QuestInfo,
        TABLEKEY_ShopItemInfo,
        TABLEKEY_Hero_Pub,
        TABLEKEY_Loading_Text,
        TABLEKEY_Tip_Text,
        TABLEKEY_Movie_00_Caption,
        TABLEKEY_Movie_01_Caption,
        TABLEKEY_Movie_02_Caption,
        TABLEKEY_Area_LeaguePoint,
        TABLEKEY_Buff_Card,
        TABLEKEY_MissionInfo,
        TABLEKEY_LegacyInfo,
        TABLEKEY_Hero_Combi,
        TABLEKEY_Castle_level,
        TABLEKEY_REWARD_ETCINFO,
        /// <summary>
        /// Members after this one still get higher values (TABLEKEY_Story is one more than
        /// TABLEKEY_END), so loops bounded by TABLEKEY_END would skip them.
        /// </summary>
        TABLEKEY_END,
        TABLEKEY_Story,
        TABLEKEY_PayBack,
        TABLEKEY_Legend_Quest,
        TABLEKEY_Bonus,
        TABLEKEY_Statue,
        TABLEKEY_League_Def,
        TABLEKEY_Avatar,
        TABLEKEY_Exam_Information,
        TABLEKEY_Exam_Appear,
        TABLEKEY_Hero_SuperLv,
        TABLEKEY_Attribute,
    }

    /// <summary>
    /// Set to true only at the very end of LoadTableData_Web, after every XML file's text is in
    /// allFileData. Later calls to LoadTableData_Web check it and stop before downloading again.
    /// </summary>
    public bool mIsDataLoadComplete = false;
    
    /// <summary>
    /// Maps a table key to the XML file name used as the key into allFileData. Filled once by
    /// InitTableKeyValue. GetTableDataContainer and GetTableDataContainer_ListBase index it
    /// directly, so a key with no entry here throws KeyNotFoundException in those getters.
    /// </summary>
    public Dictionary<TABLEKEY, string> mTableNameKeyTable = new Dictionary<TABLEKEY, string>();
    /// <summary>
    /// Shape is table key, then first-column value, then column name to cell text. Written by
    /// LoadDictionaryData. Rows with the same first-column value overwrite each other, so only the
    /// last one in the file is kept.
    /// </summary>
    public Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, string>>> mTableDataContainer = new Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, string>>>(); // TABLEKEY 별 & Name별 데이터
    /// <summary>
    /// Shape is table key, then first-column value, then every row with that value in file order.
    /// LoadStageLevel and LoadListDictionary both write here, and GetTableDataContainer_ListBase
    /// reads it.
    /// </summary>
    public Dictionary<TABLEKEY, Dictionary<string, List<Dictionary<string, string>>>> mListDicContainer = new Dictionary<TABLEKEY, Dictionary<string, List<Dictionary<string, string>>>>(); // TABLEKEY 별 & Name별 데이터
    /// <summary>
    /// Shape is table key, then first-column value, then Group column value, then rows in file
    /// order. Written by LoadBoxData and read by GetBoxRewardData.
    /// </summary>
    public Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>> mBoxDataContainer = new Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>>(); // TABLEKEY 별 & Name별 데이터
    

    /// <summary>
    /// Path of the downloaded archive in Unity's temporary cache folder. LoadTableData_Web sets it
    /// before writing the bytes.
    /// </summary>
    string zipPath = string.Empty;
    /// <summary>
    /// Folder the archive is extracted into. LoadTableData_Web deletes it recursively once all XML
    /// text is held in memory.
    /// </summary>
    string exportPath = string.Empty;

    /// <summary>
    /// Raw XML text per file name without its directory, for example "Hero.xml". Every Load* parser
    /// reads its input from here, so a table can only be parsed after LoadTableData_Web has stored
    /// its file.
    /// </summary>
    public Dictionary<string, string> allFileData = new Dictionary<string, string>();

    public csGameInfoManager(){
    }

    public void Awake ()
    {
        // Unity keeps this object alive across scene loads, so the parsed caches and raw file text
        // survive scene changes.
        DontDestroyOnLoad(this);
        // Fills the table-key to file-name map early, so getters that index it can run once data
        // is present.
        InitTableKeyValue();
    }

    /// <summary>
    /// Returns the Hero table row whose first column equals _characterName, or null when no row has
    /// that value. The table is parsed lazily through GetTableDataContainer on the first call.
    /// </summary>
    public Dictionary<string, string> GetHeroCharacterInfo (string _characterName)
    {
        Dictionary<string, Dictionary<string, string>> heroTableDic = GetTableDataContainer(TABLEKEY.TABLEKEY_Hero);
        if (heroTableDic.ContainsKey(_characterName))
        {
            return heroTableDic[_characterName];
        }
        else
        {
            return null;
        }
    }
    
    /// <summary>
    /// Same lookup as GetHeroCharacterInfo, but against the Monster table.
    /// </summary>
    public Dictionary<string, string> GetMonsterCharacterInfo (string _characterName)
    {
        Dictionary<string, Dictionary<string, string>> heroTableDic = GetTableDataContainer(TABLEKEY.TABLEKEY_Monster);
        if (heroTableDic.ContainsKey(_characterName))
        {
            return heroTableDic[_characterName];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Maps a stage name to a whole parsed appear table. "Infinite_Gress" gives the castle appear
    /// table, "League_Gress" gives the league appear table, and any other string gives null. These
    /// go through GetTableDataContainer, which stores one row per first-column value, so when
    /// several rows share that value only the last is returned here. LoadStageLevel instead keeps
    /// all such rows as lists in mListDicContainer.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> GetStageInfo (string _stage)
    {
        switch(_stage)
        {
            case "Infinite_Gress":
                return GetTableDataContainer(TABLEKEY.TABLEKEY_Gress_Castle_Appear);
            case "League_Gress":
                return GetTableDataContainer(TABLEKEY.TABLEKEY_Gress_League_Appear);
        }

        return null;
    }

    /// <summary>
    /// Downloads a settings archive into the temporary cache folder, extracts it, walks its XML
    /// files and then removes both the archive and the extracted folder. Its local zipPath and
    /// exportPath hide the fields of the same name, so the fields are left unchanged.
    /// </summary>
    public IEnumerator LoadData()
    {
        InitTableKeyValue();
        string zipPath = Application.temporaryCachePath + "/tempZip.zip";
        string exportPath = Application.temporaryCachePath + "/unzip";
        string imagePath = exportPath + "/twitter_icon.png";

        WWW webData = new WWW("https://files.example/RUS/settingfile.zip");
        // Yielding the WWW object suspends the coroutine until the download finishes, so bytes is
        // read only after the transfer ends.
        yield return webData;
        byte[] myBinary = webData.bytes;

        // The archive is written to disk because ZipUtil.Unzip works on a file path.
        System.IO.File.WriteAllBytes(zipPath, myBinary);
        ZipUtil.Unzip(zipPath, exportPath);

        foreach (string fileName in System.IO.Directory.GetFiles(exportPath, "*.xml"))
        {
            string filedata = System.IO.File.ReadAllText(fileName);
        }

        System.IO.File.Delete(zipPath);
        System.IO.Directory.Delete(exportPath, true);
    }

    /// <summary>
    /// Coroutine that fetches every table file and keeps each one's raw text in allFileData, then
    /// reports success through _eventDoneHandler. No table is parsed here; the getters parse them
    /// lazily later. The map setup and path assignments run before the completion check, so a
    /// repeated call still refreshes them and then stops. When that early stop happens, the handler
    /// is not called.
    /// </summary>
    public IEnumerator LoadTableData_Web(csEventHandler.EventHandler _eventDoneHandler)
    {
        InitTableKeyValue();
        csSpriteRESManager.LogTime("받기 시작 ");
        zipPath = Application.temporaryCachePath + "/tempZip.zip";
        exportPath = Application.temporaryCachePath + "/unzip";

        if (mIsDataLoadComplete == true)
            yield break;

        string urlString = string.Empty;

        // Test mode always fetches a fixed development archive. Otherwise the archive name comes
        // from the app version.
        if (csStaticGameSetting.IsTestMODE() == true)
        {
            urlString = "https://files.example/settingfile/dev/RUS/settingfile.zip";
        }
        else
        {
            // Application.version must have at least three dot-separated parts, or itemArray[2]
            // throws IndexOutOfRangeException. For example, version "1.4.2" yields
            // "settingfile_1_4_2.zip".
            string[] itemArray = Application.version.Split(new char[] {'.'});
            string currtVersion = string.Format("settingfile_{0}_{1}_{2}.zip", itemArray[0], itemArray[1], itemArray[2]);
            urlString = string.Format("https://files.example/settingfile/prd/RUS/{0}", currtVersion);
        }
        WWW webData = new WWW(urlString);
        // Suspends until the download completes, so the bytes below are the full response body.
        yield return webData;
        byte[] myBinary = webData.bytes;
        
        System.IO.File.WriteAllBytes(zipPath, myBinary);
        // Extracts into exportPath, which the loop below scans for .xml files.
        ZipUtil.Unzip(zipPath, exportPath);
        csSpriteRESManager.LogTime("압축풀기 걸린시간");
        
        foreach (string fileName in System.IO.Directory.GetFiles(exportPath, "*.xml"))
        {
            // Only the bare file name is used as the key, so files in different folders with the
            // same name would overwrite each other in allFileData.
            string justFileName = System.IO.Path.GetFileName(fileName).ToString();
            string filedata = System.IO.File.ReadAllText(fileName);

            // Stores the whole file as text. The XML parsers read from this map, not from disk,
            // which is why the extracted folder can be deleted below.
            allFileData[justFileName] = filedata;
        }
        
        csSpriteRESManager.LogTime("1차가공 걸린시간");
        csSpriteRESManager.LogTime("파싱완료 걸린시간");
        LO loTemp = LO.GetInstance();
        csSpriteRESManager.LogTime("언어테이블 파싱 걸린시간");
        // Marked complete only after all files are in memory, so later calls to this coroutine
        // stop at the check near the top.
        mIsDataLoadComplete = true;
        
        // Deletes the extracted folder and everything in it; the parsers no longer need the files
        // on disk.
        System.IO.Directory.Delete(exportPath, true);
        // The handler is optional. When given, it receives true once loading has finished.
        if (_eventDoneHandler != null)
            _eventDoneHandler(true);
    }

    /// <summary>
    /// Parses every TextAsset found under Resources/XmlData as an XML document.
    /// </summary>
    public void ReadAllXmlData()
    {
        foreach (var xmlties in  Resources.LoadAll("XmlData", typeof(TextAsset)))
        {
            // The as-cast yields null for any loaded asset that is not a TextAsset, and the check
            // below skips those.
            TextAsset xmlData = xmlties as TextAsset;

            if(xmlData != null)
            {
                XmlDocument readingDoc = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities
                // referenced by the file.
                readingDoc.XmlResolver = null;
                readingDoc.LoadXml(xmlData.ToString());
                XmlNode rootNode = readingDoc.DocumentElement;
                if (rootNode.HasChildNodes == true)
                {
                    XmlNodeList allData = rootNode.ChildNodes;
                }
            }
        }
    }

    /// <summary>
    /// Parses one file from allFileData into a one-row-per-key table and caches it under _tableKey.
    /// Returns null when the file name is missing from allFileData or the root element has no
    /// children; nothing is cached in those cases. Example:
    /// &lt;Root&gt;&lt;Row&gt;&lt;Name&gt;Knight&lt;/Name&gt;&lt;HP&gt;100&lt;/HP&gt;&lt;/Row&gt;&lt;/Root&gt;
    /// gives tableData["Knight"] = {Name: "Knight", HP: "100"}.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> LoadDictionaryData (string _fileName, TABLEKEY _tableKey)
    {
        // Logs the file name through the shared timing logger so parse times show up alongside the
        // load-phase timings.
        csSpriteRESManager.LogTime(_fileName);

        if (allFileData.ContainsKey(_fileName) == false)
            return null;

        string xmlPath = allFileData[_fileName];

        if (xmlPath != null)
        {
            XmlDocument readingDoc = new XmlDocument();
            readingDoc.XmlResolver = null;
            readingDoc.LoadXml(xmlPath);
            XmlNode rootNode = readingDoc.DocumentElement;
            if (rootNode.HasChildNodes == true)
            {
                XmlNodeList allData = rootNode.ChildNodes;
                Dictionary<string, Dictionary<string, string>> tableData = new Dictionary<string, Dictionary<string, string>>();
                
                for (int i = 0; i < allData.Count; i++)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();

                    XmlNode currNode = allData[i];
                    for (int j = 0; j < currNode.ChildNodes.Count; ++j)
                    {
                        // The key is the element name and the value is its InnerXml, so any nested
                        // markup or escaped characters stay in their XML form, not as decoded
                        // text.
                        dic[currNode.ChildNodes[j].Name] = currNode.ChildNodes[j].InnerXml;
                    }

                    // The first child element's text is the row key; a later row with the same key
                    // replaces an earlier one.
                    tableData[currNode.ChildNodes[0].InnerXml] = dic;
                }
                // Caching happens only on a successful parse, so GetTableDataContainer will retry
                // the parse on later calls after a failure.
                mTableDataContainer[_tableKey] = tableData;
                return tableData;
            }
        }

        return null;
    }

    /// <summary>
    /// Like LoadDictionaryData, but rows sharing a first-column value are collected into a list in
    /// file order, and the result is stored in mListDicContainer. Returns nothing. When the file is
    /// missing or the root is empty, the cache is left untouched.
    /// </summary>
    void LoadStageLevel(string _fileName, TABLEKEY _tableKey)
    {
        if (allFileData.ContainsKey(_fileName) == false)
            return;

        string xmlPath = allFileData[_fileName];

        if (xmlPath != null)
        {
            XmlDocument readingDoc = new XmlDocument();
            readingDoc.XmlResolver = null;
            readingDoc.LoadXml(xmlPath);
            XmlNode rootNode = readingDoc.DocumentElement;
            if (rootNode.HasChildNodes == true)
            {
                XmlNodeList allData = rootNode.ChildNodes;
                Dictionary<string, List<Dictionary<string, string>>> tableData = new Dictionary<string, List<Dictionary<string, string>>>();
                
                for (int i = 0; i < allData.Count; i++)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();

                    XmlNode currNode = allData[i];
                    for (int j = 0; j < currNode.ChildNodes.Count; ++j)
                    {
                        dic[currNode.ChildNodes[j].Name] = currNode.ChildNodes[j].InnerXml;
                    }

                    // A list is created the first time a key appears, so each key ends up with one
                    // entry per row that carries it.
                    if(tableData.ContainsKey(currNode.ChildNodes[0].InnerXml) == false)
                        tableData[currNode.ChildNodes[0].InnerXml] = new List<Dictionary<string, string>>();

                    tableData[currNode.ChildNodes[0].InnerXml].Add(dic);
                }
                mListDicContainer[_tableKey] = tableData;
            }
        }
    }

    public string GetInventoryItemData (string _type)
    {
        switch(_type)
        {
            case "ALL":
                break;
        }

        if (_type == "ALL")
        {

        }
        // CLEAR
        else if (_type == "CLEAR")
        {

        }

        return string.Empty;
    }

    //넣을수 있는 최대 골드양
    public BigInteger GetEnableMaxGold ()
    {
        return 0;
    }

    /// <summary>
    /// Builds the same grouped shape as LoadStageLevel and returns it. Returns null only when the
    /// file name is missing from allFileData. An empty root still caches and returns an empty
    /// dictionary, so GetTableDataContainer_ListBase does not parse that table again.
    /// </summary>
    public Dictionary<string, List<Dictionary<string, string>>> LoadListDictionary(string _fileName, TABLEKEY _tableKey)
    {
        if (allFileData.ContainsKey(_fileName) == false)
            return null;

        string xmlPath = allFileData[_fileName];

        Dictionary<string, List<Dictionary<string, string>>> dataDictioanry = new Dictionary<string, List<Dictionary<string, string>>>();

        XmlDocument readingDoc = new XmlDocument();
        readingDoc.XmlResolver = null;
        readingDoc.LoadXml(xmlPath);
        
        XmlNode rootNode = readingDoc.DocumentElement;
        
        if (rootNode.HasChildNodes == true)
        {
            XmlNodeList allData = rootNode.ChildNodes;
            for (int i = 0; i < allData.Count; i++)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                
                XmlNode currNode = allData[i];

                // The first child element's text is the grouping key. For example, two story rows
                // whose first element is "1" both end up in dataDictioanry["1"], in file order.
                string key = currNode.ChildNodes[0].InnerXml;

                
                for (int j = 0; j < currNode.ChildNodes.Count; ++j)
                {
                    dic[currNode.ChildNodes[j].Name] = currNode.ChildNodes[j].InnerXml;
                }
                
                if(dataDictioanry.ContainsKey(key))
                {
                    dataDictioanry[key].Add(dic);
                }
                else
                {
                    List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

                    list.Add(dic);

                    dataDictioanry.Add(key, list);
                }
            }
        }

        mListDicContainer[_tableKey] = dataDictioanry;
        return dataDictioanry;
    }

    /// <summary>
    /// Parses the box file into a two-level grouping: first-column value, then the row's Group
    /// element value. Each row must have a Group child element, or dic["Group"] throws
    /// KeyNotFoundException. Returns the whole mBoxDataContainer, not just this table, and returns
    /// null only when the file name is missing from allFileData.
    /// </summary>
    Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>> LoadBoxData(string _fileName, TABLEKEY _tableKey)
    {
        if (allFileData.ContainsKey(_fileName) == false)
            return null;

        string xmlPath = allFileData[_fileName];
        
        Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>> dataDictioanry = new Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>>();
        
        XmlDocument readingDoc = new XmlDocument();
        readingDoc.XmlResolver = null;
        readingDoc.LoadXml(xmlPath);
        
        XmlNode rootNode = readingDoc.DocumentElement;
        if (rootNode.HasChildNodes == true)
        {
            XmlNodeList allData = rootNode.ChildNodes;
            for (int i = 0; i < allData.Count; i++)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                
                XmlNode currNode = allData[i];
                
                string key = currNode.ChildNodes[0].InnerXml;
                
                
                for (int j = 0; j < currNode.ChildNodes.Count; ++j)
                {
                    dic[currNode.ChildNodes[j].Name] = currNode.ChildNodes[j].InnerXml;
                }
                
                // Example: rows (first "B1", Group "1"), (first "B1", Group "1"), (first "B1",
                // Group "2") give ["B1"]["1"] with two rows and ["B1"]["2"] with one.
                string groupKey = dic["Group"];
                
                if(dataDictioanry.ContainsKey(key) == false)
                    dataDictioanry[key] = new Dictionary<string, List<Dictionary<string, string>>>();
                
                if(dataDictioanry[key].ContainsKey(groupKey) == false)
                    dataDictioanry[key][groupKey] = new List<Dictionary<string, string>>();
                
                
                dataDictioanry[key][groupKey].Add(dic);
            }

            // The cache is written only when the root has children. An empty file still returns
            // the non-null container without adding this key.
            mBoxDataContainer[_tableKey] = dataDictioanry;
        }
        
        return mBoxDataContainer;
    }

    /// <summary>
    /// Maps a stage type to its castle-information table key. Any other stage type yields
    /// TABLEKEY_END, which has no file name in mTableNameKeyTable, so callers must test for it
    /// before passing the result to GetTableDataContainer.
    /// </summary>
    public static TABLEKEY GetInfinityWaveInitInfoTableKey(csStageController.STAGETYPE _stageType)
    {
        switch(_stageType)
        {
            case csStageController.STAGETYPE.STAGETYPE_GRASS:
                return TABLEKEY.TABLEKEY_Gress_Castle_Information;
            case csStageController.STAGETYPE.STAGETYPE_DESERT:
                return TABLEKEY.TABLEKEY_Desert_Castle_Information;
            case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                return TABLEKEY.TABLEKEY_Snowy_Castle_Information;
            case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                return TABLEKEY.TABLEKEY_Fantasy_Castle_Information;
            case csStageController.STAGETYPE.STAGETYPE_LAVA:
                return TABLEKEY.TABLEKEY_Lava_Castle_Information;
            default:
                return TABLEKEY.TABLEKEY_END;
        }
    }

    /// <summary>
    /// Parses every table from allFileData in one pass, so it must run after LoadTableData_Web has
    /// filled that map. Each call re-parses and overwrites the cached tables. The file names here
    /// repeat those in InitTableKeyValue, and the lazy getters use that map instead, so a renamed
    /// file has to change in both places.
    /// </summary>
    void CheckItTable (TABLEKEY _tableKey)
    {
        LoadDictionaryData("Hero.xml"                       , TABLEKEY.TABLEKEY_Hero);
        LoadDictionaryData("Monster.xml"                    , TABLEKEY.TABLEKEY_Monster);
        LoadDictionaryData("Summons.xml"                    , TABLEKEY.TABLEKEY_Summons);
        LoadDictionaryData("Skill.xml"                      , TABLEKEY.TABLEKEY_Skill);



        LoadDictionaryData("AnimationKey.xml"               , TABLEKEY.TABLEKEY_Animation_Key);


        LoadDictionaryData("Building.xml"                   , TABLEKEY.TABLEKEY_Building);
        LoadDictionaryData("Building_Function.xml"          , TABLEKEY.TABLEKEY_Building_Function);
        LoadDictionaryData("Building_Function_Upgrade.xml"  , TABLEKEY.TABLEKEY_Building_Function_Upgrade);
        LoadDictionaryData("Building_Upgrade.xml"           , TABLEKEY.TABLEKEY_Building_Upgrade);
        LoadDictionaryData("Hero_Advan.xml"                 , TABLEKEY.TABLEKEY_Hero_Advan);
        LoadDictionaryData("Equip.xml"                      , TABLEKEY.TABLEKEY_Equip);
        LoadDictionaryData("Equip_Advan.xml"                , TABLEKEY.TABLEKEY_Equip_Advan);
        LoadDictionaryData("Consumption_Item.xml"           , TABLEKEY.TABLEKEY_Consumption_Item);

        LoadDictionaryData("Hero_Rein.xml"                  , TABLEKEY.TABLEKEY_Hero_Rein);
        LoadDictionaryData("Hero_LvUp.xml"                  , TABLEKEY.TABLEKEY_Hero_LvUp);
        LoadDictionaryData("Box_Slot_price.xml"             , TABLEKEY.TABLEKEY_Box_Slot_price);
        LoadDictionaryData("Equip_Rein.xml"                 , TABLEKEY.TABLEKEY_Equip_Rein);
        LoadDictionaryData("Initializing_Equip.xml"         , TABLEKEY.TABLEKEY_Initializing_Equip);

        LoadDictionaryData("Buff.xml"                       , TABLEKEY.TABLEKEY_Buff);
        LoadDictionaryData("Buff_Effect.xml"                , TABLEKEY.TABLEKEY_Buff_Effect);

        LoadDictionaryData("Initializing_Spell_Card.xml"    , TABLEKEY.TABLEKEY_Initializing_Spell_Card);
        LoadDictionaryData("Spell_Card.xml"                 , TABLEKEY.TABLEKEY_Spell_Card);
        LoadDictionaryData("Spell_Card_Rein.xml"            , TABLEKEY.TABLEKEY_Spell_Card_Rein);
        
        LoadDictionaryData("Hero_Pub.xml"                   , TABLEKEY.TABLEKEY_Hero_Pub);
        LoadDictionaryData("Hero_Script.xml"                , TABLEKEY.TABLEKEY_Hero_Script);
        LoadDictionaryData("Loading_Text.xml"               , TABLEKEY.TABLEKEY_Loading_Text);
        LoadDictionaryData("Tip_Text.xml"                   , TABLEKEY.TABLEKEY_Tip_Text);
        
        LoadDictionaryData("Movie_00_Caption.xml"           , TABLEKEY.TABLEKEY_Movie_00_Caption);
        LoadDictionaryData("Movie_02_Caption.xml"           , TABLEKEY.TABLEKEY_Movie_02_Caption);
        LoadDictionaryData("Area_LeaguePoint.xml"           , TABLEKEY.TABLEKEY_Area_LeaguePoint);
        LoadDictionaryData("Buff_Card.xml"                  , TABLEKEY.TABLEKEY_Buff_Card);

        LoadDictionaryData("LanguageTable.xml"              , TABLEKEY.TABLEKEY_LanguageTable);


        LoadDictionaryData("Gress_Castle_Information.xml"   , TABLEKEY.TABLEKEY_Gress_Castle_Information);
        LoadDictionaryData("Desert_Castle_Information.xml"  , TABLEKEY.TABLEKEY_Desert_Castle_Information);
        LoadDictionaryData("Snowy_Castle_Information.xml"   , TABLEKEY.TABLEKEY_Snowy_Castle_Information);
        LoadDictionaryData("Lava_Castle_Information.xml"    , TABLEKEY.TABLEKEY_Lava_Castle_Information);
        LoadDictionaryData("Fantasy_Castle_Information.xml" , TABLEKEY.TABLEKEY_Fantasy_Castle_Information);

        LoadDictionaryData("Gress_Castle_Box.xml"           , TABLEKEY.TABLEKEY_Gress_Castle_Box);        
        LoadDictionaryData("Desert_Castle_Box.xml"          , TABLEKEY.TABLEKEY_Desert_Castle_Box);       
        LoadDictionaryData("Snowy_Castle_Box.xml"           , TABLEKEY.TABLEKEY_Snowy_Castle_Box);        
        LoadDictionaryData("Fantasy_Castle_Box.xml"         , TABLEKEY.TABLEKEY_Fantasy_Castle_Box);      
        LoadDictionaryData("Lava_Castle_Box.xml"            , TABLEKEY.TABLEKEY_Lava_Castle_Box);
        
        LoadDictionaryData("Mission_Info.xml"               , TABLEKEY.TABLEKEY_MissionInfo);
        LoadDictionaryData("LegacyInfo.xml"                 , TABLEKEY.TABLEKEY_LegacyInfo);
        LoadDictionaryData("Hero_Combi.xml"                 , TABLEKEY.TABLEKEY_Hero_Combi);
        LoadDictionaryData("Castle_level.xml"               , TABLEKEY.TABLEKEY_Castle_level);
        LoadDictionaryData("PayBack.xml"                    , TABLEKEY.TABLEKEY_PayBack);
        LoadDictionaryData("Bonus.xml"                      , TABLEKEY.TABLEKEY_Bonus);
        LoadDictionaryData("Statue.xml"                     , TABLEKEY.TABLEKEY_Statue);
        LoadDictionaryData("Legend_Quest.xml"               , TABLEKEY.TABLEKEY_Legend_Quest);
        LoadDictionaryData("League_Def.xml"                 , TABLEKEY.TABLEKEY_League_Def);
        

        LoadDictionaryData("Gress_Base_Information.xml"    , TABLEKEY.TABLEKEY_Gress_Base_Information);
        LoadDictionaryData("Gress_Base_Information1.xml"   , TABLEKEY.TABLEKEY_Gress_Base_Information1);
        LoadDictionaryData("Desert_Base_Information.xml"   , TABLEKEY.TABLEKEY_Desert_Base_Information);
        LoadDictionaryData("Desert_Base_Information1.xml"  , TABLEKEY.TABLEKEY_Desert_Base_Information1);
        LoadDictionaryData("Desert_Base_Information2.xml"  , TABLEKEY.TABLEKEY_Desert_Base_Information2);
        LoadDictionaryData("Desert_Base_Information3.xml"  , TABLEKEY.TABLEKEY_Desert_Base_Information3);
        LoadDictionaryData("Snowy_Base_Information.xml"    , TABLEKEY.TABLEKEY_Snowy_Base_Information);
        LoadDictionaryData("Snowy_Base_Information1.xml"   , TABLEKEY.TABLEKEY_Snowy_Base_Information1);
        LoadDictionaryData("Snowy_Base_Information2.xml"   , TABLEKEY.TABLEKEY_Snowy_Base_Information2);
        LoadDictionaryData("Lava_Base_Information.xml"     , TABLEKEY.TABLEKEY_Lava_Base_Information);
        LoadDictionaryData("Lava_Base_Information1.xml"    , TABLEKEY.TABLEKEY_Lava_Base_Information1);
        LoadDictionaryData("Lava_Base_Information2.xml"    , TABLEKEY.TABLEKEY_Lava_Base_Information2);
        LoadDictionaryData("Fantasy_Base_Information.xml"  , TABLEKEY.TABLEKEY_Fantasy_Base_Information);
        LoadDictionaryData("Fantasy_Base_Information1.xml" , TABLEKEY.TABLEKEY_Fantasy_Base_Information1);
        
        LoadDictionaryData("Post.xml"                       , TABLEKEY.TABLEKEY_REWARD_ETCINFO);
        LoadDictionaryData("Shop.xml"                       , TABLEKEY.TABLEKEY_ShopItemInfo);
        LoadDictionaryData("QuestInfo.xml"                  , TABLEKEY.TABLEKEY_QuestInfo);
        LoadDictionaryData("Avatar.xml"                     , TABLEKEY.TABLEKEY_Avatar);
        LoadDictionaryData("Exam_Information.xml"           , TABLEKEY.TABLEKEY_Exam_Information);
        LoadDictionaryData("Hero_SuperLv.xml"           , TABLEKEY.TABLEKEY_Hero_SuperLv);
        LoadDictionaryData("Attribute.xml"                  , TABLEKEY.TABLEKEY_Attribute);

        // The story table is loaded in the grouped form, matching GetTableDataContainer_ListBase,
        // which reads it from mListDicContainer.
        LoadListDictionary("story.xml"                      , TABLEKEY.TABLEKEY_Story);


        // Appear tables go through LoadStageLevel, so every row sharing a first-column value is
        // kept as a list.
        LoadStageLevel("Gress_Base_Appear.xml"              , TABLEKEY.TABLEKEY_Gress_Base_Appear);
        LoadStageLevel("Gress_Base_Appear1.xml"             , TABLEKEY.TABLEKEY_Gress_Base_Appear1);
        LoadStageLevel("Desert_Base_Appear.xml"             , TABLEKEY.TABLEKEY_Desert_Base_Appear);
        LoadStageLevel("Desert_Base_Appear1.xml"            , TABLEKEY.TABLEKEY_Desert_Base_Appear1);
        LoadStageLevel("Desert_Base_Appear2.xml"            , TABLEKEY.TABLEKEY_Desert_Base_Appear2);
        LoadStageLevel("Desert_Base_Appear3.xml"            , TABLEKEY.TABLEKEY_Desert_Base_Appear3);
        LoadStageLevel("Snowy_Base_Appear.xml"              , TABLEKEY.TABLEKEY_Snowy_Base_Appear);
        LoadStageLevel("Snowy_Base_Appear1.xml"             , TABLEKEY.TABLEKEY_Snowy_Base_Appear1);
        LoadStageLevel("Snowy_Base_Appear2.xml"             , TABLEKEY.TABLEKEY_Snowy_Base_Appear2);
        LoadStageLevel("Lava_Base_Appear.xml"               , TABLEKEY.TABLEKEY_Lava_Base_Appear);
        LoadStageLevel("Lava_Base_Appear1.xml"              , TABLEKEY.TABLEKEY_Lava_Base_Appear1);
        LoadStageLevel("Lava_Base_Appear2.xml"              , TABLEKEY.TABLEKEY_Lava_Base_Appear2);
        LoadStageLevel("Fantasy_Base_Appear.xml"            , TABLEKEY.TABLEKEY_Fantasy_Base_Appear);
        LoadStageLevel("Fantasy_Base_Appear1.xml"           , TABLEKEY.TABLEKEY_Fantasy_Base_Appear1);

        LoadStageLevel("Gress_Castle_Appear.xml"            , TABLEKEY.TABLEKEY_Gress_Castle_Appear);
        LoadStageLevel("Desert_Castle_Appear.xml"           , TABLEKEY.TABLEKEY_Desert_Castle_Appear);
        LoadStageLevel("Snowy_Castle_Appear.xml"            , TABLEKEY.TABLEKEY_Snowy_Castle_Appear);
        LoadStageLevel("Lava_Castle_Appear.xml"             , TABLEKEY.TABLEKEY_Lava_Castle_Appear);
        LoadStageLevel("Fantasy_Castle_Appear.xml"          , TABLEKEY.TABLEKEY_Fantasy_Castle_Appear);

        LoadStageLevel("Gress_League_Appear.xml"            , TABLEKEY.TABLEKEY_Gress_League_Appear);
        LoadStageLevel("Desert_League_Appear.xml"           , TABLEKEY.TABLEKEY_Desert_League_Appear);
        LoadStageLevel("Snowy_League_Appear.xml"            , TABLEKEY.TABLEKEY_Snowy_League_Appear);
        LoadStageLevel("Lava_League_Appear.xml"             , TABLEKEY.TABLEKEY_Lava_League_Appear);
        LoadStageLevel("Fantasy_League_Appear.xml"          , TABLEKEY.TABLEKEY_Fantasy_League_Appear);
        LoadStageLevel("Exam_Appear.xml"         , TABLEKEY.TABLEKEY_Exam_Appear);



        // The box table is the only one with the two-level Group layout, read later by
        // GetBoxRewardData.
        LoadBoxData("Box_Components.xml", TABLEKEY.TABLEKEY_Box_Components);



    }

    /// <summary>
    /// Fills the key-to-file-name map. It returns at once when the map already has entries, so
    /// Awake and both load coroutines can call it without duplicating work. Only keys assigned here
    /// can be passed to GetTableDataContainer or GetTableDataContainer_ListBase; for others, such
    /// as TABLEKEY_Resist, TABLEKEY_Movie_01_Caption or TABLEKEY_END, the map lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public void InitTableKeyValue()
    {
        if (mTableNameKeyTable.Count != 0)
            return;

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero]                          = "Hero.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Monster]                       = "Monster.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Summons]                       = "Summons.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Skill]                         = "Skill.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_LevelUpValue]                  = "LevelUpValue.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Animation_Key]                 = "AnimationKey.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Building]                      = "Building.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Building_Function]             = "Building_Function.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Building_Function_Upgrade]     = "Building_Function_Upgrade.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Building_Upgrade]              = "Building_Upgrade.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_Advan]                    = "Hero_Advan.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Equip]                         = "Equip.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Equip_Advan]                   = "Equip_Advan.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Consumption_Item]              = "Consumption_Item.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_Rein]                     = "Hero_Rein.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_LvUp]                     = "Hero_LvUp.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Box_Slot_price]                = "Box_Slot_price.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Equip_Rein]                    = "Equip_Rein.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Initializing_Equip]            = "Initializing_Equip.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Buff]                          = "Buff.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Buff_Effect]                   = "Buff_Effect.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Initializing_Spell_Card]       = "Initializing_Spell_Card.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Spell_Card]                    = "Spell_Card.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Spell_Card_Rein]               = "Spell_Card_Rein.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_Pub]                      = "Hero_Pub.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_Script]                   = "Hero_Script.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Loading_Text]                  = "Loading_Text.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Tip_Text]                      = "Tip_Text.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Movie_00_Caption]              = "Movie_00_Caption.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Movie_02_Caption]              = "Movie_02_Caption.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Area_LeaguePoint]              = "Area_LeaguePoint.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Buff_Card]                     = "Buff_Card.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_LanguageTable]                 = "LanguageTable.xml";


        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Castle_Information]      = "Gress_Castle_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Castle_Information]     = "Desert_Castle_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Castle_Information]      = "Snowy_Castle_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Castle_Information]       = "Lava_Castle_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Castle_Information]    = "Fantasy_Castle_Information.xml";
                                                                            
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Castle_Box]              = "Gress_Castle_Box.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Castle_Box]             = "Desert_Castle_Box.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Castle_Box]              = "Snowy_Castle_Box.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Castle_Box]            = "Fantasy_Castle_Box.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Castle_Box]               = "Lava_Castle_Box.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_MissionInfo]                   = "Mission_Info.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_LegacyInfo]                    = "LegacyInfo.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_Combi]                    = "Hero_Combi.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Castle_level]                  = "Castle_level.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_PayBack]                       = "PayBack.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Bonus]                         = "Bonus.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Statue]                        = "Statue.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Legend_Quest]                  = "Legend_Quest.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_League_Def]                    = "League_Def.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Base_Information]        = "Gress_Base_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Base_Information1]       = "Gress_Base_Information1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Information]       = "Desert_Base_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Information1]      = "Desert_Base_Information1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Information2]      = "Desert_Base_Information2.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Information3]      = "Desert_Base_Information3.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Base_Information]        = "Snowy_Base_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Base_Information1]       = "Snowy_Base_Information1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Base_Information2]       = "Snowy_Base_Information2.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Base_Information]         = "Lava_Base_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Base_Information1]        = "Lava_Base_Information1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Base_Information2]        = "Lava_Base_Information2.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Base_Information]      = "Fantasy_Base_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Base_Information1]     = "Fantasy_Base_Information1.xml";

        // The file name differs from the key name here; lookups for TABLEKEY_REWARD_ETCINFO read
        // Post.xml, and TABLEKEY_ShopItemInfo on the next line reads Shop.xml.
        mTableNameKeyTable[TABLEKEY.TABLEKEY_REWARD_ETCINFO]                = "Post.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_ShopItemInfo]                  = "Shop.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_QuestInfo]                     = "QuestInfo.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Avatar]                        = "Avatar.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Exam_Information]                = "Exam_Information.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Hero_SuperLv]                = "Hero_SuperLv.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Attribute]                     = "Attribute.xml";

        // The lowercase "story.xml" must match the archive's file name exactly, because
        // allFileData uses case-sensitive string keys by default.
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Story]                         = "story.xml";


        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Base_Appear]             = "Gress_Base_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Base_Appear1]            = "Gress_Base_Appear1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Appear]            = "Desert_Base_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Appear1]           = "Desert_Base_Appear1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Appear2]           = "Desert_Base_Appear2.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Base_Appear3]           = "Desert_Base_Appear3.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Base_Appear]             = "Snowy_Base_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Base_Appear1]            = "Snowy_Base_Appear1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Base_Appear2]            = "Snowy_Base_Appear2.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Base_Appear]              = "Lava_Base_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Base_Appear1]             = "Lava_Base_Appear1.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Base_Appear2]             = "Lava_Base_Appear2.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Base_Appear]           = "Fantasy_Base_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Base_Appear1]          = "Fantasy_Base_Appear1.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_Castle_Appear]           = "Gress_Castle_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_Castle_Appear]          = "Desert_Castle_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_Castle_Appear]           = "Snowy_Castle_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_Castle_Appear]            = "Lava_Castle_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_Castle_Appear]         = "Fantasy_Castle_Appear.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Gress_League_Appear]           = "Gress_League_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Desert_League_Appear]          = "Desert_League_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Snowy_League_Appear]           = "Snowy_League_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Lava_League_Appear]            = "Lava_League_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Fantasy_League_Appear]         = "Fantasy_League_Appear.xml";
        mTableNameKeyTable[TABLEKEY.TABLEKEY_Exam_Appear]                   = "Exam_Appear.xml";

        mTableNameKeyTable[TABLEKEY.TABLEKEY_Box_Components]                = "Box_Components.xml";
    }

    /// <summary>
    /// Returns the Group-to-rows map for one first-column value, or null. When _tableKey is not
    /// cached yet, it parses Box_Components.xml into the Box_Components slot, so the later lookup
    /// expects _tableKey to be TABLEKEY_Box_Components. Returns null when that file is missing or
    /// _dataKey has no rows.
    /// </summary>
    public Dictionary<string, List<Dictionary<string, string>>> GetBoxRewardData(TABLEKEY _tableKey, string _dataKey)
    {
        if (!mBoxDataContainer.ContainsKey(_tableKey))            // 없으면 데이터 로드
            if (LoadBoxData(@"Box_Components.xml", TABLEKEY.TABLEKEY_Box_Components) == null)
                return null;

        if (mBoxDataContainer[_tableKey].ContainsKey(_dataKey) == false)
            return null;

        return mBoxDataContainer[_tableKey][_dataKey];
    }

    /// <summary>
    /// Returns the whole one-row-per-key table for _tableKey, parsing it on first use. Returns null
    /// when the file is not in allFileData or has no rows. In that case nothing is cached, so the
    /// next call attempts the parse again.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> GetTableDataContainer(TABLEKEY _tableKey)
    {
        if(mTableDataContainer.ContainsKey(_tableKey) == false)            // 없으면 데이터 로드
            if (LoadDictionaryData(mTableNameKeyTable[_tableKey], _tableKey) == null)
                return null;

        return (mTableDataContainer.ContainsKey(_tableKey) == false) ? null : mTableDataContainer[_tableKey];
    }

    /// <summary>
    /// Returns one row by its first-column value, or null when the table cannot be loaded or has no
    /// such row. The second lookup reads mTableDataContainer, the same dictionary
    /// GetTableDataContainer just returned.
    /// </summary>
    public Dictionary<string, string> GetTableData(TABLEKEY _tableKey, string _dataKey)
    {
        Dictionary<string, Dictionary<string, string>> tableData = GetTableDataContainer(_tableKey);

        if (tableData == null)
            return null;

        return (mTableDataContainer[_tableKey].ContainsKey(_dataKey) == false) ? null : mTableDataContainer[_tableKey][_dataKey];
    }


    /// <summary>
    /// Grouped counterpart of GetTableDataContainer. It parses with LoadListDictionary on first
    /// use, and that parse caches even an empty result, so null comes back only when the file name
    /// is missing from allFileData. Appear tables already filled by LoadStageLevel are returned
    /// from the cache without re-parsing.
    /// </summary>
    public Dictionary<string, List<Dictionary<string, string>>> GetTableDataContainer_ListBase(TABLEKEY _tableKey)
    {
        if (mListDicContainer.ContainsKey(_tableKey) == false)              // 없으면 데이터 로드
            if (LoadListDictionary(mTableNameKeyTable[_tableKey], _tableKey) == null)
                return null;

        return mListDicContainer[_tableKey];
    }

    /// <summary>
    /// Returns every row whose first column equals _dataKey, in file order, or null when the table
    /// or key is absent.
    /// </summary>
    public List<Dictionary<string, string>> GetTableData_ListBase(TABLEKEY _tableKey, string _dataKey)
    {
        Dictionary<string, List<Dictionary<string, string>>> tableData = GetTableDataContainer_ListBase(_tableKey);

        if (tableData == null)
            return null;

        return (tableData.ContainsKey(_dataKey) == false) ? null : tableData[_dataKey];
    }

}
