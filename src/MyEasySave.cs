/*
 * Wraps ES3 storage by key. Primitive T values are saved and loaded directly, and any other T is
 * turned into a JsonUtility JSON string and stored as a string. An empty file name uses the ES3
 * default file. Load checks the file and key first, and when either is missing it logs an error
 * and returns default(T). A value must be loaded with the same T it was saved with, since T
 * decides the stored form.
 */
using UnityEngine;

/// <summary>
/// ES3クラスをラッピングして、独自の機能を追加しているクラス
/// ES3はサードパーティソフト
/// プリミティブ、比較的単純なクラスならそのまま保存、データの欠損が怪しいものはパースして文字列で保存
/// ファイル名を指定しないとデフォルト名
/// </summary>
public static class MyEasySave<T>
{
    /// <summary>
    /// 保存
    /// </summary>
    public static void Save(string _key, T _t, string _fileName = "")
    {
        //プリミティブ型かどうか管理する
        //プリミティブ＝intやfloatなどそのまま保存しても整合性を取れるクラス
        if (typeof(T).IsPrimitive == true)
        {
            if (_fileName == "")
            {
                ES3.Save<T>(_key, _t);
            }
            else
            {
                ES3.Save<T>(_key, _t, _fileName);
            }
        }
        else
        {
            //プリミティブじゃない（複雑な型は文字列にして保存
            string jsonString = JsonUtility.ToJson(_t);
            // string and decimal are not primitive in .NET, so they also take this JSON path.
            if (_fileName == "")
            {
                ES3.Save<string>(_key, jsonString);
            }
            else
            {
                ES3.Save<string>(_key, jsonString, _fileName);
            }
        }
    }

    public static T Load(string _key, string _fileName = "")
    {
        //ファイルが存在したらロードを試みる
        if (checkKey(_key, _fileName) == true)
        {
            //プリミティブ型かどうか管理する
            //プリミティブ＝intやfloatなどそのまま保存しても整合性を取れるクラス
            if (typeof(T).IsPrimitive == true)
            {
                if (_fileName == "")
                {
                    return ES3.Load<T>(_key);
                }
                else
                {
                    return ES3.Load<T>(_key, _fileName);
                }
            }
            else
            {
                //プリミティブじゃない（複雑な型は文字列にして保存
                string jsonString;
                if (_fileName == "")
                {
                    jsonString = ES3.Load<string>(_key);
                }
                else
                {
                    jsonString = ES3.Load<string>(_key, _fileName);
                }
                //文字列を複雑な型にする
                return JsonUtility.FromJson<T>(jsonString);
            }
        }
        else
        {
            Debug.LogError("not found load key:" + _key);
            // default(T) is 0 for numeric types and null for reference types.
            return default(T);
        }
    }

    /// <summary>
    /// キーが存在しているか確認する
    /// </summary>
    public static bool checkKey(string _key, string _fileName)
    {
        //ファイルが存在したらロードを試みる
        if (_fileName == "")
        {
            // && short-circuits, so the key is looked up only when the file exists.
            return ES3.FileExists() && ES3.KeyExists(_key);
        }
        else
        {
            return ES3.FileExists(_fileName) && ES3.KeyExists(_key, _fileName);
        }
    }

}
