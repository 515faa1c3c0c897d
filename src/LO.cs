using System.Collections.Generic;

// The game's texts by key, from the language table (column LANGUAGE_COLUMN). A key the table does
// not hold is shown as it is.
public class LO
{
    public const string LANGUAGE_COLUMN = "Eng";

    private static LO _instance;

    private Dictionary<string, string> mTextTable;

    public static LO GetInstance()
    {
        if (_instance == null)
            _instance = new LO();
        if (_instance.mTextTable == null)
            _instance.LoadTable();
        return _instance;
    }

    private void LoadTable()
    {
        // Until the tables are downloaded there is nothing to read; the next call tries again.
        csGameInfoManager infoManager = csSingleton<csGameInfoManager>.GetInstance();
        if (!infoManager.mTableNameKeyTable.ContainsKey(csGameInfoManager.TABLEKEY.TABLEKEY_LanguageTable))
            return;
        Dictionary<string, Dictionary<string, string>> table = infoManager.GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LanguageTable);
        if (table == null)
            return;
        mTextTable = new Dictionary<string, string>();
        foreach (KeyValuePair<string, Dictionary<string, string>> row in table)
        {
            string text;
            if (row.Value.TryGetValue(LANGUAGE_COLUMN, out text))
                mTextTable[row.Key] = text;
        }
    }

    public static string String(string _key)
    {
        string text;
        Dictionary<string, string> textTable = GetInstance().mTextTable;
        if (_key != null && textTable != null && textTable.TryGetValue(_key, out text))
            return text;
        return _key;
    }

    // Text written straight into the code, not yet in the language table.
    public static string TempString(string _text)
    {
        return _text;
    }
}
