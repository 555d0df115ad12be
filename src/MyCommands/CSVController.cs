/*
 * Saves rows to a UTF-8 text file, one row per line, and converts newlines to and from the <LF>
 * marker so that a multi-line value stays on one row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Profiling;

namespace MyCommands
{
    /// <summary>
    /// データを外部出力するCSV
    /// </summary>
    public static class CSVController
    {
        public static void exportCSV(string fileName, List<string> line)
        {
            // The false argument makes the writer overwrite any existing file instead of appending
            // to it.
            StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8);
            foreach (string l in line)
            {
                writer.WriteLine(l.Replace("\n", "<LF>"));
            }
            writer.Flush();
            writer.Close();
        }

        public static string newLineReplace(string _line)
        {
            return _line.Replace("<LF>", "\n");
        }
    }

}
