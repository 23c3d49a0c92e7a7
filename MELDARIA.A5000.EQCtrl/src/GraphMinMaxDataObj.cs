/*
 * Holds the axis limits of an EQ graph and keeps them within fixed bounds. The frequency (X) range
 * is shared by all graph types. The vertical range and step are stored per graph type in two
 * eight-slot arrays indexed by the type's integer value, so switching GraphType brings back that
 * type's own last range and step. The Func* methods turn a button command into a candidate value.
 * They then pass it to the matching Set* method, which clamps it against CONSTVALUE frequency
 * limits or the per-type EQFunc.tbMaxMin table and assigns through the notifying properties.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class GraphMinMaxDataObj : ErrorCheckDataModelBase
    {
        /// <summary>
        /// Current graph type; it selects the slot in _aryVert and _aryStepY.
        /// </summary>
        private GraphTypeMode _type;
        private Range _horz;
        /// <summary>
        /// Per-type vertical ranges. _vert mirrors the slot of the current type, and the Vert
        /// setter writes both.
        /// </summary>
        private Range[] _aryVert;
        private Range _vert;
        /// <summary>
        /// Per-type vertical steps, kept in step with _dStepY in the same way as _aryVert is with
        /// _vert.
        /// </summary>
        private double[] _aryStepY;
        private double _dStepY;
        private bool _IsDispTable;


        public GraphMinMaxDataObj() : this(GraphTypeMode.Amplitude, true) { }

        public GraphMinMaxDataObj(GraphTypeMode nType,bool bEnableScale)
        {
            try
            {
                _type = nType;
                // IsEnableScale is set before Initalize, and Initalize reads _type, so the type
                // must already be stored at this point.
                IsEnableScale = bEnableScale;
                //做初始化
                Initalize();
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
                throw ex;
            }
        }

        //增加編碼轉換屬性為了Binding轉換方便
        public int TypeValue { get { return Convert.ToInt32(_type); } }

        /// <summary>
        /// _type must change first so that TypeValue already points at the new slot. The Vert and
        /// StepY setters then write that slot's stored value back into it unchanged and raise their
        /// notifications.
        /// </summary>
        public GraphTypeMode GraphType
        {
            get { return _type; }
            set
            {
                _type = value;
                this.Vert = _aryVert[this.TypeValue];
                this.StepY = _aryStepY[this.TypeValue];
                OnNotifyPropertyChanged("GraphType");
                // IsEnableDispTable is computed from GraphType, so it is re-announced here.
                OnNotifyPropertyChanged("IsEnableDispTable");
            }
        }

        public Range Horz
        {
            get { return _horz; }
            set
            {
                _horz = value;
                OnNotifyPropertyChanged("Horz");
                OnNotifyPropertyChanged("MinX");
                OnNotifyPropertyChanged("MaxX");
            }
        }

        public Range Vert
        {
            get { return _vert; }
            set
            {
                // The chained assignment keeps the current-type slot and _vert identical, which is
                // what lets GraphType restore this range later.
                _aryVert[this.TypeValue] = _vert = value;
                OnNotifyPropertyChanged("Vert");
                OnNotifyPropertyChanged("MinY");
                OnNotifyPropertyChanged("MaxY");
            }
        }

        public double StepY
        {
            get { return _dStepY; }
            set
            {
                _aryStepY[this.TypeValue] = _dStepY = value;
                OnNotifyPropertyChanged("StepY");
            }
        }

        public double MinX
        {
            get { return _horz.dMin; }
        }

        public double MaxX
        {
            get { return _horz.dMax; }
        }

        public double MinY
        {
            get { return _vert.dMin; }
        }

        public double MaxY
        {
            get { return _vert.dMax; }
        }

        public bool IsDispTable
        {
            get { return _IsDispTable; }
            set 
            {
                _IsDispTable = value;
                OnNotifyPropertyChanged("IsDispTable");
            }
        }

        public bool IsEnableDispTable
        {
            get
            {
                switch (GraphType)
                {
                    case GraphTypeMode.FBS:
                    case GraphTypeMode.OUT_EQ:
                    case GraphTypeMode.ARC:
                    case GraphTypeMode.SPEAKEREQ:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsEnableScale { get; private set; }

        public bool IsEnableLock
        {
            get
            {
                switch (GraphType)
                {
                    case GraphTypeMode.Amplitude:
                    case GraphTypeMode.IN_EQ:
                    case GraphTypeMode.OUT_EQ:
                    case GraphTypeMode.ARC:
                    case GraphTypeMode.SPEAKEREQ:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsEnableLock_Freq
        {
            get
            {
                if (GraphType == GraphTypeMode.FBS)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool IsEnableFine
        {
            get
            {
                switch (GraphType)
                {
                    case GraphTypeMode.Amplitude:
                    case GraphTypeMode.IN_EQ:
                    case GraphTypeMode.OUT_EQ:
                    case GraphTypeMode.SPEAKEREQ:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// 做初始化，以及第一次建構(不包含fStepY)
        /// </summary>
        private void Initalize()
        {
            // The fields are assigned directly rather than through the properties, so construction
            // raises no change notifications.
            _horz = new Range(CONSTVALUE.g_dFreqMin, CONSTVALUE.g_dFreqMax);

            // The array has eight slots, so any GraphTypeMode whose integer value falls outside
            // 0–7 would make TypeValue an out-of-range index.
            _aryVert = new Range[8];
            
            _aryVert[(int)GraphTypeMode.Amplitude] = new Range(-18, 18);
            _aryVert[(int)GraphTypeMode.Phase] = new Range(-180, 180);
            _aryVert[(int)GraphTypeMode.GroupDelay] = new Range(-10,60);
            _aryVert[(int)GraphTypeMode.IN_EQ] = new Range(-18, 18);
            _aryVert[(int)GraphTypeMode.FBS] = new Range(-24, 6);
            _aryVert[(int)GraphTypeMode.OUT_EQ] = new Range(-18, 18);
            _aryVert[(int)GraphTypeMode.ARC] = new Range(-24, 6);
            _aryVert[(int)GraphTypeMode.SPEAKEREQ] = new Range(-18,18);


            _aryStepY = new Double[8];
            _aryStepY[(int)GraphTypeMode.Amplitude] = 3;
            _aryStepY[(int)GraphTypeMode.Phase] = 30;
            _aryStepY[(int)GraphTypeMode.GroupDelay] = 5;
            _aryStepY[(int)GraphTypeMode.IN_EQ] = 3;
            _aryStepY[(int)GraphTypeMode.FBS] = 3;
            _aryStepY[(int)GraphTypeMode.OUT_EQ] = 3;
            _aryStepY[(int)GraphTypeMode.ARC] = 3;
            _aryStepY[(int)GraphTypeMode.SPEAKEREQ] = 3;

            _vert = _aryVert[this.TypeValue];
            _dStepY = _aryStepY[this.TypeValue];

            _IsDispTable = false;
        }

        public virtual bool FuncXRange(XRangeCommand cmd)
        {
            // Only one bound is moved per command. An unknown command leaves both bounds
            // unchanged, so SetXRange returns false.
            double flocMin = _horz.dMin;
            double flocMax = _horz.dMax;

            switch (cmd)
            {
                case XRangeCommand.INC_FREQ_MIN:
                    flocMin = EQFunc.IncFreq(flocMin, true, 100.0);
                    break;
                case XRangeCommand.DEC_FREQ_MIN:
                    flocMin = EQFunc.DecFreq(flocMin, true, 100.0);
                    break;
                case XRangeCommand.INC_FREQ_MAX:
                    flocMax = EQFunc.IncFreq(flocMax, true, 100.0);
                    break;
                case XRangeCommand.DEC_FREQ_MAX:
                    flocMax = EQFunc.DecFreq(flocMax, true, 100.0);
                    break;
            }

            return this.SetXRange(flocMin, flocMax);
        }

        public virtual bool FuncYRange(YRangeCommand cmd)
        {
            var type = this.TypeValue;

            double flocMin = _vert.dMin;
            double flocMax = _vert.dMax;
            double flocStepY = _dStepY;

            switch (cmd)
            {
                case YRangeCommand.INC_TOP:
                    flocMax = EQFunc.IncGain(flocMax, flocStepY);
                    // Raising the top is capped by the type's absolute maximum from
                    // EQFunc.tbMaxMin.
                    if (flocMax > EQFunc.tbMaxMin[type].dMax)
                        flocMax = EQFunc.tbMaxMin[type].dMax;
                    break;
                case YRangeCommand.DEC_TOP:
                    flocMax = EQFunc.DecGain(flocMax, flocStepY);
                    // Lowering the top never leaves it less than one step above the bottom. With
                    // bottom −18 and step 3, the top cannot drop below −15.
                    if (flocMax < flocMin + flocStepY)
                        flocMax = flocMin + flocStepY;
                    break;
                case YRangeCommand.INC_BOTTOM:
                    flocMin = EQFunc.IncGain(flocMin, flocStepY);
                    // Raising the bottom likewise stops one step under the top.
                    if (flocMin > flocMax - flocStepY)
                        flocMin = flocMax - flocStepY;
                    break;
                case YRangeCommand.DEC_BOTTOM:
                    flocMin = EQFunc.DecGain(flocMin, flocStepY);
                    if (flocMin < EQFunc.tbMaxMin[type].dMin)
                        flocMin = EQFunc.tbMaxMin[type].dMin;
                    break;
            }

            // The current step is passed along only as the reference step for SetYRange's own
            // fallbacks.
            return this.SetYRange(flocMin, flocMax, flocStepY);
        }

        public virtual bool FuncYStep(YRangeCommand cmd)
        {
            double localdStepY = StepY;
            var type = this.TypeValue;

            switch (cmd)
            {
                case YRangeCommand.INC_YSTEP:
                    localdStepY = EQFunc.IncGain(localdStepY, 1.0);

                    // The step may not exceed the visible span. For the Phase default of −180..180
                    // that cap is 360.
                    if (localdStepY > (Vert.dMax - Vert.dMin))	// Check for Overflow
                        localdStepY = Vert.dMax - Vert.dMin;
                    break;
                case YRangeCommand.DEC_YSTEP:
                    localdStepY = EQFunc.DecGain(localdStepY, 1.0);

                    if (localdStepY < EQFunc.tbMaxMin[type].dStepMin)	// Check for Overflow
                        localdStepY = EQFunc.tbMaxMin[type].dStepMin;
                    break;
            }

            // SetYStep clamps the value again, this time to the type's dStepMin and dStepMax.
            return this.SetYStep(localdStepY);
        }

        public virtual bool SetXRange(double dMin, double dMax)
        {
            bool bChange = false;

            if (dMin < CONSTVALUE.g_dFreqMin)
            {
                dMin = CONSTVALUE.g_dFreqMin;
            }
            else if (dMin >= _horz.dMax)
            {
                double dStep = 1.0;
                if (dMin < 110.0)
                {
                    dStep = 10.0;
                }
                dMin = EQFunc.DecFreq(_horz.dMax, true, dStep);
            }
            
            if (dMax > CONSTVALUE.g_dFreqMax)
            {
                dMax = CONSTVALUE.g_dFreqMax;
            }
            else if (dMax <= _horz.dMin)
            {
                double dStep = 1.0;
                if (dMax < 100.0)
                {
                    dStep = 10.0;
                }
                dMax = EQFunc.IncFreq(_horz.dMin, true, dStep);
            }

            if (_horz.dMin != dMin)
            {
                bChange = true;
            }

            if (_horz.dMax != dMax)
            {
                bChange = true;
            }

            // Horz is replaced only when a bound really differs, so callers get notifications and
            // a true result only on a real change.
            if (bChange)
            {
                this.Horz = new Range(dMin, dMax);
            }

            return bChange;
        }

        public virtual bool SetYRange(double dMin, double dMax, double dRefStep)
        {
            bool bChange = false;
            var type = this.TypeValue;

            // The branch depends on whether the requested top is at least the current top.
            // Commands that leave the top unchanged, such as either bottom command from
            // FuncYRange, take this first branch. Here the bottom is checked against the new top.
            if (dMax >= _vert.dMax)
            {	// Increasing Max value because Increase Button is clicked..
                if (dMax > EQFunc.tbMaxMin[type].dMax)
                {
                    dMax = EQFunc.tbMaxMin[type].dMax;
                }
                else if (dMax <= _vert.dMin)
                {
                    dMax = EQFunc.IncGain(_vert.dMin, dRefStep);
                }

                if (dMin < EQFunc.tbMaxMin[type].dMin)
                {
                    dMin = EQFunc.tbMaxMin[type].dMin;
                }
                else if (dMin >= dMax)
                {
                    dMin = EQFunc.DecGain(_vert.dMax, dRefStep);
                }
            }
            else
            {	// Decreasing Min value because Dec Button is clicked..
                // In this branch the top was lowered. The bottom is fixed first, and the top is
                // then checked against the new bottom.
                if (dMin < EQFunc.tbMaxMin[type].dMin)
                {
                    dMin = EQFunc.tbMaxMin[type].dMin;
                }
                else if (dMin >= _vert.dMax)
                {
                    dMin = EQFunc.DecGain(_vert.dMax, dRefStep);
                }
                if (dMax > EQFunc.tbMaxMin[type].dMax)
                {
                    dMax = EQFunc.tbMaxMin[type].dMax;
                }
                else if (dMax <= dMin)
                {
                    dMax = EQFunc.IncGain(_vert.dMin, dRefStep);
                }
            }
            if (_vert.dMin != dMin)
            {
                bChange = true;
            }
            if (_vert.dMax != dMax)
            {
                bChange = true;
            }
            // As with SetXRange, Vert is assigned and notified only when a bound changes.
            if (bChange)
            {
                this.Vert = new Range(dMin, dMax);
            }
            return bChange;
        }

        //------------------------------------------------------------
        // X軸頻率最大最小值確認

        public void SetFreqMin(double dFreqMin)
        {
            // Unlike SetXRange, this always assigns Horz, so notifications fire even when the
            // value is unchanged. The collision fallback always steps from the current max with
            // 100.0.
            double dMin = dFreqMin;

            if (dMin < CONSTVALUE.g_dFreqMin)
            {
                dMin = CONSTVALUE.g_dFreqMin;
            }
            else if (dMin >= _horz.dMax)
            {
                dMin = EQFunc.DecFreq(_horz.dMax, true, 100.0);
            }

            Horz = new Range(dMin, _horz.dMax);
        }

        public void SetFreqMax(double dFreqMax)
        {
            double dMax = dFreqMax;

            if (dMax > CONSTVALUE.g_dFreqMax)
            {
                dMax = CONSTVALUE.g_dFreqMax;
            }
            else if (dMax <= _horz.dMin)
            {
                dMax = EQFunc.IncFreq(_horz.dMin, true, 100.0);
            }

            Horz = new Range(_horz.dMin, dMax);
        }

        //------------------------------------------------------------
        // Y軸增益最大最小stepface值確認

        public void SetYMin(double dYMin)
        {
            // A requested minimum at or above the current maximum becomes one StepY below it. With
            // max 18 and step 3, any request ≥18 yields 15.
            double dStep = StepY;
            var type = this.TypeValue;
            double dMin = dYMin;

            if (dMin < EQFunc.tbMaxMin[type].dMin)
            {
                dMin = EQFunc.tbMaxMin[type].dMin;
            }
            else if (dMin >= _vert.dMax)
            {
                dMin = _vert.dMax - dStep;
            }

            Vert = new Range(dMin, _vert.dMax);
        }

        public void SetYMax(double dYMax)
        {
            // Mirrors SetYMin: clamps to the type's ceiling, or sits one StepY above the current
            // minimum when the request would cross it.
            double dStep = StepY;
            var type = this.TypeValue;
            double dMax = dYMax;

            if (dMax > EQFunc.tbMaxMin[type].dMax)
            {
                dMax = EQFunc.tbMaxMin[type].dMax;
            }
            else if (dMax <= _vert.dMin)
            {
                dMax = _vert.dMin + dStep;
            }

            Vert = new Range(_vert.dMin, dMax);
        }

        public virtual bool SetYStep(double dStep)
        {
            bool bRet = false;
            var type = this.TypeValue;

            if (dStep < EQFunc.tbMaxMin[type].dStepMin)
            {
                dStep = EQFunc.tbMaxMin[type].dStepMin;
            }
            else if (dStep > EQFunc.tbMaxMin[type].dStepMax)
            {
                dStep = EQFunc.tbMaxMin[type].dStepMax;
            }

            // StepY is assigned only on a real change, so an unchanged step raises no
            // notification.
            if (StepY != dStep)
            {
                StepY = dStep;
            }

            return bRet;
        }

        public GraphMinMaxDataObj SetUpGraphMinMaxDataObj(double dMinX, double dMaxX, double dMinY, double dMaxY, double dStepY)
        {
            // Values are stored as given, without any of the clamping done by the Set* methods.
            // Vert and StepY land in the current graph type's slot. Returning this allows the call
            // to be chained after construction.
            Horz = new Range(dMinX, dMaxX);
            Vert = new Range(dMinY, dMaxY);
            StepY = dStepY;
            return this;
        }
    }
}
