/*
 * Defines the extension a message packet can carry. ImageItem holds one image's type, ordering
 * index, code and raw bytes, and MessagePackEx bundles font styling, file details, a session ID
 * and ordered lists of images and text fragments. ImageItem orders by Index, so sorting the image
 * list puts pictures back in index order, and GetMsgListStr joins the text fragments back into one
 * string. Both types release their buffers and lists on Dispose. The receive time is stamped
 * locally at construction and kept out of binary serialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace ALVEVAN.MP.Package
{
    /// <summary>
    /// 图片数据包
    /// </summary>
    [Serializable]
    public class ImageItem : IComparable, IDisposable
    {
        private int _Type;
        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Type = value; }
        }

        /// <summary>
        /// Ordering key used by CompareTo; items with the same Index compare as equal, and
        /// List.Sort does not keep their original relative order.
        /// </summary>
        private int _Index;
        /// <summary>
        /// 索引
        /// </summary>
        public int Index
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Index; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Index = value; }
        }

        private string _Code;
        /// <summary>
        /// 图片编码和后缀名
        /// </summary>
        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Code; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Code = value; }
        }

        /// <summary>
        /// Raw image bytes; Dispose zeroes this array in place, so any other reference to the same
        /// array sees zeros afterwards.
        /// </summary>
        private byte[] _Data;
        /// <summary>
        /// 图片二进制数据
        /// </summary>
        public byte[] Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Data; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Data = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(object obj)
        {
            int result = 0;
            // An argument that is not an ImageItem, null included, returns 0, so it is treated as
            // equal to this item.
            if (obj is ImageItem)
            {
                ImageItem item = obj as ImageItem;
                // Example: an item with Index 2 compared against one with Index 5 gives a negative
                // result, so the Index 2 item sorts first.
                return this.Index.CompareTo(item.Index);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (Data != null)
            {
                // The bytes are zeroed before the reference is dropped, so the image content is
                // cleared from this array instead of staying there until garbage collection.
                Array.Clear(Data, 0, Data.Length);
                Data = null;
            }
        }
    }

    /// <summary>
    /// 消息扩展包
    /// </summary>
    [Serializable]
    public class MessagePackEx : IDisposable
    {
        private EMsgExType _MsgExType;
        /// <summary>
        /// 消息的扩展类型
        /// </summary>
        public EMsgExType MsgExType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MsgExType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MsgExType = value; }
        }

        /// <summary>
        /// Not assigned in the constructor, so it stays Guid.Empty until it is set.
        /// </summary>
        private Guid _SessionId;
        /// <summary>
        /// 消息会话ID
        /// </summary>
        public Guid SessionId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SessionId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _SessionId = value; }
        }

        /// <summary>
        /// Starts at 0; the constructor sets no styling, so FontSize is 0, the flags are false and
        /// FontFamily, Foreground and Background are null until assigned.
        /// </summary>
        private double _FontSize;
        /// <summary>
        /// 消息字体大小
        /// </summary>
        public double FontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _FontSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FontSize = value; }
        }

        private string _FontFamily;
        /// <summary>
        /// 消息字体名称
        /// </summary>
        public string FontFamily
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _FontFamily; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FontFamily = value; }
        }

        private string _Foreground;
        /// <summary>
        /// 前景色
        /// </summary>
        public string Foreground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Foreground; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Foreground = value; }
        }

        private string _Background;
        /// <summary>
        /// 背景色
        /// </summary>
        public string Background
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Background; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Background = value; }
        }

        private bool _IsBold;
        /// <summary>
        /// 是否加粗
        /// </summary>
        public bool IsBold
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsBold; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsBold = value; }
        }

        private bool _IsItalic;
        /// <summary>
        /// 是否倾斜
        /// </summary>
        public bool IsItalic
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsItalic; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsItalic = value; }
        }

        private bool _IsUnderline;
        /// <summary>
        /// 是否有下划线
        /// </summary>
        public bool IsUnderline
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsUnderline; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsUnderline = value; }
        }

        /// <summary>
        /// FileName, FileSize and FileCmd are plain values with no checks in this class; FileSize
        /// is a long, so sizes above the int range fit.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _FileName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FileName = value; }
        }

        private long _FileSize;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _FileSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FileSize = value; }
        }

        private int _FileCmd;
        /// <summary>
        /// 文件命令
        /// </summary>
        public int FileCmd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _FileCmd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FileCmd = value; }
        }

        /// <summary>
        /// NonSerialized keeps this field out of binary serialization, so its value is never
        /// carried over from the sender.
        /// </summary>
        [JsonIgnore]
        [NonSerialized]
        private DateTime _ReceiveTime;
        /// <summary>
        /// 收到时间
        /// </summary>
        [JsonIgnore]
        public DateTime ReceiveTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ReceiveTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ReceiveTime = value; }
        }

        /// <summary>
        /// Created empty by the constructor so images can be added at once; Dispose sets it to
        /// null, so code running after disposal has to check it.
        /// </summary>
        private List<ImageItem> _ImageList;
        /// <summary>
        /// 图片集
        /// </summary>
        public List<ImageItem> ImageList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ImageList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ImageList = value; }
        }

        /// <summary>
        /// Holds the message text as ordered fragments; GetMsgListStr concatenates them in list
        /// order.
        /// </summary>
        private List<string> _MsgList;
        /// <summary>
        /// 消息集
        /// </summary>
        public List<string> MsgList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MsgList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MsgList = value; }
        }

        /// <summary>
        /// 获取消息内容
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMsgListStr()
        {
            StringBuilder txt = new StringBuilder(string.Empty);
            // A null or empty list produces an empty string, never null.
            if (_MsgList != null && _MsgList.Count > 0)
            {
                // Fragments are appended with no separator, e.g. the fragments "Hello " and
                // "world" give "Hello world".
                for (int i = 0; i < _MsgList.Count; i++)
                {
                    txt.Append(_MsgList[i]);
                }
            }
            return txt.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessagePackEx()
        {
            // DateTime.Now is local time, so the value reflects the clock of the machine where
            // this object is constructed.
            _ReceiveTime = DateTime.Now;
            _ImageList = new List<ImageItem>();
            _MsgList = new List<string>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (_ImageList != null)
            {
                // Clear only removes the entries and does not call ImageItem.Dispose, so their
                // Data arrays keep their bytes.
                _ImageList.Clear();
                _ImageList = null;
            }
            if (_MsgList != null)
            {
                _MsgList.Clear();
                _MsgList = null;
            }
            // Only reference-type styling and file fields are dropped; numbers, flags and
            // SessionId keep their values after Dispose.
            _FontFamily = null;
            _Foreground = null;
            _Background = null;
            _FileName = null;
        }
    }
}
