/*
 * Holds the mute settings for one numbered point: the mute flag, reduction level, hold time and
 * fade-in time. Each public property setter notifies listeners and then calls the send-flag
 * delegate passed to the constructor. ClearParam and the Set methods write the fields directly, so
 * they notify without calling that delegate. The reduction setter clamps its value to -60 to -3
 * through ValidateReductionLevelValue. The class is serializable, but the delegate is not
 * serialized, so a deserialized instance holds a null delegate and its setters only notify.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    [Serializable]
    public class MutePointDataObj : DataModelBase
    {
        /// <summary>
        /// Binary serialization skips this field, so it is null after deserialization. Only the
        /// constructor can set it, so the setters check for null before calling it.
        /// </summary>
        [NonSerialized]
        private Action _dlgRaiseSendFlag;

        public MutePointDataObj(int nPointNo, Action dlgRaiseSendFlag)
        {
            try
            {
                PointNo = nPointNo; 
                _dlgRaiseSendFlag = dlgRaiseSendFlag;

            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public int PointNo
        {
            get;
            private set;
        }

        private byte _ISMUTED;
        public byte IsMuted
        {
            get { return _ISMUTED; }
            set
            {
                _ISMUTED = Convert.ToByte(value);
                OnNotifyPropertyChanged("IsMuted");
                if (_dlgRaiseSendFlag != null)
                {
                    _dlgRaiseSendFlag(); // storeデータを生成・登録中はdelegate自体がnullになる
                }
            }
        }

        private sbyte _REDUCTION;
        public sbyte ReductionLevel
        {
            get { return _REDUCTION; }
            set
            {
                int nValidateValue;
                // Only the corrected value is stored. For example, -70 becomes -60, 0 becomes -3,
                // and -20 stays -20.
                var info = ValidateReductionLevelValue(value, out nValidateValue);
                _REDUCTION = Convert.ToSByte(nValidateValue);
                OnNotifyPropertyChanged("ReductionLevel");
                if (_dlgRaiseSendFlag != null)
                {
                    _dlgRaiseSendFlag(); // storeデータを生成・登録中はdelegate自体がnullになる
                }
            }
        }

        private byte _HOLDTIME;
        public byte HoldTime
        {
            get { return _HOLDTIME; }
            set
            {
                _HOLDTIME = value;
                OnNotifyPropertyChanged("HoldTime");
                if (_dlgRaiseSendFlag != null)
                {
                    _dlgRaiseSendFlag(); // storeデータを生成・登録中はdelegate自体がnullになる
                }
            }
        }

        private byte _FADEINTIME;
        public byte FadeInTime
        {
            get { return _FADEINTIME; }
            set
            {
                _FADEINTIME = value;
                OnNotifyPropertyChanged("FadeInTime");
                if (_dlgRaiseSendFlag != null)
                {
                    _dlgRaiseSendFlag(); // storeデータを生成・登録中はdelegate自体がnullになる
                }
            }
        }

        /// <summary>
        /// Returns a correction message naming the bound when the input is clamped, or null when it
        /// is already in range. The range checks use the raw nValue, not the rounded value. With a
        /// step of 1, RoundLevel returns nValue unchanged.
        /// </summary>
        public static string ValidateReductionLevelValue(int nValue, out int nValidateValue)
        {
            const int nStep = 1;			// n dB step
            const int nMinusMaxLevel = -3;	// M900ではプラス方向は存在しない・・・
            const int nMinusMinLevel = -60;	// 低減は-3～-60dB

            nValidateValue = RoundLevel(nValue, nStep);

            if (nValue < nMinusMinLevel)
            {
                nValidateValue = nMinusMinLevel;
				return nMinusMinLevel.ToString() + "に補正します";
            }
            else if (nMinusMaxLevel < nValue)
            {
                nValidateValue = nMinusMaxLevel;
                return nMinusMaxLevel.ToString() +  "に補正します";
            }

            return null;
        }
        /// <summary>
        /// Rounds to the nearest multiple of nStep, with a half step rounding away from zero. With
        /// nStep 5: 7 gives quotient 1 and remainder 2, and 2 is less than 2.5, so the result is 5.
        /// 8 has remainder 3, so the result is 10. -8 has remainder -3, so the result is -10. An
        /// nStep of 0 throws DivideByZeroException.
        /// </summary>
        public static int RoundLevel(int nLevel, int nStep)
        {
            int nQuotient = nLevel / nStep;
            int nRemainder = nLevel % nStep;
            int ret = nQuotient * nStep;

            if (Math.Abs(nRemainder) >= (nStep / 2.0))
            {
                if (nRemainder > 0)
                {
                    ret += nStep;
                }
                else if (nRemainder < 0)
                {
                    ret -= nStep;
                }
            }

            return ret;
        }

        /// <summary>
        /// Resets to the DataDef defaults by writing the fields directly, so no send flag is
        /// raised. The four notifications are sent afterwards so that bindings re-read every value.
        /// </summary>
        public void ClearParam()
        {
            _ISMUTED = 0;//OFF
            _REDUCTION = DataDef.MUTE_REDUCTION_LEVEL_DEFAULT;
            _HOLDTIME = DataDef.MUTE_HOLDTIME_DEFAULT;
            _FADEINTIME = DataDef.MUTE_FADEINTIME_DEFAULT;

            OnNotifyPropertyChanged("IsMuted");
            OnNotifyPropertyChanged("ReductionLevel");
            OnNotifyPropertyChanged("HoldTime");
            OnNotifyPropertyChanged("FadeInTime");
        }

        /// <summary>
        /// Unlike the IsMuted setter, this neither calls the send-flag delegate nor converts the
        /// value. The other Set methods below work the same way, and SetReduction also skips range
        /// clamping.
        /// </summary>
        public void SetIsMuted(byte bMuted)
        {
            _ISMUTED = bMuted;
            OnNotifyPropertyChanged("IsMuted");
        }

        public void SetReduction(sbyte sbReduction)
        {
            _REDUCTION = sbReduction;
            OnNotifyPropertyChanged("ReductionLevel");
        }

        public void SetHoldTime(byte bHoldTime)
        {
            _HOLDTIME = bHoldTime;
            OnNotifyPropertyChanged("HoldTime");
        }

        public void SetFadeInTime(byte bFadeInTime)
        {
            _FADEINTIME = bFadeInTime;
            OnNotifyPropertyChanged("FadeInTime");
        }


    }
}
