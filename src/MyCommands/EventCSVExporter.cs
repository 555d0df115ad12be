/*
 * Builds CSV rows for event assets and hands them to CSVController to write to fileName. The list
 * starts with a fixed header row, then has one row per asset with its name, a dash, its guid, the
 * name again, its description, memo and hint.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MyCommands
{
    /// <summary>
    /// テキストエディタを出力するコマンド ※未使用
    /// </summary>
    public class EventCSVExporter : CSVExporterBase
    {
        public EventScriptableObject[] eventScriptableObjects;


        protected override void exportCSV()
        {

            List<string> exportLine = new List<string>();

            //Labels
            exportLine.Add(createLine("memo1", "memo2", "id", "data1", "data2", "data3", "data4"));

            //events
            foreach (EventScriptableObject eventScriptableObject in eventScriptableObjects)
            {
                // Empty array slots are skipped, so they leave no blank row.
                if (eventScriptableObject == null) continue;
                exportLine.Add(createLine(eventScriptableObject.eventName, "-", eventScriptableObject.guid, eventScriptableObject.eventName, eventScriptableObject.description, eventScriptableObject.memo,eventScriptableObject.hint));
            }


            if (exportLine.Count > 0)
            {
                CSVController.exportCSV(fileName, exportLine);
            }
        }

    }
}
