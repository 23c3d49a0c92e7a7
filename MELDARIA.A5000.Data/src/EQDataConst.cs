/*
 * Answers per-filter and per-box questions for the EQ editor: which filter types allow frequency,
 * gain and Q edits, the step sizes, the Q value for an index, and the min/max limits. Limits come
 * from the EQConst tables indexed by filter type. Step sizes come from EQSettings unless the box
 * or filter type forces a fixed value. Event-args types for popup, filter-type and query-flag
 * notifications are declared here too.
 */
using System;
using System.Windows;
namespace MELDARIA.A5000.Data
{
	#region EQ ROUTED EVENT

	public class NotifyChildPopupIsOpenChangedEventArgs : System.Windows.RoutedEventArgs
	{
		public NotifyChildPopupIsOpenChangedEventArgs(RoutedEvent routedevent, object src, bool bOpen)
			: base(routedevent, src)
		{
			// Passes the routed event and source to RoutedEventArgs and adds whether the child
			// popup is open.
			IsOpened = bOpen;
		}
		public bool IsOpened { get; private set; }
	}

	#endregion (EQ ROUTED EVENT)

	/// <summary>
	/// フィルタ種別が変更された際に通知されるイベント
	/// </summary>
	public class NotifyFilterTypeChangedEventArgs : System.EventArgs
	{
		public NotifyFilterTypeChangedEventArgs(FILTERKIND nFilterKind)
		{
			this.FilterKind = nFilterKind;
		}

		public FILTERKIND FilterKind { get; private set; }
	}

