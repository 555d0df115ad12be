/*
 * Writes item assets to CSV through CSVController. After a header row, each item gives one row:
 * its name in memo1 and data1, its guid as id, its description in data2, and dashes in the unused
 * columns.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MyCommands
{
    /// <summary>
    /// テキストエディタを出力するコマンド ※未使用
    /// </summary>
    public class ItemCSVExporter : CSVExporterBase
    {
        public ItemScriptableObject[] itemScriptableObjects;


        protected override void exportCSV()
        {

            List<string> exportLine = new List<string>();

            //Labels
            exportLine.Add(createLine("memo1", "memo2", "id", "data1", "data2", "data3", "data4"));

            //items
            foreach (ItemScriptableObject itemScriptableObject in itemScriptableObjects)
            {
                // Null entries in the array are left out of the file.
                if (itemScriptableObject == null) continue;
                exportLine.Add(createLine(itemScriptableObject.ItemName,
                    "-", itemScriptableObject.guid, itemScriptableObject.ItemName,itemScriptableObject.description, "-","-"));
            }


            if (exportLine.Count > 0)
            {
                CSVController.exportCSV(fileName, exportLine);
            }
        }

    }
}
