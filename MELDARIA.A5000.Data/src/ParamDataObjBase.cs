/*
 * Base class for one box's parameters. It keeps per-box bytes (address, box number, disabled flag,
 * protection level, order, grouping), exposes them as notifying properties, and tracks two flags
 * that drive device exchange. Each setter here marks the object for sending through SendFlag,
 * which raises SendFlagRaised; CreateSendEditData clears that mark. A reply to the query from
 * CreateQueryEditData is applied by ApplyEditData, which copies the disabled and protection bytes
 * and lowers QueryFlag, raising QueryFlagLowered. Derived classes supply the address, size,
 * channel and the stream reading and writing.
 */
using System;
using System.IO;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// パラメータの読み書きクラス（基底：接頭部のみの規定をしてる。ViewModelに対しては派生クラスが用いられる。）
    /// </summary>
    [Serializable]
    public abstract class ParamDataObjBase : ErrorCheckDataModelBase, IParamData
    {
        #region 派生クラスが宣言すべき抽象
        public abstract int DataAddress { get; }
        public abstract int DataSize { get; }
        public abstract int ChNo { get; }
        public abstract void Read(Stream ms, uint nFileVersion);
        public abstract void Write(Stream ms);
        public abstract void InitializeParamData();
        public abstract void ClearParamData();
        public abstract void NotifyClearParamDataPropertyChanged();
        #endregion

        #region 宣言
        protected ushort _ADDRESS;
        protected byte _BOXNO;

        // Object Data
        protected byte _DISABLED;           // 枠単位での有効/無効
        protected byte _PROTECTLEVEL;       // 枠単位での保護状態
        protected byte _ORDEROFBOX;         // 順序or段目
        protected byte _GROUPINGTYPE;
        protected byte _GROUPINGNO;
        #endregion

        #region コンストラクタ
        protected ParamDataObjBase()
        {
            _PROTECTLEVEL = 0x00;
        } 
        #endregion

        #region プロパティ
        public BOXNO BoxNo
        {
            get
            {
                return (BOXNO)this._BOXNO;
            }
        }

        public virtual CHAREA ChArea
        {
            get
            {
                // Maps the box number to the channel area written into query packets. Box numbers
                // not listed give CHAREA.NONE.
                switch (this.BoxNo)
                {
                    case BOXNO.BT_IN_FILTER:
                    case BOXNO.BT_IN_COMP:
                    case BOXNO.BT_GATE:
                    case BOXNO.BT_FBS:
                    case BOXNO.BT_IN_VR:
                        return CHAREA.INPUT;
                    case BOXNO.BT_OUT_FILTER:
                    case BOXNO.BT_SP_FILTER:
                    case BOXNO.BT_RM_VR:
                    case BOXNO.BT_MASTER_VR:
                        return CHAREA.OUTPUT;
                    case BOXNO.BT_IN_MUTE:
                        return CHAREA.MUTE;
                    default:
                        return CHAREA.NONE;
                }
            }
        }

        public virtual int OffSet
        {
            get
            {
                return this.Order;
            }
        }

        /// <summary>
        /// 枠単位有効無効
        /// </summary>
        public virtual bool IsDisabled
        {
            get
            {
                // Any nonzero byte reads as true; the setter stores 1 or 0.
                return Convert.ToBoolean(this._DISABLED);
            }

            set
            {
                this._DISABLED = Convert.ToByte(value);
                this.OnNotifyPropertyChanged("IsDisabled");
                this.SendFlag = true;
            }
        }

        /// <summary>
        /// 保護レベル
        /// </summary>
        public virtual ProtectionLevel ProtectionLevel
        {
            get
            {
                return (ProtectionLevel)this._PROTECTLEVEL;
            }
            set
            {
                this._PROTECTLEVEL = (byte)value;
                this.OnNotifyPropertyChanged("ProtectionLevel");
                // IsProtected is raised alongside ProtectionLevel. In this class, IsProtected
                // returns false whatever the level is.
                this.OnNotifyPropertyChanged("IsProtected");
                this.SendFlag = true;
            }
        }

        /// <summary>
        /// boxの保護状態を狭義の意味で捉えた時の、判定
        /// </summary>
        public virtual bool IsProtected
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ボックス順序（段数）
        /// 読み込み専用
        /// </summary>
        public int Order
        {
            get
            {
                return this._ORDEROFBOX;
            }
        }

        /// <summary>
        /// グループ番号
        /// </summary>
        public virtual int GroupingNo
        {
            get
            {
                return Convert.ToInt32(this._GROUPINGNO);
            }

            set
            {
                // The cast keeps only the low byte, so in an unchecked context 300 is stored as
                // 44.
                this._GROUPINGNO = (byte)value;
                this.OnNotifyPropertyChanged("GroupingNo");
                this.SendFlag = true;
            }
        } 
        #endregion

        #region データフラグ拡張
        private bool _SendFlag;
        /// <summary>
        /// Assigning true raises SendFlagRaised every time, even if the flag was already true.
        /// Assigning false raises nothing.
        /// </summary>
        public bool SendFlag
        {
            get
            {
                return this._SendFlag;
            }
            set
            {
                this._SendFlag = value;
                if (this._SendFlag && this.SendFlagRaised != null)
                {
                    this.SendFlagRaised(this, new NotifySendQueryFlagRaisedEventArgs());
                }
            }
        }

        private bool _QueryFlag;
        /// <summary>
        /// This is the reverse of SendFlag: only assigning false raises QueryFlagLowered, again on
        /// every such assignment.
        /// </summary>
        public bool QueryFlag
        {
            get
            {
                return this._QueryFlag;
            }
            set
            {
                this._QueryFlag = value;
                if (!this._QueryFlag && this.QueryFlagLowered != null)
                {
                    this.QueryFlagLowered(this, new NotifySendQueryFlagRaisedEventArgs());
                }
            }
        }

        /// <summary>
        /// These write-only setters change the flags without raising either event.
        /// </summary>
        public bool QueryRawFlag
        {
            set
            {
                this._QueryFlag = value;
            }
        }

        public bool SendRawFlag
        {
            set
            {
                this._SendFlag = value;
            }
        } 
        #endregion

        #region データフラグ  イベント型登録処理
        public event EventHandler<NotifySendQueryFlagRaisedEventArgs> SendFlagRaised;

        public event EventHandler<NotifySendQueryFlagRaisedEventArgs> QueryFlagLowered;
        #endregion


        #region [ Edit 低レベル通信用パケット作成、パケット印加による反映 ]
        public virtual void CreateSendEditData(BinaryWriter bw)
        {
            // The base class writes nothing to bw and only clears the pending-send mark; assigning
            // false raises no event.
            this.SendFlag = false;
        }

        public virtual void CreateQueryEditData(BinaryWriter bw)
        {
            // Writes three bytes: channel area, ChNo and box order. Convert.ToByte throws
            // OverflowException when ChNo is outside 0 to 255.
            bw.Write(Convert.ToByte(this.ChArea));
            bw.Write(Convert.ToByte(this.ChNo));
            bw.Write(this._ORDEROFBOX);
        }

        public virtual void ApplyEditData(byte[] aryData)
        {
            // The reply must hold at least five bytes. The disabled flag and protection level come
            // from offsets 3 and 4; offsets 0 to 2 are not read here.
            this._DISABLED = aryData[3];
            this._PROTECTLEVEL = aryData[4];

            this.OnNotifyPropertyChanged("IsDisabled");
            this.OnNotifyPropertyChanged("ProtectionLevel");
            this.OnNotifyPropertyChanged("IsProtected");

            // QueryFlag is lowered last, so QueryFlagLowered handlers see the new values already
            // stored and announced.
            this.QueryFlag = false;
        }

        /// <summary>
        /// NotifyのUIバインド
        /// </summary>
        public void NotifyInitializeParamDataPropertyChanged()
        {
            // Raises the same notifications as the setters without touching SendFlag, so
            // refreshing bound UI does not mark the box for sending.
            this.OnNotifyPropertyChanged("IsDisabled");
            this.OnNotifyPropertyChanged("ProtectionLevel");
            this.OnNotifyPropertyChanged("IsProtected");
            this.OnNotifyPropertyChanged("GroupingNo");
        }
        #endregion
    }
}
