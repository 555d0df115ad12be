/*
 * Base component whose inspector context menu calls an overridable export hook; subclasses build
 * rows with createLine, which joins seven fields by commas, the last two defaulting to a dash.
 */
using UnityEngine;

public class CSVExporterBase : MonoBehaviour
{
    [SerializeField,ContextMenuItem("ExportCSV","exportCSV")]
    protected string fileName;

    protected virtual void exportCSV()
    {

    }

    protected string createLine(string a,string b, string c ,string d, string e,string f = "-" , string g = "-")      // カンマ区切りの1行を作成するメソッド
    {
        string[] args = {a, b, c, d, e, f, g };   // 引数を配列に格納
        return string.Join(",", args);              // 配列をカンマ区切りで連結
    }
}
