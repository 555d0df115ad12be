using System.IO;
using UnityEngine;
using TMPro;

public class LoadTMPAssetBundle : MonoBehaviour
{
    [SerializeField]
    string folder = "Translation";
    [SerializeField]
    private TMP_FontAsset targetTMPAsset;
    // Start is called before the first frame update
    void Start()
    {
        string filePath = Application.dataPath + "/" + folder + "/font";      // 対象フォントの場所+ファイル名
        Debug.Log("hoge:" + filePath);    // 読込テスト

        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = Application.persistentDataPath + "/" + folder + "/font";
        }

        if (!File.Exists(filePath))
        {
            return;
        }

        AssetBundle asset = AssetBundle.LoadFromFile(filePath);

        if (asset == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            return;
        }
        TMP_FontAsset[] tMP_Fonts = asset.LoadAllAssets<TMP_FontAsset>();
        foreach(TMP_FontAsset _f in tMP_Fonts)
        {
            // A later load of the scene gets new copies of the same fonts; each name joins once.
            if (!targetTMPAsset.fallbackFontAssetTable.Exists(f => f.name == _f.name))
                targetTMPAsset.fallbackFontAssetTable.Add(_f);
        }

        asset.Unload(false);
    }
}
