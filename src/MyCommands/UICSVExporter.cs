using UnityEngine;


namespace MyCommands
{
    /// <summary>
    /// テキストエディタを出力するコマンド ※未使用
    /// </summary>
    public class UICSVExporter : CSVExporterBase
    {

    }
}
