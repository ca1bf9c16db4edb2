/*
 * Builds a table of face-value codes from an embedded XML resource once, in the static
 * constructor, and serves lookups from it. InitFaceDict opens the resource, ReadFaceCodeXml
 * turns it into a list of strings, and each code becomes a FaceItem whose Path names an embedded
 * picture. Get and FaceDict only read the filled dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace ALVEVAN.Face
{
    /// <summary>
    /// 面值缓冲
    /// </summary>
    public static class FaceCache
    {
        /// <summary>
        /// 面值字典
        /// </summary>
        private static IDictionary<string, FaceItem> _faceDict;

        /// <summary>
        /// 面值字典线程同步锁
        /// </summary>
        private static readonly object _syncRoot;

        /// <summary>
        /// 面值字典
        /// </summary>
        public static IDictionary<string, FaceItem> FaceDict
        {
            // Returns the cache's own dictionary instance, so a change a caller makes through it
            // is also seen by Get.
            get { return _faceDict; }
        }

        /// <summary>
        /// 静态构造方法
        /// </summary>
        static FaceCache()
        {
            // Both fields must exist before InitFaceDict runs, because it locks on _syncRoot
            // and adds to _faceDict.
            _faceDict = new Dictionary<string, FaceItem>();
            _syncRoot = new object();
            InitFaceDict();
        }

        /// <summary>
        /// 获取指定代码的面值
        /// </summary>
        /// <param name="code">面值代码</param>
        /// <returns>若面值存在,则返回面值值;否则,返回null</returns>
        public static FaceItem Get(string code)
        {
            FaceItem fc = null;
            // Null, empty or whitespace-only codes return null without a lookup.
            if (string.IsNullOrWhiteSpace(code))
            {
                return fc;
            }
            if (null != _faceDict && _faceDict.Count > 0)
            {
                // Keys match by exact, case-sensitive string, so "50" finds only the key "50"; an
                // unknown code leaves fc null.
                if (_faceDict.ContainsKey(code))
                {
                    fc = _faceDict[code];
                }
            }
            return fc;
        }

        /// <summary>
        /// 初始化面值
        /// </summary>
        private static void InitFaceDict()
        {
            lock (_syncRoot)
            {
                Assembly curAssembly = Assembly.GetExecutingAssembly();
                //获取嵌入式资源信息
                Stream s = curAssembly.GetManifestResourceStream("ALVEVAN.Face.faceCode.xml");
                // A missing resource gives a null stream, the reader then throws inside
                // ReadFaceCodeXml, the exception is swallowed, and the table stays empty.
                List<string> faceList = ReadFaceCodeXml(s);

                if (null != faceList && faceList.Count > 0)
                {
                    for (int i = 0; i < faceList.Count; i++)
                    {
                        FaceItem fc = new FaceItem();
                        fc.Code = faceList[i];
                        fc.IsResource = true;
                        // For code "50" this gives ALVEVAN.Face.pic.50.jpg, a manifest resource
                        // name rather than a file path.
                        fc.Path = string.Format("ALVEVAN.Face.pic.{0}.jpg", fc.Code);
                        // A code repeated in the XML keeps its first entry instead of making Add
                        // throw.
                        if (!_faceDict.ContainsKey(fc.Code))
                        {
                            _faceDict.Add(fc.Code, fc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析面值代码xml
        /// </summary>
        /// <param name="s">代码xml对应的嵌入式资源数据流</param>
        /// <returns>面值代码</returns>
        private static List<string> ReadFaceCodeXml(Stream s)
        {
            List<string> faceList = null;
            try
            {
                using (StreamReader reader = new StreamReader(s, Encoding.UTF8))
                {
                    // The XML must be in the serializer's List<string> form: an ArrayOfString root
                    // with one string element per code.
                    XmlSerializer xs = new XmlSerializer(typeof(List<string>));
                    object o = xs.Deserialize(reader);
                    if (null != o && o is List<string>)
                    {
                        faceList = o as List<string>;
                    }
                    xs = null;
                }
            }
            catch (Exception)
            {
            }
            return faceList;
        }
    }
}
