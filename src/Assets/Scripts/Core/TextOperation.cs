/*
 * Creates or appends to a text file and reads a text file back line by line, both joining the
 * folder and file name with "//". Each CreateFile call adds one line, and LoadFile returns every
 * line as an ArrayList, or null when the file cannot be opened.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.IO;
using System.Collections;

namespace Assets.Scripts.Core
{
    class TextOperation
    {
        /// <summary>
        /// Built once, from Application.dataPath, when the class is first used; the jar:file form
        /// addresses entries inside an archive rather than a plain folder.
        /// </summary>
        public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";

        /// <summary>
        /// create file with content
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <param name="info"></param>
        public void CreateFile(string path, string name, string info)
        {
            StreamWriter sw;
            FileInfo t = new FileInfo(path + "//" + name);
            // Existing content is kept, so repeated calls add one line each rather than replacing
            // the file.
            if (!t.Exists)
            {
                sw = t.CreateText();
            }
            else
            {
                sw = t.AppendText();
            }
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// read file and return the content.
        /// return null if no file.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public ArrayList LoadFile(string path, string name)
        {
            StreamReader sr = null;
            try
            {
                // Any failure to open, such as a missing file or bad path, returns null rather
                // than an empty list, so callers must check for null separately from an empty
                // file.
                sr = File.OpenText(path + "//" + name);
            }
            catch
            {
                return null;
            }
            string line = String.Empty;

            ArrayList arrayList = new ArrayList();
            // ReadLine gives null at end of stream, so an empty file yields an empty list.
            while ((line = sr.ReadLine()) != null)
            {
                arrayList.Add(line);
            }
            sr.Close();
            sr.Dispose();
            return arrayList;
        }
    }
}
