/***************************************
 *               配置流主体                          *
 ***************************************/
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
namespace PelbeZo.EConfig
{
    /// <summary>
    /// Keeps a string-keyed dictionary of arbitrary values in memory and stores it in one file with
    /// BinaryFormatter. The constructor loads the file if it exists, reading it back through
    /// AllowedTypesBinder so only the listed types can be bound; otherwise it starts empty.
    /// RemoveByKey, EditValue and ClearFile write the whole dictionary back at once. Add only takes
    /// effect between BeginInit and EndInit, and EndInit writes that batch in one save. After
    /// Dispose the dictionary is null, so no other member may be called.
    /// </summary>
    [Serializable]
    public class ConfigStream : IDisposable {
        Dictionary<string, object> content;    //序列化的信息
        string path;     //配置文件的路径
        bool init = false;

        /// <summary>
        /// 对流进行初始化
        /// </summary>
        public ConfigStream(string path) {
            // The path must be set before read(), which opens it.
            this.path = path;   //赋值路径

            if (File.Exists(path))
                content = read();   //读取文件内容
            else
                content = new Dictionary<string, object>();
        }

        //反序列化读取配置文件
        Dictionary<string,object> read() {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
                BinaryFormatter bf = new BinaryFormatter();
                // Dictionary serializes its comparer along with its entries, so the comparer's
                // type must be allowed too or reading back fails.
                bf.Binder = new AllowedTypesBinder(typeof(Dictionary<string, object>), typeof(KeyValuePair<string, object>), EqualityComparer<string>.Default.GetType());

                return (Dictionary<string, object>)bf.Deserialize(fs);
            }//这里using类似是一个try finally 会自动释放占用的资源
        }       //读取文件，把返回值存入变量
        //保存文件
        bool save() {
            //数据持久化存储
            if (File.Exists(path))
                File.Delete(path);  //如果文件已经存在就删除

            //写入序列化数据
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write)) {
                BinaryFormatter bf = new BinaryFormatter();
                // Each call writes the entire dictionary, replacing the file deleted above; the
                // result is always true, and failures come out as exceptions instead.
                bf.Serialize(fs, content);
                return true;

            }

        }
        /// <summary>
        /// 返回全部内容
        /// </summary>
        /// <returns>返回的content，其中包含所谓的全部内容，是泛型</returns>
        public Dictionary<string, object> GetContent() {
            return content;
        }
        /// <summary>
        /// 使用key来获取config键值对的值
        /// </summary>
        /// <param name="key">要获取的字符串字段</param>
        /// <returns>字符串字段所对应的值</returns>
        public object GetByKey(string key) {
            // A missing key does not throw; the caller gets back the string below, so ContainKey
            // is the way to test for a key first.
            if (content.ContainsKey(key))
            {
                return content[key];
            }
            else
                return "The wrong key!";
        }

        /// <summary>
        /// 根据键删除对应键值对
        /// </summary>
        /// <param name="key">删除要用到的key</param>
        /// <returns>操作是否成功</returns>
        public bool RemoveByKey(string key) {
            if (content.ContainsKey(key))
            {
                content.Remove(key);
                // Removal is saved at once, so each call rewrites the whole file.
                save();
                return true;
            }
            return false;   //不存在键
        }
        /// <summary>
        /// 更新键值对的值
        /// </summary>
        /// <param name="key">要更新的键值对</param>
        /// <param name="newValue">新值</param>
        /// <returns>return如果操作失败会返回false</returns>
        public bool EditValue(string key, object newValue) {
            //判断键是否存在
            if (content.ContainsKey(key))
            {
                // Only existing keys can be edited; a new key has to go through Add inside a
                // BeginInit/EndInit batch.
                content[key] = newValue;
                save();
                return true;
            }
            return false;   //不存在键
        }//根据键来进行更新值
        /// <summary>
        /// 添加键值对
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public void Add(string key,object value) {
            // Outside BeginInit/EndInit the call is ignored, and an existing key keeps its old
            // value; neither case is reported to the caller.
            if (init)
                if (!content.ContainsKey(key))
                    content.Add(key, value);

        }//添加键值对
        /// <summary>
        /// 开始初始化键值对
        /// </summary>
        public void BeginInit() {
            init = true;
        }//开始初始化
        /// <summary>
        /// 结束初始化
        /// </summary>
        public void EndInit() {
            init = false;

            // Nothing added since BeginInit is on disk until this save.
            save();
        }
        /// <summary>
        /// 查询是否存在key
        /// </summary>
        public bool ContainKey(string key)
        {
            if (content.ContainsKey(key))
                return true;
            else
                return false;
        }

        public void ClearFile(bool remove)
        {
            content.Clear();
            // With remove true the file is deleted, so the next ConfigStream on this path starts
            // empty; with false an empty dictionary is written.
            if (remove)
                File.Delete(path);
            else
                save();
        }
        public void Dispose()
        {
            // Only memory is touched here, so values added in an unfinished init batch are never
            // saved.
            content.Clear();
            content = null;
            path = null;
            GC.SuppressFinalize(this);
            
        }
    }

    /// <summary>
    /// 反序列化时只允许给定的类型，其他类型会抛出异常
    /// </summary>
    public class AllowedTypesBinder : SerializationBinder {
        Type[] allowed;

        public AllowedTypesBinder(params Type[] allowed) {
            this.allowed = allowed;
        }

        public override Type BindToType(string assemblyName, string typeName) {
            // Type.GetType returns null for a name it cannot resolve, and null is not in the list,
            // so that case throws as well.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (Array.IndexOf(allowed, type) < 0)
                throw new SerializationException("Type not allowed: " + typeName);
            return type;
        }
    }
}
