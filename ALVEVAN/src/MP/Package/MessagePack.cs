/*
 * Holds one instant-messaging packet: a GUID identity, an integer code, text content, status
 * flags, an optional MessagePackEx extension and a RoutingPack. The constructor gives every packet
 * a fresh GUID, empty content and IsDB set to true. Equals compares packets only by that GUID, so
 * a copy rebuilt elsewhere with the same MessageID counts as the same packet. Dispose releases the
 * extension and the routing pack before dropping the content.
 */
using System;
using System.Runtime.CompilerServices;

namespace ALVEVAN.MP.Package
{
    /// <summary>
    /// 消息包
    /// </summary>
    [Serializable]
    public class MessagePack : IDisposable
    {
        /// <summary>
        /// Assigned a new GUID in the constructor; Equals relies on it alone, so overwriting it
        /// changes which packets this one is equal to.
        /// </summary>
        private Guid _MessageID;
        /// <summary>
        /// 消息ID
        /// </summary>
        public Guid MessageID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MessageID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MessageID = value; }
        }

        private int _MessageCode;
        /// <summary>
        /// 消息码
        /// </summary>
        public int MessageCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MessageCode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MessageCode = value; }
        }

        private string _MessageContent;
        /// <summary>
        /// 消息内容
        /// </summary>
        public string MessageContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MessageContent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MessageContent = value; }
        }

        /// <summary>
        /// Stored independently of MessagePackEx; nothing in this class keeps this flag and the
        /// extension reference in step, so neither can be inferred from the other.
        /// </summary>
        private bool _IsMsgEx;
        /// <summary>
        /// 是否是扩展消息
        /// </summary>
        public bool IsMsgEx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsMsgEx; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsMsgEx = value; }
        }

        private MessagePackEx _MessagePackEx;
        /// <summary>
        /// 扩展的消息
        /// </summary>
        public MessagePackEx MessagePackEx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MessagePackEx; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MessagePackEx = value; }
        }

        private RoutingPack _RoutingPack;
        /// <summary>
        /// 用于登录消息路由
        /// </summary>
        public RoutingPack RoutingPack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _RoutingPack; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _RoutingPack = value; }
        }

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

        private bool _IsSuccessed;
        /// <summary>
        /// 是否处理成功
        /// </summary>
        public bool IsSuccessed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsSuccessed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsSuccessed = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessagePack()
        {
            // Each construction yields a distinct ID, so two packets built one after another do
            // not share a MessageID unless one of them is reassigned.
            _MessageID = Guid.NewGuid();
            // Empty string rather than null, so a fresh packet's content can be read or measured
            // without a null check.
            _MessageContent = string.Empty;
            // New packets start with IsDB true; code building any other kind of packet has to set
            // it to false itself.
            _IsDB = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            bool result = false;

            // Any argument that is not a MessagePack, null included, fails the is test and yields
            // false.
            if (obj is MessagePack)
            {
                result = (obj as MessagePack).MessageID.Equals(this.MessageID);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return this.MessageID.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Each reference is set to null after disposal, so a second Dispose call skips both
            // branches instead of disposing the same objects again.
            if (_MessagePackEx != null)
            {
                _MessagePackEx.Dispose();
                _MessagePackEx = null;
            }
            if (_RoutingPack != null)
            {
                _RoutingPack.Dispose();
                _RoutingPack = null;
            }
            _MessageContent = null;
        }
    }
}
