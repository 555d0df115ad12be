/*
 * Exports every talk line in the scene to CSV. It finds all MyTalkCommands, inactive ones
 * included, and writes one row per SubTalk in each: the command's description, the line's 1-based
 * position among that command's talk steps, its guid and its text. The rows go to CSVController
 * after a header row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace MyCommands
{
    /// <summary>
    /// テキストエディタを出力するコマンド ※未使用
    /// </summary>
    public class TalkCSVExporter : CSVExporterBase
    {
        public Dictionary<string, string> talkDic = new Dictionary<string, string>();

        protected override void exportCSV()
        {

            List<string> exportLine = new List<string>();
            MyTalkCommands[] myTalkCommands = FindObjectsByType<MyTalkCommands>(FindObjectsInactive.Include, FindObjectsSortMode.None);

            //Labels
            exportLine.Add(createLine("memo1", "memo2", "id", "data1", "data2", "data3", "data4"));

            //talks
            foreach(MyTalkCommands command in myTalkCommands)
            {
                int count = 0;
                foreach(SubCommandBase sub in command.subCommandBases)
                {
                    // Other sub-command types are skipped and not counted, so talk, wait, talk
                    // gives the numbers 1 and 2.
                    if(sub.GetType() == typeof(SubTalk))
                    {
                        count++;
                        SubTalk subTalk = (SubTalk)sub;
                        exportLine.Add(createLine(command.description,count.ToString(),
                        subTalk.guid, subTalk.talk, "-", "-", "-" ));
                    }
                }
            }


            if (exportLine.Count > 0)
            {
                CSVController.exportCSV(fileName, exportLine);
            }
        }

    }
}
