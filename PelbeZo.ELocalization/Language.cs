/*
 * Stores a language's name and its key-to-text translation map, and converts it to and from a
 * binary file. Save writes fields in a fixed order: a presence flag, the name, a count, then key
 * and value pairs. Open reads them back in that same order. The name and each value carry their
 * own null flag, but keys do not, so the two methods must stay in step.
 */
using System.Collections.Generic;
using System.IO;
using System;
namespace PelbeZo.ELocalization
{
    /// <summary>
    /// 语言类，使用新建文件进行保存
    /// </summary>
    [Serializable]
    public class Language
    {
        //语言的名字
        public string Name;
        //存储翻译的内容
        private Dictionary<string, string> content;
        /// <summary>
        /// The dictionary is kept as passed, not copied, so GetContent and the edit methods act on
        /// the caller's map.
        /// </summary>
        public Language(Dictionary<string, string> content)
        {
            this.content = content;
        }

        public bool ContainsNote(string Key)
        {
            return content.ContainsKey(Key);
        }
        //返回对应的内容
        public string GetNote(string Key)
        {
            // A missing key yields the fixed text "undefind" rather than null; ContainsNote tells
            // this apart from a stored value with the same text.
            if (content.ContainsKey(Key))
                return content[Key];
            else
                return "undefind";
        }
        public bool RemoveByKey(string key)
        {
            if (content.ContainsKey(key))
            {
                content.Remove(key);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only replaces an existing entry and never adds one; use Add for new keys.
        /// </summary>
        public bool EditValue(string key, string newValue)
        {
            if (content.ContainsKey(key))
            {
                content[key] = newValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns false on a duplicate key instead of throwing as Dictionary.Add would, and never
        /// overwrites.
        /// </summary>
        public bool Add(string key, string value)
        {
            if (!content.ContainsKey(key))
            {
                content.Add(key, value);
                return true;
            }
            return false;
        }
        public Dictionary<string, string> GetContent()
        {
            return content;
        }
    }
    /// <summary>
    /// 这是一个工具类，可以把本地的语言文件打开，转换为对象类型
    /// </summary>
    public static class LanguageStream
    {
        public static Language Open(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // A false first flag means Save was given a null Language, so null is returned.
                if (!br.ReadBoolean())
                    return null;
                string name = ReadString(br);
                int count = br.ReadInt32();
                Dictionary<string, string> content = null;
                // A negative count, which Save writes as -1 for a null map, leaves the content
                // null.
                if (count >= 0)
                {
                    content = new Dictionary<string, string>();
                    for (int i = 0; i < count; i++)
                    {
                        // Keys are read without a null flag because Save writes them with a plain
                        // Write.
                        string key = br.ReadString();
                        content[key] = ReadString(br);
                    }
                }
                Language l = new Language(content);
                l.Name = name;
                return l;
            }
        }
        public static bool Save(Language l, string path)
        {
            // Deleting first makes OpenOrCreate start from an empty file, so no old bytes trail a
            // shorter file.
            if (File.Exists(path))
                File.Delete(path);
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                bw.Write(l != null);
                if (l == null)
                    return true;
                WriteString(bw, l.Name);
                Dictionary<string, string> content = l.GetContent();
                if (content == null)
                {
                    bw.Write(-1);
                    return true;
                }
                // Example: name "en" with {"hi":"hello"} is written as true, true+"en", 1, "hi",
                // true+"hello".
                bw.Write(content.Count);
                foreach (KeyValuePair<string, string> pair in content)
                {
                    bw.Write(pair.Key);
                    WriteString(bw, pair.Value);
                }
                return true;
            }
        }
        /// <summary>
        /// The bool written first lets a null string round-trip; ReadString reads the same flag
        /// back.
        /// </summary>
        private static void WriteString(BinaryWriter bw, string s)
        {
            bw.Write(s != null);
            if (s != null)
                bw.Write(s);
        }
        private static string ReadString(BinaryReader br)
        {
            return br.ReadBoolean() ? br.ReadString() : null;
        }
    }
}
