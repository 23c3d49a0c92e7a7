using System;
using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// チャンネルを識別するための情報
	/// </summary>
	[Serializable]
	public class ChannelInfo
	{
		#region メンバ変数

		/// <summary>
		/// 未割当のチャンネル情報
		/// </summary>
		private static readonly ChannelInfo ciNoAssign = new ChannelInfo( ChKind.None , 0 );

		/// <summary>
		/// 全てのチャンネル情報を持つディクショナリ
		/// Key = CH種別( 31-16bit ) + Channel( 15-0bit )
		/// </summary>
		private static readonly Dictionary<int , ChannelInfo> dicChInfo = new Dictionary<int , ChannelInfo>();
		#endregion

		#region プロパティ

		/// <summary>
		/// CHチャンネル種別
		/// </summary>
		public ChKind ChKind { get; private set; }

		/// <summary>
		/// ch番号(0オリジン値)
		/// </summary>
		public int Channel { get; private set; }

		/// <summary>
		/// ch番号(1オリジン値)
		/// </summary>
		public int ChNo
		{
			get
			{
				return Channel + 1;
			}
		}
		#endregion

		#region メソッド

		/// <summary>
		/// コンストラクタ(privateであることに注意)
		/// </summary>
		/// <param name="nChKind"></param>
		/// <param name="nChannel"></param>
		private ChannelInfo( ChKind nChKind , int nChannel )
		{
			ChKind = nChKind;
			Channel = nChannel;
		}
    /// <summary>
    /// Registers one entry per channel of a kind. The key is the kind in the upper 16 bits and the
    /// channel in the lower bits, e.g. kind 1, channel 3 gives 0x10003.
    /// </summary>
    static Action<ChKind> RegisterChannels=nChKind => {
      foreach ( var nChannel in DataConst.MaxChannelEnumeration( nChKind ) )
      {
          var key = Convert.ToInt32( nChKind ) << 16 | nChannel;
          dicChInfo[key] = new ChannelInfo( nChKind , nChannel );
      }
    };
    /// <summary>
    /// Only Input and Output are registered, so lookups for other kinds fall back to the unassigned
    /// entry.
    /// </summary>
    static ChannelInfo()
    {RegisterChannels(ChKind.Input);RegisterChannels(ChKind.Output);}
			
		/// <summary>
		/// 識別情報からチャンネル情報を取得する
		/// </summary>
		/// <param name="nChKind">CHチャンネル種別</param>
		/// <param name="nChannel">チャンネル(0オリジン)</param>
		/// <returns>チャンネル情報</returns>
		public static ChannelInfo GetChannelInfo( ChKind nChKind , int nChannel )
		{
			var key = Convert.ToInt32( nChKind ) << 16 | nChannel;
			if ( !dicChInfo.ContainsKey( key ) )
			{
				// An unknown key returns the shared unassigned entry instead of null, so callers
				// need no null check.
				return ChannelInfo.ciNoAssign;
			}
			return dicChInfo[key];
		}

		/// <summary>
		/// 識別情報からチャンネル情報を取得する
		/// </summary>
		/// <param name="nTARGET"></param>
		/// <returns>チャンネル情報</returns>
		public static ChannelInfo GetChannelInfo( int nTARGET )
		{
			var nChKind = ChKind.Input;
			var nChannel = 0;
			// Target 0..3 maps to inputs 0..3 and target 4 maps to output 0. Any other value,
			// negative included, falls through to input channel 0.
			if ( nTARGET < 4 )
      {
        nChKind = ChKind.Input;
        nChannel = ( int )nTARGET;
      }
      else if ( nTARGET < 5 )
      {
        nChKind = ChKind.Output;
        nChannel = (int)nTARGET - 4;
      }
			return ChannelInfo.GetChannelInfo( nChKind , nChannel );
		}

		/// <summary>
		/// チャンネル情報からTARGETの値を取得する
		/// </summary>
		/// <param name="nInfo"></param>
		/// <returns>TARGETの値</returns>
		public static int GetTARGET( ChannelInfo nInfo )
		{
			switch ( nInfo.ChKind )
			{
        case ChKind.Input: return nInfo.Channel;
        case ChKind.Output: return nInfo.Channel + 4;
			}
			// Kinds other than Input and Output map to -1.
			return -1;
		}

		/// <summary>
		/// 有効なチャンネル情報の列挙を行います
		/// foreach( var info in ChannelInfo.ChannelInfoEnumeration() ){ } のように使います
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<ChannelInfo> ChannelInfoEnumeration()
		{
			// Enumeration order follows the dictionary, which is not guaranteed to be sorted by
			// channel.
			foreach ( var nInfo in dicChInfo.Values )
			{
				yield return nInfo;
			}
		}

		/// <summary>
		/// 有効なチャンネル情報の列挙を行います
		/// foreach( var info in ChannelInfo.ChannelInfoEnumeration(ChKind.Input) ){ } のように使います
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<ChannelInfo> ChannelInfoEnumeration( ChKind nChKind )
		{
			foreach ( var nInfo in dicChInfo.Values )
			{
				if ( nInfo.ChKind == nChKind )
				{
					yield return nInfo;
				}
			}
		}

		/// <summary>
		/// 有効なチャンネル情報の列挙を行います
    /// foreach( var info in ChannelInfo.ChannelInfoEnumeration(item=>item.Channel==1) ){ } のように使います
		/// </summary>
    /// <param name="match">列挙対象を判定するメソッド</param>
		/// <returns></returns>
		public static IEnumerable<ChannelInfo> ChannelInfoEnumeration( Predicate<ChannelInfo> match )
		{
			foreach ( var nInfo in dicChInfo.Values )
			{
				if ( match( nInfo ) )
				{
					yield return nInfo;
				}
			}
		}

		/// <summary>
		/// ChLevel等で有効となるチャンネル情報の列挙を行います。
		/// foreach( var info in ChannelInfo.FaderChannelInfoEnumeration() ){ } のように使います
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<ChannelInfo> FaderChannelInfoEnumeration()
		{
			foreach ( var nInfo in dicChInfo.Values )
			{
				yield return nInfo;
			}
		}
		#endregion
	}

	/// <summary>
	/// レベルメーター種別を識別するための情報
	/// </summary>
	public class LevelAreaInfo
	{
		#region メンバ変数

    /// <summary>
    /// 全てのレベルメーター種別情報を持つディクショナリ
    /// Key = LevelArea( 31-16bit ) + Channel( 15-0bit )
    /// </summary>
    private static readonly Dictionary<int , LevelAreaInfo> dicLevelAreaInfo = new Dictionary<int , LevelAreaInfo>();
		#endregion

		#region プロパティ

		/// <summary>
		/// LEVELAREA
		/// </summary>
		public LevelArea LevelArea { get; private set; }

		/// <summary>
		/// ch番号(0オリジン値)
		/// </summary>
		public int Channel { get; private set; }

		/// <summary>
		/// ch番号(1オリジン値)
		/// </summary>
		public int ChNo
		{
			get
			{
				return Channel + 1;
			}
		}
		#endregion

		#region メソッド

		/// <summary>
		/// コンストラクタ(privateであることに注意)
		/// </summary>
		/// <param name="nLevelArea"></param>
		/// <param name="nChannel"></param>
		private LevelAreaInfo( LevelArea nLevelArea , int nChannel )
		{
			LevelArea = nLevelArea;
			Channel = nChannel;
		}
    /// <summary>
    /// The key is built the same way as in ChannelInfo, with the area in the upper 16 bits and the
    /// channel in the lower bits.
    /// </summary>
    static Action<LevelArea> RegisterLevelAreas = nLevelArea => { 
      foreach ( var nChannel in DataConst.MaxChannelEnumeration( nLevelArea ) )
      {
          var key = Convert.ToInt32( nLevelArea ) << 16 | nChannel;
          dicLevelAreaInfo[key] = new LevelAreaInfo( nLevelArea , nChannel );
      }
    };
    static LevelAreaInfo()
    {RegisterLevelAreas( LevelArea.Input );RegisterLevelAreas( LevelArea.Output );
    }
			
		/// <summary>
		/// 識別情報からレベルメーター種別情報を取得する
		/// </summary>
		/// <param name="nLevelArea">レベルメーター種別</param>
		/// <param name="nChannel">チャンネル(0オリジン)</param>
		/// <returns>レベルメーター種別情報</returns>
		public static LevelAreaInfo GetLevelAreaInfo( LevelArea nLevelArea , int nChannel )
		{
			var key = Convert.ToInt32( nLevelArea ) << 16 | nChannel;
			if ( !dicLevelAreaInfo.ContainsKey( key ) )
			{
				// Unlike ChannelInfo, a missing key returns null here, so callers must check for
				// it.
				return null;
			}
			return dicLevelAreaInfo[key];
		}

		/// <summary>
		/// 有効なレベルメーター種別情報の列挙を行います
		/// foreach( var info in LevelAreaInfo.LevelAreaInfoEnumeration() ){ } のように使います
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<LevelAreaInfo> LevelAreaInfoEnumeration()
		{
			foreach ( var nInfo in dicLevelAreaInfo.Values )
			{
				yield return nInfo;
			}
		}

		/// <summary>
		/// 有効なレベルメーター種別情報の列挙を行います
		/// foreach( var info in LevelAreaInfo.LevelAreaInfoEnumeration(LevelArea.Input) ){ } のように使います
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<LevelAreaInfo> LevelAreaInfoEnumeration( LevelArea nLevelArea )
		{
			foreach ( var info in dicLevelAreaInfo.Values )
			{
				if ( info.LevelArea == nLevelArea )
				{
					yield return info;
				}
			}
		}

		/// <summary>
		/// 有効なレベルメーター種別情報の列挙を行います
		/// foreach( var info in LevelAreaInfo.LevelAreaInfoEnumeration(item=>item.Channel==1) ){ } のように使います
		/// </summary>
    /// <param name="match">列挙対象を判定するメソッド</param>
		/// <returns></returns>
		public static IEnumerable<LevelAreaInfo> LevelAreaInfoEnumeration( Predicate<LevelAreaInfo> match )
		{
      foreach ( var info in dicLevelAreaInfo.Values )
			{
				if ( match( info ) )
				{
					yield return info;
				}
			}
		}
		#endregion
	}
}
