/*
 * Keeps one shared BoxEntity per channel kind, channel and box type, built once by the static
 * constructor into a dictionary keyed by a packed integer. GetBoxEntity rebuilds the same key to
 * look an entry up. It falls back to one shared unassigned entry (None, channel 0, NONE) for any
 * combination missing from the table. Clone makes a separate object, so two entities are compared
 * with IsSameBoxParam, which checks the three fields rather than references.
 */
using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	/// <remarks>非Storable 現状保存なし</remarks>
	[Serializable]
	public sealed class BoxEntity : ICloneable
	{
		#region クラス定数

		static readonly BoxEntity infoNoAssign; // 未割り当てボックス情報

		static readonly Dictionary<int, BoxEntity> dicBoxInfo = new Dictionary<int, BoxEntity>();

		#endregion //クラス定数

		#region クラス・コンストラクタ

		static BoxEntity()
		{
			infoNoAssign = new BoxEntity(ChKind.None, 0, BoxType.NONE);

			Action<ChKind> InitEntityBChKind = delegate(ChKind nChKind)
			{
				foreach (int ch in DataConst.MaxChannelEnumeration(nChKind))
				{
					foreach (BoxType bt in BoxSearchHelper.BoxTypeEnumeration(nChKind))
					{
						// The key packs the kind from bit 16 upward, the channel in bits 8 to 15
						// and the box type in the low 8 bits. For example, channel 3 contributes
						// 3<<8 = 0x300. Keys stay distinct only while channel and type values are
						// below 256.
						int nInfoKey = ((Convert.ToInt32(nChKind) << 16) | (ch << 8) | Convert.ToInt32(bt));
						dicBoxInfo[nInfoKey] = new BoxEntity(nChKind, ch, bt);
					}
				}
			};

			// Input gets M_INPUT channels (4) and Output gets M_OUTPUT (1), each with every box
			// type BoxSearchHelper lists for that kind.
			InitEntityBChKind(ChKind.Input);
			InitEntityBChKind(ChKind.Output);

			Action InitEntityAll = delegate()
			{
				foreach (var item in ChannelInfo.ChannelInfoEnumeration())
				{
					// A NONE entry is added for every channel ChannelInfo enumerates, so
					// GetBoxEntity(kind, ch, NONE) finds a per-channel entity for those channels.
					int nInfoKey = ((Convert.ToInt32(item.ChKind) << 16) | (item.Channel << 8) | Convert.ToInt32(BoxType.NONE));
					dicBoxInfo[nInfoKey] = new BoxEntity(item.ChKind, item.Channel, BoxType.NONE);
				}
			};
			InitEntityAll();
		}
		#endregion //クラス・コンストラクタ

		#region プロピティ定義

		/// <summary>
		/// ChKind
		/// </summary>
		public ChKind ChKind { get; private set; }

		/// <summary>
		/// チャンネル(0オリジン)
		/// </summary>
		public int Channel { get; private set; }

		/// <summary>
		/// BoxTYpe
		/// </summary>
		public BoxType BoxType { get; private set; }

		/// <summary>
		/// 順序
		/// </summary>
		public int Order
		{
			get { return BoxSearchHelper.GetBoxOrder(this.ChKind, this.BoxType); }
		}

		/// <summary>
		/// Channel情報
		/// </summary>
		public ChannelInfo ChInfo
		{
			get { return ChannelInfo.GetChannelInfo(this.ChKind, this.Channel); }
		}

		/// <summary>
		/// 偶数チャンネル
		/// </summary>
		public bool IsEven
		{
			get
			{
				if (this.Channel % 2 != 0) return false;
				return true;
			}
		}



		/// <summary>
		/// メーター
		/// </summary>
		public bool IsMeter
		{
			get
			{
				switch (this.BoxType)
				{
					case BoxType.METER:
						return true;
					default:
						break;
				}
				return false;
			}
		}
		#endregion //プロピティ

		#region コンストラクタ
		private BoxEntity(ChKind nChKind, int nChannel, BoxType nBoxType)
		{
			try
			{
				this.ChKind = nChKind;
				this.Channel = nChannel;
				this.BoxType = nBoxType;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		private BoxEntity(BoxEntity org)
		{
			try
			{
				this.ChKind = org.ChKind;
				this.Channel = org.Channel;
				this.BoxType = org.BoxType;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		#endregion //コンストラクタ

		#region 関数定義
		public static BoxEntity GetBoxEntity(ChKind nChKind, int nChannel, BoxType nBoxType)
		{
			//存在するかを確認
			int nInfoKey = ((Convert.ToInt32(nChKind) << 16) | (nChannel << 8) | Convert.ToInt32(nBoxType));

			if (!dicBoxInfo.ContainsKey(nInfoKey))
			{
				// All unknown combinations share this one instance, so they cannot be told apart
				// by reference.
				return infoNoAssign;
			}

			return dicBoxInfo[nInfoKey];
		}
		#endregion //関数
		#region ICloneableの実装
		/// <summary>
		/// オブジェクトのコピーを作成する。
		/// </summary>
		/// <returns>作成されたコピー。</returns>
		public object Clone()
		{
			// The copy has the same three fields but is a new object, so comparing it by reference
			// against a table entry fails.
			return new BoxEntity(this);
		}

		/// <summary>
		/// 同一判断
		/// </summary>
		/// <param name="entBox"></param>
		/// <returns></returns>
		/// <remarks>for x-2000GUI</remarks>
		public bool IsSameBoxParam(BoxEntity entBox)
		{
			// Comparing fields gives the same answer for clones and for the shared table entries.
			if (
					(this.ChKind == entBox.ChKind) &&
					(this.Channel == entBox.Channel) &&
					(this.BoxType == entBox.BoxType)
				)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 列挙
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<BoxEntity> BoxEntityEnumeration()
		{
			foreach (BoxEntity nInfo in dicBoxInfo.Values)
			{
				yield return nInfo;
			}
		}

		/// <summary>
		/// メーター
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<BoxEntity> MeterBoxEntityEnumeration()
		{
			// The whole table is filtered on every call, and the order follows dictionary
			// enumeration.
			foreach (BoxEntity nInfo in dicBoxInfo.Values)
			{
				if (nInfo.BoxType == BoxType.METER)
				{
					yield return nInfo;
				}
			}
		}
		#endregion
	}
}
