/*
 * Loads translation tables from CSV files into memory once and then answers lookups by guid. On
 * custom awake, each configured file is read from the "Translation" folder under the data path, or
 * under the persistent data path on Android. Each data row becomes an entry keyed by its third
 * column, holding four text columns. getValue then picks one of those texts by index, falling back
 * to a caller-supplied default.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;

public class CSVImporter : SingletonMonoBehaviour<CSVImporter>
{
    /// <summary>
    /// Guid to four texts; for a row "a,b,id1,x,y,z,w", "id1" maps to ["x","y","z","w"].
    /// </summary>
    Dictionary<string, string[]> dic = new Dictionary<string, string[]>();
    [SerializeField]
    string folder = "Translation";
    [SerializeField]
    string[] fileNames;

    [Header("Debug")]
    [SerializeField]
    bool invalid = false;

    protected override bool dontDestroy { get { return true; } }

    /// <summary>
    /// Awake時に呼ばれるカスタムメソッドの実装.具体的なコードをこの中に記述する.
    /// </summary>
    protected override void CustomAwake()
    {
        importCSV();
    }
    //csvを取込みメモリに展開
    private void importCSV()
    {
        // The debug switch skips loading, and getValue then returns "" for every call.
        if (invalid) { return; }

        foreach (string file in fileNames)
        {
            string filePath = Application.dataPath + "/" + folder + "/" + file;      // 対象csvの場所+ファイル名
            Debug.Log("hoge:" + filePath);    // 読込テスト

            // On Android the files are read from persistent storage instead.
            if (Application.platform == RuntimePlatform.Android)
            {
                filePath = Application.persistentDataPath + "/" + folder + "/" + file;
            }

            if (File.Exists(filePath))
            {
                using StreamReader reader = new StreamReader(filePath, Encoding.UTF8, false);
                // Every comma splits a field, so a row needs at least seven fields to be kept.
                while (reader.Peek() != -1)                         // 最後の行まで繰り返し
                {
                    // 1行ずつ読んで、csvの項目で分割
                    // ['2']guid、['3']～['6']文章
                    string[] _lineCSV = reader.ReadLine().Split(',');

                    // headerだったら無視、項目が足りない行(空行など)も無視
                    if (_lineCSV[0] == "memo1" || _lineCSV.Length < 7) { continue; }

                    //<LF>→改行
                    string[] _changeWord = { 
                        _lineCSV[3].Replace("<LF>", "\n"), 
                        _lineCSV[4].Replace("<LF>", "\n"),
                        _lineCSV[5].Replace("<LF>", "\n"),
                        _lineCSV[6].Replace("<LF>", "\n")
                    };

                    // The first row seen for a guid wins, even across files; later duplicates are
                    // dropped.
                    if (!dic.ContainsKey(_lineCSV[2]))
                    {
                        dic.Add(_lineCSV[2], _changeWord);
                    }
                }
            }
            else
            {
                Debug.LogError("! csv not found !:" + file);
            }
        }
    }

    //文章をguidで取得
    public string getValue(string _guid, int _subscript = 0, string _defaultValue = "")
    {
        if (invalid) { return ""; }

        Debug.Log("csv get 1");
        string _changeWord = _defaultValue;

        // With the example row, getValue("id1", 2) returns "z" and getValue("id1", 4) returns the
        // default.
        if (dic.ContainsKey(_guid) && _subscript < dic[_guid].Length)
        {
            _changeWord = dic[_guid][_subscript];
            Debug.Log("csv get 2");
        }
        return _changeWord;
    }
}
