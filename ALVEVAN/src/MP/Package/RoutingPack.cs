/*
 * Holds the routing details of one message: the receiver, the sender with avatar code and status,
 * and a group. A new instance starts with empty Guids and empty strings rather than nulls. Dispose
 * sets only the four strings back to null and leaves the Guids and status as they were.
 */
using System;

namespace ALVEVAN.MP.Package
{
    [Serializable]
    public class RoutingPack : IDisposable
    {
        private System.Guid mReceiveID;

        public System.Guid ReceiveID
        {
            get { return mReceiveID; }
            set { mReceiveID = value; }
        }

        private string mReceiveName;

        public string ReceiveName
        {
            get { return mReceiveName; }
            set { mReceiveName = value; }
        }

        private Guid mSendID;

        public Guid SendID
        {
            get { return mSendID; }
            set { mSendID = value; }
        }

        private string mSendName;

        public string SendName
        {
            get { return mSendName; }
            set { mSendName = value; }
        }
        private string mSendFaceCode;

        public string SendFaceCode
        {
            get { return mSendFaceCode; }
            set { mSendFaceCode = value; }
        }

        /// <summary>
        /// The constructor never sets this field, so it stays at the int default 0, which the
        /// SendStatus summary marks as offline.
        /// </summary>
        private int mSendStatus;

        /// <summary>
        /// 0:离线
        /// 1.在线
        /// </summary>
        public int SendStatus
        {
            get { return mSendStatus; }
            set { mSendStatus = value; }
        }


        private Guid mGroupID;

        public Guid GroupID
        {
            get { return mGroupID; }
            set { mGroupID = value; }
        }

        private string mGroupName;

        public string GroupName
        {
            get { return mGroupName; }
            set { mGroupName = value; }
        }

        /// <summary>
        /// Because the strings start empty, a fresh pack never returns null from its string
        /// getters.
        /// </summary>
        public RoutingPack()
        {
            this.mReceiveID = Guid.Empty;
            this.mReceiveName = string.Empty;
            this.mSendID = Guid.Empty;
            this.mSendName = string.Empty;
            this.mSendFaceCode = string.Empty;
            this.mGroupID = Guid.Empty;
            this.mGroupName = string.Empty;
        }

        /// <summary>
        /// Nothing unmanaged is released here. After this call the string getters return null while
        /// the Guids still hold their values.
        /// </summary>
        public void Dispose()
        {
            this.mReceiveName = null;
            this.mSendName = null;
            this.mSendFaceCode = null;
            this.mGroupName = null;
        }
    }
}
