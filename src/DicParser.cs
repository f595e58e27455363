/*
 * Reads a tab-separated text table from Unity's Resources and walks it row by row. The first line
 * names the columns; later lines become rows. Callers call Next to reach a row, then read its
 * cells by column name through the typed getters.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class DicParser
{
    public static DicParser Read(string _path)
    {
        TextAsset asset = Resources.Load<TextAsset>(_path);

        DicParser parser = new DicParser();
        parser.Parsing(asset.text);
        return parser;
    }

    public void Parsing(string _txt)
    {
        mIndex = -1;
        mKeyIndex = new Dictionary<string, int>();
        mListDatas = new List<List<string>>();

        StringReader sr = new StringReader(_txt);

        string line = sr.ReadLine();
        string[] keys = line.Split('\t');
        // Maps each column name to its position; a repeated header name makes Add throw.
        for (int i = 0; i < keys.Length; i++) mKeyIndex.Add(keys[i], i);

        string row = null;
        List<string> cells = null;
        while (true)
        {
            row = sr.ReadLine();
            // A blank line ends the table, so any rows after it are never read; lines starting
            // with // are skipped as comments.
            if (string.IsNullOrEmpty(row)) break;
            if (row.StartsWith("//")) continue;
            cells = new List<string>(row.Split('\t'));
            mListDatas.Add(cells);
        }

        sr.Close();
    }

    public bool Next()
    {
        // The cursor starts at -1, so the first call moves to row 0; false means every row has
        // been visited.
        mIndex++;
        if (mIndex >= mListDatas.Count) return false;
        return true;
    }

    public int GetInt(string key)
    {
        return int.Parse(mListDatas[mIndex][mKeyIndex[key]]);
    }

    public string GetString(string key)
    {
        return mListDatas[mIndex][mKeyIndex[key]];
    }

    public bool GetBool(string key)
    {
        // Only the exact text TRUE counts; true or 1 return false.
        if (mListDatas[mIndex][mKeyIndex[key]].Equals("TRUE"))
        {
            return true;
        }
        return false;
    }

    public float GetFloat(string key)
    {
        // The tables use dot decimals whatever the device's locale.
        return float.Parse(mListDatas[mIndex][mKeyIndex[key]], CultureInfo.InvariantCulture);
    }

    private Dictionary<string, int> mKeyIndex;
    private List<List<string>> mListDatas;
    private int mIndex = -1;
}
