/*
 * Holds one EQ filter point of a box channel as packed bytes: the filter type with a bypass bit, a
 * Q index, gain in tenths of a dB and frequency times 10000. Property setters clamp and round
 * input through the static Validate methods, then call RecalcCoef and raise property changes. Most
 * of them also set SendFlag. RecalcCoef raises subtract, calculate, add and changed steps in that
 * order, so listeners can swap this point's old coefficients for new ones. The constructor sets
 * the order before InitializeParamData, which fixes box number and address and then lets
 * ClearParamData load per-box defaults. Read and Write share one 16-byte record layout, and
 * CreateSendEditData and ApplyEditData share one message layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// The event handlers and the coefficient object are NonSerialized, so binary serialization
    /// stores only the parameter fields and the alpha index.
    /// </summary>
    [Serializable]
    public class EQPointDataObj : SPDataObjBase, ICopyPasteEQPointData
    {
        /// <summary>
        /// DataObjを削除するイベント通知
        /// </summary>
        [NonSerialized]
        EventHandler _DisposeData;

        /// <summary>
        /// 係数を加算する通知
        /// </summary>
        [NonSerialized]
        EventHandler _AddCoef;

        /// <summary>
        /// 係数を減算する通知
        /// </summary>
        [NonSerialized]
        EventHandler _SubCoef;

        /// <summary>
        /// 係数が変更された
        /// </summary>
        [NonSerialized]
        EventHandler _RecaledEQCoef;

        /// <summary>
        /// データをアクティブ/非アクティブを変更された
        /// </summary>
        [NonSerialized]
        EventHandler _ActiveChanged;

        /// <summary>
        /// アクティブなデータが常時値を通知
        /// </summary>
        [NonSerialized]
        EventHandler<NotifyFilterTypeChangedEventArgs> _ActiveFilterTypeChanged;

        /// <summary>
        /// Filled by CalcCoef from GetEQParam and read by ApplyCoef; it must exist before any
        /// RecalcCoef runs.
        /// </summary>
        [NonSerialized]
        EQCoef _eqCoef;
        //alphaindex
        int _nAlphaIndex = 0;

        /// <summary>
        /// EQの種類＋BYPASS
        /// </summary> 
        protected byte _FILTERTYPE_BYPASS;

        /// <summary>
        /// Q値
        /// </summary>
        protected byte _QINDEX;

        /// <summary>
        /// Gain
        /// </summary>
        protected short _GAIN;

        /// <summary>
        /// Freq
        /// </summary>
        protected uint _FREQ;

        /// <summary>
        /// Data Viewがアクティブ化どうか
        /// </summary>
        bool _IsActive = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox"></param>
        /// <param name="nOrder"></param>
        public EQPointDataObj(BoxEntity entBox, int nOrder)
            : base(entBox)
        {
            // The base constructor has already run. Convert.ToByte throws OverflowException for an
            // order outside 0..255; the catch logs any failure and throws it again.
            try
            {
                // Created first because InitializeParamData reaches CalcCoef through
                // ClearParamData and NotifyClearParamDataPropertyChanged, and CalcCoef uses this
                // object.
                _eqCoef = new EQCoef();
                //EQのデータポイントのORDERは0～16
                _ORDEROFBOX = Convert.ToByte(nOrder);
                //BOXのORDERに変更の通知
                OnNotifyPropertyChanged("Order");
                OnNotifyPropertyChanged("OffSet");

                //データポイントのパラメーターを初期化する
                InitializeParamData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// DataAddressを取得する
        /// </summary>
        public override int DataAddress
        {
            // Adds the box's top address, one block per earlier channel and one point size per
            // earlier order. With point size S and N points per channel, channel 2 order 3 sits at
            // top + 2·N·S + 3·S.
            get
            {
                //BOXのタイプ別のfiterデータポイント：FBSは7つ、入力EQ 5つ、出力EQ 10個、スピーカーEQ 5つ。
                Func<BoxType, int> dlgGetPointsOfBox = nBoxType =>
                {
                    // A box type not listed gives 0 points per channel, so the channel offset
                    // drops out and only the order offset remains.
                    switch (nBoxType)
                    {
                        case BoxType.FBS: return DataDef.FBS_EQ_NUM;
                        case BoxType.IN_FILTER: return DataDef.INEQ_EQ_NUM;
                        case BoxType.OUT_FILTER: return DataDef.OUTEQ_EQ_NUM;
                        case BoxType.SP_FILTER: return DataDef.SP_EQ_NUM;
                        default: return 0;
                    }
                };

                //全体共通パーメーター＋CHタイプ＋CHへのOFFSET＋EQのORDERへのOFFSET
                return DataParam.GetBoxDataParamTopDataAddress(ChKind, BoxNo)
                    + DataSize * dlgGetPointsOfBox(BoxType) * Channel
                    + DataSize * Order;
            }
        }

        /// <summary>
        /// DataSizeを取得する
        /// </summary>
        public override int DataSize
        {
            // Every filter point has the same size, so the address arithmetic above multiplies by
            // this single constant.
            get { return DataConst.CDSP_FILTER; }
        }

        /// <summary>
        /// [無効]を取得および設定する
        /// </summary>
        public override bool IsDisabled
        {
            get
            {
                return base.IsDisabled;
            }
            set
            {
                // When editing is not allowed the new value is dropped without any notification.
                if (!IsEnableEdit)
                {
                    return;
                }

                // The disabled flag feeds nFilterMode in GetEQParam, so the coefficients must be
                // rebuilt whenever it changes.
                base.IsDisabled = value;
                //係数再計算
                RecalcCoef();
            }
        }

        /// <summary>
        /// EQタイプを取得する
        /// </summary>
        public FILTERKIND FilterKind
        {
            get
            {
                // Casts the low 7 bits only, so the bypass bit never leaks into the kind.
                return (FILTERKIND)FilterType;
            }
            set
            {
                FilterType = (int)value;
            }
        }

        /// <summary>
        /// フィルタの種類番号を取得する7つタイプ
        /// </summary>
        public virtual int FilterType
        {
            get
            {
                // Masks off the top bit. For example 130 (0x82) gives type 2, and its set top bit
                // marks it bypassed.
                return (_FILTERTYPE_BYPASS & 0x7F);
            }
            set
            {
                if (!IsEnableEdit)
                {
                    return;
                }
                // Any value below Thru or above Delay falls back to Thru rather than being clamped
                // to the nearer end.
                int nFilter = value;
                if (nFilter < Convert.ToInt32(FILTERKIND.Thru))
                {
                    nFilter = Convert.ToByte(FILTERKIND.Thru);
                }
                else if (nFilter > Convert.ToInt32(FILTERKIND.Delay))
                {
                    nFilter = Convert.ToByte(FILTERKIND.Thru);
                }

                //フィルタタイプコントロールを上記値に設定する時、IsFilterOnはfalse
                //そうしないとき、bStat初期値はtrue
                bool bStat = true;
                // Only type 0 turns the bypass bit on. Every other accepted type clears it.
                if (nFilter == 0)
                {
                    bStat = false;
                }

                //ISONは最上位ビット
                byte btIson = Convert.ToByte(!bStat);
                // The top bit of _FILTERTYPE_BYPASS is a bypass flag, and IsFilterOn reads it
                // inverted. Thru (0) stores 0x80 and any other type stores the type alone. So
                // choosing a real filter type leaves the point on.
                byte btTmp = Convert.ToByte(btIson << 7);
                // Example: type 0 gives 0x80|0 = 128 and type 3 gives 0|3 = 3.
                byte btTmp1 = Convert.ToByte(btTmp | nFilter);
                _FILTERTYPE_BYPASS = btTmp1;

                //Filerの周波数を取得する
                double dFreq = EQConst.tbInitPara[nFilter].dFreq;
                switch (BoxNo)
                {
                    case BOXNO.BT_IN_FILTER: dFreq = DataDef.tbInitInEQFREQ[Order]; break;
                    case BOXNO.BT_OUT_FILTER: dFreq = DataDef.tbInitOutEQFREQ[Order]; break;
                    case BOXNO.BT_SP_FILTER: dFreq = DataDef.tbInitSPEQFREQ[Order]; break;
                }
                // Clamped for the new type, rounded for this box and stored times 10000.
                _FREQ = Convert.ToUInt32(ValidateFreq(nFilter, dFreq, BoxNo));

                //精度向上前の制限値の範囲で、周波数を±（値/10000)を取得する
                double dGain = EQConst.tbInitPara[nFilter].dGain;
                // Gain takes the type's default, clamped and stored in tenths. The Q index is
                // copied from the table without the range checks the QIndex setter uses.
                _GAIN = Convert.ToInt16(ValidateGain(nFilter, dGain, BoxNo));
                _QINDEX = Convert.ToByte(EQConst.tbInitPara[nFilter].nQIndex);

                // Goes through the AlphaIndex setter, which raises its own notifications and sets
                // SendFlag.
                AlphaIndex = 0;

                // Runs before the notifications so listeners reading coefficients or IsWorking see
                // values for the new type.
                RecalcCoef();

                //属性値変換通知
                OnNotifyPropertyChanged("Freq");
                OnNotifyPropertyChanged("Gain");
                OnNotifyPropertyChanged("QIndex");
                OnNotifyPropertyChanged("QValue");
                OnNotifyPropertyChanged("AlphaIndex");
                OnNotifyPropertyChanged("Alpha");
                OnNotifyPropertyChanged("FilterType");
                OnNotifyPropertyChanged("FilterKind");
                OnNotifyPropertyChanged("IsFilterOn");
                OnNotifyPropertyChanged("IsWorking");

                //送信フラグここに変更
                SendFlag = true;

                //セットしたフィルタタイプはアクティブである場合、フィルタタイプが変更されたことアクティブなデータ通知
                if (IsActive && _ActiveFilterTypeChanged != null)
                {
                    // Only the active point reports the new kind; inactive points change silently
                    // apart from the property notifications.
                    _ActiveFilterTypeChanged(this, new NotifyFilterTypeChangedEventArgs(FilterKind));
                }
            }
        }

        /// <summary>
        /// フィルタの種類が【BYPASS】以外を取得および設定する
        /// </summary>
        public virtual bool IsFilterOn
        {
            get
            {
                // Shifting right by 7 leaves 0 or 1, and the point is on when the bypass bit is 0.
                return !Convert.ToBoolean(_FILTERTYPE_BYPASS >> 7);
            }
            set
            {
                if (!IsEnableEdit)
                {
                    return;
                }
                // Rewrites only the top bit and keeps the type bits. Setting false on type 2
                // stores 0x80|2 = 130.
                byte btIson = Convert.ToByte(!value);
                byte btTmp = Convert.ToByte(btIson << 7);
                byte btTmp1 = Convert.ToByte(btTmp | FilterType);
                _FILTERTYPE_BYPASS = btTmp1;

                RecalcCoef();

                //属性値変換通知
                OnNotifyPropertyChanged("IsFilterOn");

                //送信フラグここに変更
                SendFlag = true;
            }
        }

        /// <summary>
        /// 周波数Hzを取得および設定する値は10000倍したもの
        /// </summary>
        public virtual double Freq
        {
            // Example: a stored 10000000 reads as 1000 Hz.
            get
            {
                //値 / 10000でHz数字に変換する
                return (Convert.ToDouble(_FREQ) / 10000.0d);
            }
            set
            {
                // Kept so that an edit that clamps and rounds to the stored value can be detected.
                uint backup = _FREQ;
                //値制限
                //refer.釣法架「通信プロトコル＆データ構成」No.7
                //２４ビットを超えない10000倍
                _FREQ = Convert.ToUInt32(ValidateFreq(FilterType, value, BoxNo));

                //値が変更ない場合、ここに戻って
                if (_FREQ == backup)
                {
                    // Nothing is recalculated, notified or flagged for sending when the stored
                    // value stays the same.
                    return;
                }
                //係数再計算
                RecalcCoef();

                //属性値変換通知
                OnNotifyPropertyChanged("Freq");

                //送信フラグここに変更
                SendFlag = true;
            }
        }

        /// <summary>
        /// 周波数の値を正しい値と誤差出力
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <param name="dFreq"></param>
        public static int ValidateFreq(int nFilterType, double dFreq, BOXNO nBoxNo)
        {
            //2015/04/15 周波数の最小値は最大値は最大最小ではなくフィルタの種類により、データを取得する
            double dMin = EQDataConst.GetMinFreq(nFilterType);
            // The bounds depend on the filter type, so the same frequency may be clamped
            // differently after a type change.
            double dMax = EQDataConst.GetMaxFreq(nFilterType);

            // Clamping comes before rounding, so a value past a limit ends at that limit before it
            // is rounded.
            if (dFreq < dMin)
            {
                dFreq = dMin;
            }
            else if (dFreq > dMax)
            {
                dFreq = dMax;
            }

            // The box chooses fine or coarse resolution through RoundFreq.
            dFreq = RoundFreq(dFreq, EQDataConst.IsFreqIncrementsFine(nBoxNo));

            //refer.釣法架「通信プロトコル＆データ構成」No.7
            //２４ビットを超えない10000倍
            int iFreq = Convert.ToInt32(dFreq * 10000);
            // Convert.ToInt32 rounds any remaining fraction to the nearest integer, with halves
            // going to even. Example: 1000 Hz returns 10000000.
            return iFreq;
        }

        /// <summary>
        /// ゲインを取得および設定する Gainのため、10で倍します
        /// </summary>
        public virtual double Gain
        {
            get
            {
                // Example: a stored -35 reads as -3.5.
                return Convert.ToDouble(_GAIN) / 10.0d;
            }
            set
            {
                if (!IsEnableEdit)
                {
                    return;
                }
                // Kept for the unchanged-value check that follows.
                short btTemp = _GAIN;
                //値制限
                _GAIN = Convert.ToInt16(ValidateGain(FilterType, value, BoxNo));
                // A gain that clamps or rounds to the current value returns without recalculation,
                // notifications or SendFlag.
                if (_GAIN == btTemp)
                {
                    return;
                }

                //係数再計算
                RecalcCoef();

                //属性値変換通知
                OnNotifyPropertyChanged("Gain");
                // IsWorking depends on gain for the gain-based kinds, so it is raised with Gain.
                OnNotifyPropertyChanged("IsWorking");

                //送信フラグここに変更
                SendFlag = true;
            }
        }

        /// <summary>
        /// Gainの値を正しい値と誤差出力
        /// </summary>
        public static int ValidateGain(int nFilterType, double dGain, BOXNO nBoxNo)
        {
            //2015/04/15 ゲインの値の最大値は最大最小ではなくフィルタ種類により、取得する
            double dMin = EQDataConst.GetMinGain(nFilterType);
            // Unlike the minimum, the maximum also depends on the box.
            double dMax = EQDataConst.GetMaxGain(nFilterType, nBoxNo);

            if (dGain < dMin)
            {
                dGain = dMin;
            }
            else if (dGain > dMax)
            {
                dGain = dMax;
            }

            // The gain step depends on the filter kind and the box, and RoundGain snaps the
            // clamped value to it.
            double dIncrements = EQDataConst.GetGainIncrements((FILTERKIND)nFilterType, nBoxNo);
            dGain = EQFunc.RoundGain(dGain, dIncrements);

            //refer.釣法架「通信プロトコル＆データ構成」No.7
            int iGain = Convert.ToInt32(dGain * 10);
            // Example: -3.5 dB returns -35, which the setter narrows to a short.
            return iGain;
        }

        /// <summary>
        /// QのIndexを取得および設定する
        /// </summary>
        public virtual int QIndex
        {
            get
            {
                return _QINDEX;
            }
            set
            {
                //編集不可能ときて、ここに戻ります 2014/10/02
                if (!IsEnableEdit)
                {
                    return;
                }
                // Filter kinds without a selectable Q ignore Q edits entirely.
                if (!EQDataConst.IsSelectableQ(FilterKind))
                {
                    return;
                }
                int nNewIndex = value;
                int nMin = EQDataConst.GetMinQIndex(FilterType);
                // Out-of-range requests are clamped to the type's limits instead of being
                // rejected, so IncQ and DecQ stop at the limits.
                if (nNewIndex < nMin)
                {
                    nNewIndex = nMin;
                }

                //最大値以内に制限する
                int nMax = EQDataConst.GetMaxQIndex(FilterType);
                // The >= test yields the same result as >, because both cases end at nMax.
                if (nNewIndex >= nMax)
                {
                    nNewIndex = nMax;
                }
                byte btOldIndex = _QINDEX;
                _QINDEX = Convert.ToByte(nNewIndex);

                // When clamping leaves the index where it was (IncQ at the maximum, for example),
                // nothing is recalculated, notified or sent.
                if (_QINDEX == btOldIndex)
                {
                    return;
                }
                //係数再計算
                RecalcCoef();

                //属性値変換通知
                OnNotifyPropertyChanged("QIndex");
                OnNotifyPropertyChanged("QValue");

                //送信フラグここに変更
                SendFlag = true;
            }
        }

        /// <summary>
        /// Qの値を取得する
        /// </summary>
        public double QValue
        {
            get
            {
                // Converts the stored index into the actual Q through a lookup that depends on the
                // filter kind.
                return EQDataConst.GetQValue(FilterKind, QIndex);
            }
        }

        /// <summary>
        /// Alchaのindexを取得および設定する
        /// </summary>
        public int AlphaIndex
        {
            get
            {
                return _nAlphaIndex;
            }
            set
            {
                //編集不可能にきて、ここに戻ります 2014/12/15
                if (!IsEnableEdit)
                {
                    return;
                }

                // The index is stored without a range check. Callers must keep it inside
                // EQConst.tbAlphaValue, because Alpha indexes that array directly.
                _nAlphaIndex = value;

                //属性値変換通知
                OnNotifyPropertyChanged("AlphaIndex");
                OnNotifyPropertyChanged("Alpha");

                //送信フラグここに変更
                SendFlag = true;
            }
        }

        /// <summary>
        /// Alchaを取得する
        /// </summary>
        public double Alpha
        {
            get
            {
                // The alpha index is not part of the 16-byte record, so Read and Write leave it
                // unchanged.
                return EQConst.tbAlphaValue[AlphaIndex];
            }
        }

        /// <summary>
        /// 編集可能かどうかを取得する
        /// </summary>
        public  bool IsEnableEdit
        {
            get
            {
                // Because this returns true, every setter guarded by it goes on to apply the new
                // value.
                return true;
            }
        }

        /// <summary>
        ///  動作中であるか取得する
        /// </summary>
        public bool IsWorking
        {
            get
            {
                // The bypass bit is not consulted, so a bypassed point of a working type still
                // reports true.
                switch (this.FilterKind)
                {
                    case FILTERKIND.Thru:
                        return false;
                    case FILTERKIND.PEQ:
                    case FILTERKIND.LoAttBst:
                    case FILTERKIND.HiAttBst:
                    case FILTERKIND.HornEQ:
                        // These kinds count as working only with a non-zero gain. A PEQ at 0.0 dB
                        // returns false, and one at 0.5 dB returns true.
                        if (Gain == 0) return false;
                        break;
                }
                // Kinds not listed, Delay for example, always report working.
                return true;
            }
        }

        /// <summary>
        /// Data Viewはアクティブであるか取得する
        /// </summary>
        public bool IsActive
        {
            get 
            {
                return _IsActive; 
            }
            set 
            {
                // Repeating the current value does nothing, so listeners never see duplicate
                // notifications.
                if (_IsActive == value)
                {
                    return;
                }
                _IsActive = value;

                //編集ポイントがアクティブ化される場合は対処ネットワークの共通EQのComboBoxのの値を変更するイベント。
                if (_ActiveChanged != null && _IsActive)
                {
                    _ActiveChanged(this, new EventArgs());
                }
                OnNotifyPropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// グループ化されたパラメータ値を通知するアクションを取得または設定する
        /// </summary>
        public Action NotifyGroupingParamChangedAction { get; set; }

        /// <summary>
        /// データを削除するイベント
        /// </summary>
        public event EventHandler DataDisposed
        {
            // Adds a handler without a lock. The loop combines the current list with the new
            // handler and swaps it in with CompareExchange, and it retries if another thread
            // replaced the field between the read and the swap.
            add
            {
                EventHandler handler = this._DisposeData;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._DisposeData, value2, comparand);
                }
                while (handler != comparand);
            }
            // Mirror of add: it removes the handler from the current list and retries until the
            // swap succeeds against the list it read.
            remove
            {
                EventHandler handler = this._DisposeData;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._DisposeData, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// データ削除通知メソッド
        /// </summary>
        protected virtual void OnDataDisposed(EventArgs e)
        {
            // Raised with this object as the sender when at least one handler is attached.
            if (this._DisposeData != null)
            {
                this._DisposeData(this, e);
            }
        }

        /// <summary>
        /// 係数を加算する
        /// </summary>
        public event EventHandler NotifyAddCoef
        {
            // Subscribers are told after CalcCoef has produced new coefficients, and they add this
            // point's contribution.
            add
            {
                EventHandler handler = this._AddCoef;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._AddCoef, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this._AddCoef;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._AddCoef, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// 係数を減算する通知
        /// </summary>
        public event EventHandler NotifySubCoef
        {
            // Subscribers are told before CalcCoef runs, while the old coefficients are still
            // held.
            add
            {
                EventHandler handler = this._SubCoef;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._SubCoef, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this._SubCoef;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._SubCoef, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// 係数が変更された
        /// </summary>
        public event EventHandler EQCoefChanged
        {
            // Raised by RecalcCoef and by ApplyCoef.
            add
            {
                EventHandler handler = this._RecaledEQCoef;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._RecaledEQCoef, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this._RecaledEQCoef;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._RecaledEQCoef, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// データをアクティブ/非アクティブを変更された
        /// </summary>
        public event EventHandler IsActiveChanged
        {
            // Raised only when IsActive changes to true.
            add
            {
                EventHandler handler = this._ActiveChanged;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._ActiveChanged, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this._ActiveChanged;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._ActiveChanged, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// アクティブなデータが常時値を通知
        /// </summary>
        public event EventHandler<NotifyFilterTypeChangedEventArgs> ActiveFilterTypeChanged
        {
            // Raised only while the point is active and its filter type is set.
            add
            {
                EventHandler<NotifyFilterTypeChangedEventArgs> handler = this._ActiveFilterTypeChanged;
                EventHandler<NotifyFilterTypeChangedEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<NotifyFilterTypeChangedEventArgs> value2 = (EventHandler<NotifyFilterTypeChangedEventArgs>)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<NotifyFilterTypeChangedEventArgs>>(ref this._ActiveFilterTypeChanged, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler<NotifyFilterTypeChangedEventArgs> handler = this._ActiveFilterTypeChanged;
                EventHandler<NotifyFilterTypeChangedEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<NotifyFilterTypeChangedEventArgs> value2 = (EventHandler<NotifyFilterTypeChangedEventArgs>)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<NotifyFilterTypeChangedEventArgs>>(ref this._ActiveFilterTypeChanged, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// ネットワークで使われる係数を再計算
        /// </summary>
        public void RecalcCoef()
        {
            //1. 元の係数を減算する
            if (_SubCoef != null)
            {
                // This must run before CalcCoef, because handlers can still read the old
                // coefficients to take them out of a shared total. Swapping the steps would
                // subtract the new values and leave the old ones in place.
                _SubCoef(this, new EventArgs());
            }

            //2. 係数を計算
            CalcCoef();

            //3. 計算された処理した係数を加算する
            if (_AddCoef != null)
            {
                // By now the new coefficients are ready, so handlers can add them back. Each
                // subtract is followed by a matching add.
                _AddCoef(this, new EventArgs());
            }

            //4. 係数変更通知
            if (_RecaledEQCoef != null)
            {
                // Raised last, after the totals are consistent again.
                _RecaledEQCoef(this, new EventArgs());
            }
        }

        /// <summary>
        /// 係数を計算
        /// </summary>
        protected virtual void CalcCoef()
        {
            // Builds the parameter set from the current properties, so it reflects any field
            // written just before RecalcCoef.
            _eqCoef.Calc(GetEQParam());
        }

        /// <summary>
        /// 一時バッファに計算した係数を適用する
        /// </summary>
        /// <param name="dlgOperation"></param>
        /// <returns></returns>
        public bool ApplyCoef(Action<COEF, int> dlgOperation)
        {
            // Coefficients for a pass-through filter are not applied. The method returns false and
            // raises no event.
            if (!_eqCoef.IsThrough())
            {
                // The delegate receives each coefficient and an int from the EQCoef object.
                _eqCoef.Apply(dlgOperation);

                //ポイント変更通知 ネットワークプロットはポイントの変更を受信
                if (_RecaledEQCoef != null)
                {
                    _RecaledEQCoef(this, new EventArgs());
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 周波数を一つ上昇させる
        /// </summary>
        public void IncFreq()
        {
            // EQFunc computes the next step and the Freq setter then clamps it, so at the type's
            // maximum the value stays put and nothing is sent.
            Freq = EQFunc.IncFreq(Freq, EQDataConst.IsFreqIncrementsFine(BoxNo));
        }

        /// <summary>
        /// 周波数を一つ減少させる
        /// </summary>
        public void DecFreq()
        {
            Freq = EQFunc.DecFreq(Freq, EQDataConst.IsFreqIncrementsFine(BoxNo));
        }

        /// <summary>
        /// ゲインを一つ上昇させる
        /// </summary>
        public void IncGain()
        {
            // The step size matches the rounding used in ValidateGain, so one press moves exactly
            // one step unless a limit clamps it.
            Gain = EQFunc.IncGain(Gain, EQDataConst.GetGainIncrements(FilterKind, BoxNo));
        }

        /// <summary>
        /// ゲインを一つ減少させる
        /// </summary>
        public void DecGain()
        {
            Gain = EQFunc.DecGain(Gain, EQDataConst.GetGainIncrements(FilterKind, BoxNo));
        }

        /// <summary>
        /// Qの値を一つ上昇させる
        /// </summary>
        public void IncQ()
        {
            // Goes through the QIndex setter, so the step is clamped and ignored for kinds without
            // a selectable Q.
            QIndex += 1;
        }

        /// <summary>
        /// Qの値を一つ減少させる
        /// </summary>
        public void DecQ()
        {
            QIndex -= 1;
        }

        /// <summary>
        /// フィルタタイプが[IsFilterOn]と[IsFilterOff]間に切り替える
        /// </summary>
        public void ReverseFilterOnOff()
        {
            // Goes through the IsFilterOn setter, which keeps the filter type bits and
            // recalculates.
            IsFilterOn = !IsFilterOn;
        }

        /// <summary>
        /// このフィルタの種類、状態など係数計算に必要なパラメータセットを取得する
        /// </summary>
        /// <returns></returns>
        private EQParam GetEQParam()
        {
            var prm = new EQParam();
            prm.fkFilter = FilterKind;
            prm.dFreq = Freq;
            prm.dGain = Gain;
            prm.dQValue = QValue;
            prm.dAlpha = Alpha;
            // The coefficient calculation sees the filter as active (mode 1) only when it is not
            // bypassed and not disabled. Either condition alone gives mode 0.
            prm.nFilterMode = (IsFilterOn == true && IsDisabled == false) ? 1 : 0;
            return prm;
        }

        /// <summary>
        /// 周波数の小数点位置を丸める
        /// </summary>
        /// <param name="dFreq"></param>
        /// <param name="bFineStep"></param>
        private static Double RoundFreq(double dFreq, Boolean bFineStep)
        {
            // Fine stepping maps to high resolution and coarse stepping to low.
            return EQFunc.RoundFreq(dFreq, bFineStep ? EQFunc.FREQRESOLUTION.HIGH : EQFunc.FREQRESOLUTION.LOW);
        }

        /// <summary>
        /// 入力値を正規化する（周波数）
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <param name="dValue"></param>
        /// <param name="dValidateValue"></param>
        /// <returns>空リスト：補正なし　それ以外：補正メッセージ</returns>
        public static string ValidateFreqValue(int nFilterType, double dValue, out double dValidateValue)
        {
            // An empty message means no clamping happened. The result is in Hz and is not scaled
            // by 10000.
            var wkMessage = string.Empty;
            dValidateValue = dValue;
            //2015/04/15 周波数の最大、最小値を確認する時に、フィルタの種類により、データを出す
            double dMin = EQDataConst.GetMinFreq(nFilterType);
            double dMax = EQDataConst.GetMaxFreq(nFilterType);

            //周波数の最小値より小さいとき
            if (dValue < dMin)
            {
                // Example: with a minimum of m, an input below m returns m and the message m
                // followed by "に補正します".
                dValidateValue = dMin;
                wkMessage = dMin.ToString() + "に補正します";
            }
            else if (dValue > dMax)
            {
                dValidateValue = dMax;
                wkMessage = dMax.ToString() + "に補正します";
            }
            //クロスオーバー以外の場合、【精度：小数点以下 0 桁】
            dValidateValue = EQFunc.RoundFreq(dValidateValue);
            return wkMessage;
        }

        /// <summary>
        ///  入力値を正規化する（ゲイン）
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <param name="dValue"></param>
        /// <param name="dValidateValue"></param>
        /// <returns>空リスト：補正なし　それ以外：補正メッセージ</returns>
        public static string ValidateGainValue(int nFilterType, double dValue, out double dValidateValue, BOXNO nBoxNo)
        {
            // Same contract as the frequency version: the message is empty when the value was in
            // range, and the result is in dB, not tenths.
            string wkMessage = string.Empty;
            dValidateValue = dValue;
            //2015/04/15 ゲインの値は最大値、最小値ではなくて、フィルタの種類により、取得する

            double dGainMin = EQDataConst.GetMinGain(nFilterType);
            // The upper limit depends on the box, as in ValidateGain, so both paths clamp alike.
            double dGainMax = EQDataConst.GetMaxGain(nFilterType, nBoxNo);


            //ゲインの最小値より小さいとき
            if (dValue < dGainMin)
            {
                dValidateValue = dGainMin;
                wkMessage = dGainMin.ToString() + "に補正します";
            }
            else if (dValue > dGainMax)
            {
                dValidateValue = dGainMax;
                wkMessage = dGainMax.ToString() + "に補正します";
            }

            double dGainIncrements = EQDataConst.GetGainIncrements((FILTERKIND)nFilterType, nBoxNo);
            //2015/05/09 修正
            dValidateValue = EQFunc.RoundGain(dValidateValue, dGainIncrements);

            return wkMessage;
        }

        /// <summary>
        ///  ベットストリーム文件をストリームするデータをEQPointObjを初期化する
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="nFileVersion"></param>
        public override void Read(Stream ms, uint nFileVersion)
        {
            // The reader is not disposed, because disposing it would close the caller's stream.
            BinaryReader br = new BinaryReader(ms);

            bool bSkipOldRecord = false;
            // Version 1 files hold records for some positions that are not restored: input order
            // 0, output orders above 4 and every speaker point.
            if (nFileVersion == 1)
            {
                switch (BoxType)
                {
                    case BoxType.IN_FILTER:
                        if (Order == 0)
                        {
                            bSkipOldRecord = true;
                        }
                        break;
                    case BoxType.OUT_FILTER:
                        if (Order > 4)
                        {
                            bSkipOldRecord = true;
                        }
                        break;
                    case BoxType.SP_FILTER:
                        bSkipOldRecord = true;
                        break;
                }
                if (bSkipOldRecord)
                {
                    // Skips exactly one record (2+1+1+1+1+1+1+1+1+2+4 = 16 bytes, as read below)
                    // so the stream stays aligned, then uses the defaults for this position.
                    br.ReadBytes(16);
                    InitializeParamData();
                    return;
                }
            }

            // Field order and widths must match Write exactly.
            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();
            _FILTERTYPE_BYPASS = br.ReadByte();
            _QINDEX = br.ReadByte();
            _GAIN = br.ReadInt16();
            _FREQ = br.ReadUInt32();

            // Raises the identity properties, then recalculates coefficients and raises the
            // parameter properties for the loaded values. SendFlag is not set.
            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// Streamへデータを書き込む
        /// </summary>
        /// <param name="ms"></param>
        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            // Same order as Read, so a change on one side must be mirrored on the other.
            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);
            bw.Write(_FILTERTYPE_BYPASS);
            bw.Write(_QINDEX);
            bw.Write(_GAIN);
            bw.Write(_FREQ);
        }

        /// <summary>
        /// 編集クエリーを作成する
        /// </summary>
        /// <param name="bw"></param>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            // An FBS query carries 3 bytes: area, channel and order. Other boxes add a selector
            // byte before the order.
            if (BoxNo == BOXNO.BT_FBS)
            {
                bw.Write(Convert.ToByte(ChArea));
                bw.Write(Convert.ToByte(ChNo));
                bw.Write(_ORDEROFBOX);
            }
            else
            {
                bw.Write(Convert.ToByte(ChArea));
                bw.Write(Convert.ToByte(ChNo));
                // The selector is 2 for the speaker box and 1 for every other box.
                bw.Write(Convert.ToByte(BoxNo == BOXNO.BT_SP_FILTER ? 2 : 1));
                bw.Write(_ORDEROFBOX);

            }
        }

        /// <summary>
        /// 編集データを送る
        /// </summary>
        /// <param name="bw"></param>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Layout by offset: 0 area, 1 channel, 2 selector, 3 order, 4 disabled, 5 protect, 6
            // grouping, 7–8 filter, 9–12 frequency, 13–14 gain, 15 Q, then the base data. Unlike
            // the query, FBS also gets a selector byte here.
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.Write(Convert.ToByte(BoxNo == BOXNO.BT_SP_FILTER ? 2 : 1));
            bw.Write(_ORDEROFBOX);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGNO);

            // The packed type/bypass byte is expanded by the parser into two bytes on the wire.
            byte[] aryParsevFILTER = ParamDataParser.ParseFILTERTYPE_BYPASS(_FILTERTYPE_BYPASS);
            //２つ byte書き込む
            bw.Write(aryParsevFILTER[0]);
            bw.Write(aryParsevFILTER[1]);

            byte[] aryFreq = ParamDataParser.ParseFilterFREQ(_FREQ);
            //４つ　byte書き込む
            bw.Write(aryFreq[0]);
            bw.Write(aryFreq[1]);
            bw.Write(aryFreq[2]);
            bw.Write(aryFreq[3]);

            byte[] aryGain = ParamDataParser.ParseFilterGAIN(_GAIN);
            bw.Write(aryGain[0]);
            bw.Write(aryGain[1]);

            bw.Write(_QINDEX);

            // The base class appends its own fields after byte 15.
            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// 編集データを適用する
        /// </summary>
        /// <param name="aryData"></param> 
        public override void ApplyEditData(byte[] aryData)
        {
            // Reads the same offsets that CreateSendEditData writes, so aryData must hold at least
            // 16 bytes.
            _GROUPINGNO = aryData[6];
            //属性値変換通知
            OnNotifyPropertyChanged("GroupingNo");

            byte[] aryFilter = new byte[2];
            //filterのデータ 2つ byte
            Array.Copy(aryData, 7, aryFilter, 0, 2);
            //byteデータ構造　1つ目バイト最高位ALWAYS＋3bit
            _FILTERTYPE_BYPASS = ParamDataParser.ParseFILTERTYPE_BYPASS(aryFilter);

            byte[] aryFreq = new byte[4];
            //filterのデータ 4つ byte
            Array.Copy(aryData, 9, aryFreq, 0, 4);
            // The frequency and gain parsers turn the wire bytes back into the stored integer
            // scales.
            _FREQ = ParamDataParser.ParseFilterFREQ(aryFreq);

            byte[] aryGain = new byte[2];
            Array.Copy(aryData, 13, aryGain, 0, 2);
            _GAIN = ParamDataParser.ParseFilterGAIN(aryGain);
            _QINDEX = aryData[15];

            // _DISABLED is updated before the recalculation and notification, so the
            // coefficients use the new disabled state.
            _DISABLED = aryData[4];
            NotifyClearParamDataPropertyChanged();
            // Set after the recalculation, because protection level does not enter the
            // coefficients.
            _PROTECTLEVEL = aryData[5];
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("ProtectionLevel");
            OnNotifyPropertyChanged("IsProtected");

            // Unlike the local setters this does not set SendFlag; it only clears QueryFlag.
            QueryFlag = false;
        }

        /// <summary>
        /// 初期化データするデータを初期化する
        /// </summary>
        public override void InitializeParamData()
        {
            //データを初期化
            //EQデータにパラメータを初期化
            //Box型を取得する * CHのタイプ
            Func<BoxType,ChKind,BOXNO> dlgGetBoxNo = (nBoxType,nChKind) =>
            {
                // Any box type not listed maps to BT_NOUSE, which ClearParamData leaves with the
                // generic defaults.
                switch (nBoxType)
                {
                    case BoxType.FBS: return BOXNO.BT_FBS;
                    case BoxType.IN_FILTER: return BOXNO.BT_IN_FILTER;
                    case BoxType.OUT_FILTER: return BOXNO.BT_OUT_FILTER;
                    case BoxType.SP_FILTER: return BOXNO.BT_SP_FILTER;
                    default: return BOXNO.BT_NOUSE;
                }
            };

            _BOXNO = Convert.ToByte(dlgGetBoxNo(BoxType,ChKind));
            // Depends on box number and Order, so both must be set before this line.
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo, ChKind, Channel, Order));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = Convert.ToByte(Order);
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            // Identity fields are announced first, and ClearParamData then recalculates and
            // announces the parameters.
            NotifyInitializeParamDataPropertyChanged();

            //パラメータをパラメータを初期化する
            ClearParamData();
        }

        /// <summary>
        /// パラメーターをクリアする
        /// </summary>
        public override void ClearParamData()
        {
            // Generic defaults: type byte 0, Q index 80, gain 0 dB and 10000000, which reads back
            // as 1000 Hz.
            _DISABLED = 0;
            _FILTERTYPE_BYPASS = 0;
            _QINDEX = 80;
            _GAIN = 0;
            _FREQ = 10000000;

            switch (BoxNo)
            {
                case BOXNO.BT_FBS:
                    // FBS points start as type 1 with the bypass bit clear.
                    _FILTERTYPE_BYPASS = 1; break;
                case BOXNO.BT_IN_FILTER:
                    if (Order == 0)
                    {
                        // 130 is 0x80|2, type 2 with bypass set, and Q index 0.
                        _FILTERTYPE_BYPASS = 130;
                        _QINDEX = 0;
                    }
                    else
                    {
                        _FILTERTYPE_BYPASS = 1;
                    }
                    // The table holds whole Hz, scaled here by 10000. An entry of 100 would store
                    // 1000000.
                    _FREQ = DataDef.tbInitInEQFREQ[Order] * 10000u;
                    break;
                case BOXNO.BT_OUT_FILTER:
                    if (Order == 0 || Order == 9)
                    {
                        if (Order == 0)
                        {
                            _FILTERTYPE_BYPASS = 130;
                            _QINDEX = 0;
                        }
                        else
                        {
                            // 131 is 0x80|3, type 3 with bypass set, for the last output point.
                            _FILTERTYPE_BYPASS = 131; // No.10
                            _QINDEX = 0;
                        }
                    }
                    else
                    {
                        _FILTERTYPE_BYPASS = 1;
                    }
                    // Order must index inside the output table, as it must for the input and
                    // speaker tables.
                    _FREQ = DataDef.tbInitOutEQFREQ[Order] * 10000u;
                    break;
                case BOXNO.BT_SP_FILTER:
                    _FILTERTYPE_BYPASS = 1;
                    _FREQ = DataDef.tbInitSPEQFREQ[Order] * 10000u;
                    break;
            }
            // Recalculates coefficients and raises every parameter property, so views and
            // coefficient totals follow the defaults.
            NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// パラメーターをクリアする属性変更通知
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
            // Recalculation comes first so property listeners see coefficients that match the new
            // parameters.
            RecalcCoef();
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("FilterType");
            OnNotifyPropertyChanged("FilterKind");
            OnNotifyPropertyChanged("IsFilterOn");
            OnNotifyPropertyChanged("QIndex");
            OnNotifyPropertyChanged("QValue");
            OnNotifyPropertyChanged("Gain");
            OnNotifyPropertyChanged("Freq");
        }

        /// <summary>
        /// データポイントがクリアされて、すべてのパラメータを初期値に戻す
        /// </summary>
        public void ClearData()
        {
            // A protected point keeps its data and is not flagged for sending.
            if (IsProtected)
            {
                return;
            }

            ClearParamData();

            // Unlike InitializeParamData, clearing through this method marks the point for
            // sending.
            SendFlag = true;
        }

        #region ICopyPasteEQPointData メンバ

        /// <summary>
        /// コピーしていたEQのポイントデータを貼る
        /// </summary>
        /// <param name="objSrcPointData"></param>
        /// <param name="bGroupingAction"></param>
        public virtual void PasteEQPointData(ICopyPasteEQPointData objSrcPointData, bool bGroupingAction)
        {
            // Only another EQPointDataObj is pasted; any other implementation of the interface is
            // ignored without error.
            EQPointDataObj src = objSrcPointData as EQPointDataObj;
            if (src != null)
            {
                // Copies the disabled flag and the four filter parameters. Address, order,
                // grouping, protection and alpha index stay as they are.
                _DISABLED = src._DISABLED;
                _FILTERTYPE_BYPASS = src._FILTERTYPE_BYPASS;
                _QINDEX = src._QINDEX;
                _GAIN = src._GAIN;
                _FREQ = src._FREQ;
                // Recalculates and announces the pasted values before the point is flagged for
                // sending.
                NotifyClearParamDataPropertyChanged();

                SendFlag = true;
            }
        }

        #endregion
    }
}
