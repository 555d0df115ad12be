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
        /// Adds a right-click "check" entry on this field in the Inspector.
        /// </summary>
        [ContextMenuItem("check", "check")]
        public List<RayCastObjectBase> rayCastObjectBases = new List<RayCastObjectBase>();

        /// <summary>
        /// Writes nothing.
        /// </summary>
        protected override void exportCSV()
        {
        }
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }
}
