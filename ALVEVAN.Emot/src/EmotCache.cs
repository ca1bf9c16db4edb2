/*
 * Loads the emoticon list once, on first use of the class, by deserializing an XML resource
 * embedded in this assembly, then gives each item a full-size and a small image path built from
 * its file names. The static constructor creates the lock and calls InitEmotCache, which reads the
 * resource and passes it to getEmotList; that method returns an empty list instead of throwing on
 * bad data. Get then scans the shared list by code, and calling InitEmotCache again replaces the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;

namespace ALVEVAN.Emot
{
    /// <summary>
    /// 表情缓存，初始化整个系统的表情列表
    /// </summary>
    public static class EmotCache
    {
        /// <summary>
        /// 系统的表情列表
        /// </summary>
        private static List<EmotItem> _emotList = null;

        /// <summary>
        /// 初始化时使用的锁
        /// </summary>
        private static object _lockObj;

        /// <summary>
        /// 系统的表情列表
        /// </summary>
        public static List<EmotItem> EmotList
        {
            // Returns the live shared list, so any change a caller makes also changes what Get
            // searches.
            get { return _emotList; }
        }

        #region 构造函数

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static EmotCache()
        {
            _emotList = null;
            // The lock has to exist before InitEmotCache runs, because that method locks on it.
            _lockObj = new object();
            InitEmotCache();
        }

        #endregion

        #region 主要方法

        /// <summary>
        /// 获取表情项
        /// </summary>
        /// <param name="code">表情代码</param>
        /// <returns></returns>
        public static EmotItem Get(string code)
        {
            EmotItem emot = null;
            // Returns null when the list is empty or no code matches; string == is an exact,
            // case-sensitive match, and the first match wins, so a later duplicate code is never
            // returned.
            if (_emotList != null && _emotList.Count > 0)
            {
                for (int i = 0; i < _emotList.Count; i++)
                {
                    EmotItem item = _emotList[i];
                    if (item.Code == code)
                    {
                        emot = item;
                        break;
                    }
                }
            }

            return emot;
        }

        /// <summary>
        /// 初始化表情缓存
        /// </summary>
        public static void InitEmotCache()
        {
            lock (_lockObj)
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                // If this name matches no resource the stream is null, the StreamReader in
                // getEmotList throws, and that exception is caught, so the list ends up empty
                // rather than null.
                using (Stream stream = asm.GetManifestResourceStream("ALVEVAN.Emot.emot.xml"))
                {
                    List<EmotItem> emotList = getEmotList(stream);
                    if (emotList != null && emotList.Count > 0)
                    {
                        for (int i = 0; i < emotList.Count; i++)
                        {
                            EmotItem item = emotList[i];
                            item.Source = string.Format("app://alvevan.emot/emots/{0}", item.FileName);
                            item.MiniSource = string.Format("app://alvevan.emot/emots/minis/{0}", item.MiniFileName);
                        }
                    }
                    // Published only once every source is set, so an unlocked Get never sees a
                    // half-filled list.
                    _emotList = emotList;
                }
            }
        }

        /// <summary>
        /// 从指定的流中获取数据
        /// </summary>
        /// <param name="stream">流</param>
        /// <returns></returns>
        static List<EmotItem> getEmotList(Stream stream)
        {
            List<EmotItem> list = new List<EmotItem>();
            try
            {
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(List<EmotItem>));
                    object obj = xs.Deserialize(sr);
                    if (obj is List<EmotItem>)
                        list = obj as List<EmotItem>;
                    xs = null;
                }
            }
            catch (Exception)
            { }

            return list;
        }
        #endregion
    }
}
