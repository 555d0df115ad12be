/*
 * Writes scene objects' names to CSV. check, run from the field's context menu, collects every
 * RayCastObjectBase in the scene. exportCSV turns that list into a header row plus one row per
 * distinct name-asset guid and hands the rows to CSVController. dic records the guids already
 * written and is cleared at the start of each export.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MyCommands
{
    /// <summary>
    /// テキストエディタを出力するコマンド ※未使用
    /// </summary>
    public class ObjectCSVExporter : CSVExporterBase
    {

        /// <summary>
        /// Right-clicking this field in the Inspector offers a check entry that calls the check
        /// method below.
        /// </summary>
        [ContextMenuItem("check", "check")]
        public List<RayCastObjectBase> rayCastObjectBases = new List<RayCastObjectBase>();

        /// <summary>
        /// Fills the list with the scene's RayCastObjectBase objects, inactive ones included.
        /// </summary>
        protected void check()
        {
            rayCastObjectBases = new List<RayCastObjectBase>(FindObjectsByType<RayCastObjectBase>(FindObjectsInactive.Include, FindObjectsSortMode.None));
        }

        protected override void exportCSV()
        {

            List<string> exportLine = new List<string>();
            //Labels
            exportLine.Add(createLine("memo1", "memo2", "id", "data1", "data2", "data3", "data4"));

            //objects
            dic.Clear();
            foreach (RayCastObjectBase rayCastObjectBase in rayCastObjectBases)
            {
                // Objects without a name asset are skipped, because they have no guid to use as
                // the id.
                if (rayCastObjectBase == null || rayCastObjectBase.ObjectNameSO == null) continue;
                // One row per name entry; the object name goes in memo1 and data1.
                string guid = rayCastObjectBase.ObjectNameSO.guid;
                // Later objects with a guid already seen are dropped, so the first object in list
                // order supplies the name.
                if (dic.ContainsKey(guid)) continue;
                dic.Add(guid, rayCastObjectBase.ObjectName);
                exportLine.Add(createLine(rayCastObjectBase.ObjectName, "-", guid, rayCastObjectBase.ObjectName, "-", "-", "-"));
            }

            if (exportLine.Count > 0)
            {
                CSVController.exportCSV(fileName, exportLine);
            }
        }
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }
}