	/// <summary>
	/// 問い合わせ送信フラグが立った際に通知されるイベント
	/// </summary>
	public class NotifySendQueryFlagRaisedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Carries no data; raising the event is the whole message.
		/// </summary>
		public NotifySendQueryFlagRaisedEventArgs()
		{
		}
	}

	public class EQDataConst
	{
		#region コンボボックス選択肢取得系

		/// <summary>
		/// Filter Typeが選択可能なボックスタイプかどうかを返す
		/// </summary>
		/// <param name="nBoxType"></param>
		/// <returns></returns>
		public static bool IsSelectableType(BoxType nBoxType)
		{
			// Only SP and OUT filter boxes let the user pick a filter type. IN filter, FBS and any
			// other box type return false.
			switch (nBoxType)
			{
				case BoxType.IN_FILTER:
				case BoxType.FBS:
					return (false);

				case BoxType.SP_FILTER:
				case BoxType.OUT_FILTER:
					return (true);

				default:
					return (false);
			}
		}

		/// <summary>
		/// 選択リストからFreqが選択可能なFilterかどうかを返す
		/// </summary>
		/// <param name="para"></param>
		/// <returns></returns>
		public static bool IsSelectableFreq(FILTERKIND nFlterKind)
		{
			// Thru, HornEQ and Delay hide the frequency marker. Every other kind, including ones
			// not listed, returns true.
			switch (nFlterKind)
			{
				//Through/HornEQ/DelayはFrequency Markerを非表示にする
				case FILTERKIND.Thru:
				case FILTERKIND.HornEQ:
				case FILTERKIND.Delay:
					return (false);

				default:
					return (true);
			}
		}

		/// <summary>
		/// 選択リストからGainが選択可能なFilterかどうかを返す
		/// </summary>
		/// <param name="para"></param>
		/// <returns></returns>
		public static bool IsSelectableGain(FILTERKIND nFlterKind)
		{
			// Only these four kinds take a gain; all others, Thru and Delay included, return
			// false.
			switch (nFlterKind)
			{
				case FILTERKIND.PEQ:
				case FILTERKIND.LoAttBst:
				case FILTERKIND.HiAttBst:
				case FILTERKIND.HornEQ:
					return (true);

				default:
					return (false);
			}
		}
		/// <summary>
		/// 選択リストからＱ値が選択可能なFilterかどうかを返す
		/// </summary>
		/// <param name="para"></param>
		/// <returns></returns>
		public static bool IsSelectableQ(FILTERKIND nFlterKind)
		{
			switch (nFlterKind)
			{
				case FILTERKIND.PEQ:
				case FILTERKIND.HPF12:
				case FILTERKIND.LPF12:
				case FILTERKIND.APF:
				case FILTERKIND.Notch:
					return (true);

				default:
					return (false);
			}
		}

		/// <summary>
		/// These are the same three kinds that read their Q from the fine table in GetQValue.
		/// </summary>
		public static bool IsEnableOctaveDisp(FILTERKIND nFlterKind)
		{
			switch (nFlterKind)
			{
				case FILTERKIND.PEQ:
				case FILTERKIND.APF:
				case FILTERKIND.Notch:
					return (true);

				default:
					return (false);
			}
		}

		#endregion

		#region リソース独自の値を取得する系

		/// <summary>
		/// 周波数変更刻み幅がファインかどうかを返す
		/// </summary>
		/// <returns></returns>
		public static bool IsFreqIncrementsFine(BOXNO nBoxNo)
		{
			// BT FBSは絶対にファインになる
			if (BOXNO.BT_FBS == nBoxNo)
			{
				return true;
			}

			// All other boxes follow the user's fine-frequency setting.
			bool bIsFine = EQSettings.GetInstance().IsFineFreq;
			return bIsFine;
		}

		/// <summary>
		/// Gain刻み幅を返す
		/// </summary>
		/// <param name="nFlterKind"></param>
		/// <returns></returns>
		public static double GetGainIncrements(FILTERKIND nFlterKind, BOXNO nBoxNo)
		{
			// BT FBSは絶対にファインになる
			if (BOXNO.BT_FBS == nBoxNo)
			{
				// This is checked before the HornEQ case, so a HornEQ filter on the BT FBS box
				// steps by 0.1, not 0.5.
				return (0.1);
			}

			if (nFlterKind == FILTERKIND.HornEQ)
			{
				return (0.5);
			}
			else
			{
				return EQSettings.GetInstance().GainIncrements;
			}
		}
		/// <summary>
		/// 周波数変更が可能かどうかを返す
		/// </summary>
		/// <param name="nFlterKind"></param>
		/// <returns></returns>
		public static bool IsFocusEnabled(FILTERKIND nFlterKind)
		{
			// Only Thru disables editing; every other kind returns true.
			bool bBool = nFlterKind != FILTERKIND.Thru;
			return bBool;
		}
		/// <summary>
		/// 現在選択されているQ値を返す
		/// </summary>
		/// <param name="nFlterKind"></param>
		/// <returns></returns>
		public static double GetQValue(FILTERKIND nFlterKind, int nQIndex)
		{
			switch (nFlterKind)
			{
				case FILTERKIND.PEQ:
				case FILTERKIND.APF:
				case FILTERKIND.Notch:
					// nQIndex is not range-checked here. It must lie inside the chosen table, or
					// the array access throws.
					return (EQConst.tbFineQ[nQIndex]);

				case FILTERKIND.HPF12:
				case FILTERKIND.LPF12:
					return (EQConst.tbCoarseQ[nQIndex]);

				default:
					// -1 marks the kinds that have no Q, which are exactly the kinds IsSelectableQ
					// rejects.
					return (-1);
			}
		}
        #endregion

        #region 現在のFilterKindで許可されている最小・最大値を返す
        public static double GetMinFreq(int nFilterType)
		{
			// nFilterType is used directly as a row index into the limit tables, so it must be
			// within their bounds.
			return (EQConst.tbMinPara[nFilterType].dFreq);
		}
		public static double GetMaxFreq(int nFilterType)
		{
			return (EQConst.tbMaxPara[nFilterType].dFreq);
		}
		public static double GetMinGain(int nFilterType)
		{
			return (EQConst.tbMinPara[nFilterType].dGain);
		}
		public static double GetMaxGain(int nFilterType, BOXNO nBoxNo)
		{
			// BT FBSのGain最大値は0dB
			if (BOXNO.BT_FBS == nBoxNo)
			{
				// BT FBS overrides the table maximum, so its gain can only cut. The minimum has no
				// such override.
				return (0.0);
			}

			return (EQConst.tbMaxPara[nFilterType].dGain);
		}
		public static int GetMinQIndex(int nFilterType)
		{
			return (EQConst.tbMinPara[nFilterType].nQIndex);
		}
		public static int GetMaxQIndex(int nFilterType)
		{
			return (EQConst.tbMaxPara[nFilterType].nQIndex);
		}

		#endregion
	}
}
