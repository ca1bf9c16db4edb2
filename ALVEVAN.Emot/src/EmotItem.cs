/*
 * Holds one emoticon read from the embedded XML: an ID, the text code that EmotCache.Get matches
 * on, and the file names of the full-size and small images. XmlSerializer fills it through the
 * public read/write properties, which is why every field has a plain getter and setter and the
 * class keeps its implicit parameterless constructor.
 */
using System;
using System.Xml.Serialization;

namespace ALVEVAN.Emot
{
    /// <summary>
    /// 系统的单个表情项
    /// </summary>
    [Serializable]
    public class EmotItem
    {
        #region 实体字段

        // 编号
        private int _id;
        // 表情代码，用于搜索
        private string _code;
        // 文件名
        private string _fileName;
        // 迷你版本的文件名
        private string _miniFileName;

        #endregion

        #region 不参与序列化

        /// <summary>
        /// These two are not meant to come from the data file; EmotCache.InitEmotCache sets them
        /// from FileName and MiniFileName after loading.
        /// </summary>
        [NonSerialized]
        private string _source;
        [NonSerialized]
        private string _miniSource;
        #endregion

        #region 属性

        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 表情代码
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 完整的表情文件名
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        /// <summary>
        /// 迷你图片的文件名
        /// </summary>
        public string MiniFileName
        {
            get { return _miniFileName; }
            set { _miniFileName = value; }
        }

        /// <summary>
        /// 完整的打包路径
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }
        /// <summary>
        /// 迷你图标源
        /// </summary>
        public string MiniSource
        {
            get { return _miniSource; }
            set { _miniSource = value; }
        }

        #endregion
    }
}
