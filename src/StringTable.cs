using System;
using System.Collections.Generic;
using System.IO;

namespace TransferLibrary
{
    /// <summary>
    /// The program's texts by id, read once from StringTable.txt beside the running program: one
    /// "id TAB text" a line. It only looks ids up; it decodes nothing.
    /// </summary>
    static class StringTable
    {
        static Dictionary<int, string> tablo;

        public static string Decrypt(int id)
        {
            if (tablo == null)
            {
                Dictionary<int, string> okunan = new Dictionary<int, string>();
                foreach (string satir in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StringTable.txt")))
                {
                    int tab = satir.IndexOf('\t');
                    if (tab > 0)
                        okunan[int.Parse(satir.Substring(0, tab))] = satir.Substring(tab + 1);
                }
                tablo = okunan;
            }
            string metin;
            if (!tablo.TryGetValue(id, out metin))
                throw new KeyNotFoundException("StringTable has no text for id " + id);
            return metin;
        }
    }
}
