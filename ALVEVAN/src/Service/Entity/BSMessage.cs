/*
 * Represents a chat message in the browser-server form: sender, receiver, optional group and
 * session IDs, a type code, styling flags, images and text fragments, plus a creation time and a
 * Tick stamp. The constructor fills every ID with Guid.Empty and every string with an empty
 * string, creates empty lists and stamps both times from the local clock. Equality depends only on
 * Tick, which UpdateTick can refresh, so Tick serves as the message's identity. Dispose clears the
 * lists and drops the strings, leaving the value fields as they are.
 */
using ALVEVAN.MP.Package;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
namespace ALVEVAN.Service.Entity
{
    /// <summary>
    /// B-S结构的消息包
    /// </summary>
    [Serializable]
    public class BSMessage : IDisposable
    {
        private Guid _SendID;
        /// <summary>
        /// 发送者ID
        /// </summary>
        public Guid SendID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SendID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _SendID = value; }
        }

        private string _SendName;
        /// <summary>
        /// 发送者名称
        /// </summary>
        public string SendName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SendName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _SendName = value; }
        }

        private Guid _ReceiveID;
        /// <summary>
        /// 接收者ID,ReceiveID可能是群ID，也可能是用户个人ID
        /// 群ID需要服务端进行解析
        /// </summary>
        public Guid ReceiveID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ReceiveID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ReceiveID = value; }
        }

        /// <summary>
        /// A plain int with no range check, so any value outside the listed codes is stored as
        /// given.
        /// </summary>
        private int _MsgType;
        /// <summary>
        /// 消息类型 1用户消息 2群消息 3离线消息 4应答消息
        /// </summary>
        public int MsgType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MsgType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MsgType = value; }
        }

        private string _ReceiveName;
        /// <summary>
        /// 接收者名称
        /// </summary>
        public string ReceiveName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ReceiveName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ReceiveName = value; }
        }

        /// <summary>
        /// Stored separately from ReceiveID; nothing in this class ties the two together, so
        /// setting one does not update the other.
        /// </summary>
        private Guid _GroupID;
        /// <summary>
        /// 群ID
        /// </summary>
        public Guid GroupID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _GroupID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _GroupID = value; }
        }

        private string _GroupName;
        /// <summary>
        /// 群名称
        /// </summary>
        public string GroupName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _GroupName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _GroupName = value; }
        }

        private Guid _SessionID;
        /// <summary>
        /// 会话ID
        /// </summary>
        public Guid SessionID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SessionID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _SessionID = value; }
        }

        /// <summary>
        /// Same default (true) as MessagePack.IsDB, but it is a separate field that this class
        /// never copies from or to a packet.
        /// </summary>
        private bool _IsDB;
        /// <summary>
        /// 是否重启触发的消息（相当于最后一次用户发送过来的消息），非此类消息已经过期，会被丢弃
        /// </summary>
        public bool IsDB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsDB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsDB = value; }
        }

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
        /// Uses the same ImageItem type as MessagePackEx, so image entries from a packet can be
        /// placed in this list as they are.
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
        /// Taken from DateTime.Now in the constructor and never changed by UpdateTick, so it keeps
        /// the original creation moment.
        /// </summary>
        private DateTime _CreateTime;
        /// <summary>
        /// 消息创建时间
        /// </summary>
        public DateTime CreateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CreateTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CreateTime = value; }
        }

        /// <summary>
        /// DateTime.Ticks counts 100-nanosecond intervals, so two messages stamped within the same
        /// interval get the same Tick and compare as equal.
        /// </summary>
        private long _Tick;
        /// <summary>
        /// 时间戳唯一标识
        /// </summary>
        public long Tick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Tick; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Tick = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BSMessage()
        {
            // All IDs start as Guid.Empty and all strings as empty strings, so reading any of them
            // before assignment never yields null.
            _SendID = Guid.Empty;
            _SendName = string.Empty;
            _ReceiveID = Guid.Empty;
            _ReceiveName = string.Empty;
            _GroupID = Guid.Empty;
            _GroupName = string.Empty;
            _SessionID = Guid.Empty;
            // New messages default to IsDB true, the same default MessagePack's constructor uses.
            _IsDB = true;
            _FontFamily = string.Empty;
            _Foreground = string.Empty;
            _Background = string.Empty;
            _ImageList = new List<ImageItem>();
            _MsgList = new List<string>();
            // CreateTime and Tick read the clock in two separate calls, so Tick can be equal to or
            // slightly later than CreateTime.Ticks.
            _CreateTime = DateTime.Now;
            _Tick = DateTime.Now.Ticks;
        }

        /// <summary>
        /// 获取消息内容
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMsgListStr()
        {
            StringBuilder txt = new StringBuilder(string.Empty);
            // A null or empty list returns an empty string; otherwise fragments are appended in
            // order with no separator, e.g. "A", "B" and "C" give "ABC".
            if (_MsgList != null && _MsgList.Count > 0)
            {
                for (int i = 0; i < _MsgList.Count; i++)
                {
                    txt.Append(_MsgList[i]);
                }
            }
            return txt.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateTick()
        {
            // Refreshing Tick changes the message's identity: after this call it no longer equals
            // copies that still hold the old Tick.
            _Tick = DateTime.Now.Ticks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            bool result = false;

            // Null or an object of any other type fails the is test and yields false.
            if (obj is BSMessage)
            {
                // Only Tick is compared, e.g. two messages with different senders but the same
                // Tick count as equal.
                result = (obj as BSMessage).Tick.Equals(this.Tick);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return this.Tick.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (_ImageList != null)
            {
                // Clear drops the ImageItem references without disposing them, so their Data
                // arrays are left untouched.
                _ImageList.Clear();
                _ImageList = null;
            }
            if (_MsgList != null)
            {
                _MsgList.Clear();
                _MsgList = null;
            }
            // Only the strings and lists are released; IDs, flags, FontSize, CreateTime and Tick
            // keep their values, so Equals still works on a disposed message.
            _SendName = null;
            _ReceiveName = null;
            _GroupName = null;
            _FontFamily = null;
            _Foreground = null;
            _Background = null;
        }
    }
}
