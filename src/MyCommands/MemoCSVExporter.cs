/*
 * Writes memo assets to CSV through CSVController. After the header, each memo gives one row with
 * dashes in both memo columns, its guid as id, and its name and text in data1 and data2.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MyCommands
{
    /// <summary>
    /// テキストエディタを出力するコマンド ※未使用
    /// </summary>
    public class MemoCSVExporter : CSVExporterBase
    {
        public MemoScriptableObject[] memoScriptableObjects;


        protected override void exportCSV()
        {

            List<string> exportLine = new List<string>();
            //Labels
            exportLine.Add(createLine("memo1", "memo2", "id", "data1", "data2", "data3", "data4"));

            //memos
            foreach (MemoScriptableObject memoScriptableObject in memoScriptableObjects)
            {
                // Unassigned slots produce no row.
                if (memoScriptableObject == null) continue;
                exportLine.Add(createLine("-",  "-",  memoScriptableObject.guid, memoScriptableObject.memoName, memoScriptableObject.memo, "-", "-"));
            }


            if (exportLine.Count > 0)
            {
                CSVController.exportCSV(fileName, exportLine);
            }
        }

    }
}
