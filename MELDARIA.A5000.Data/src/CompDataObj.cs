/*
 * Holds one channel's compressor settings (threshold, ratio, attack, release, gain and on/off),
 * plus type, knee and leveler fields that are only stored, and moves them between three forms.
 * Read and Write handle the file record, CreateSendEditData and ApplyEditData handle the device
 * edit packet, and the properties are what the UI binds to. Property setters and the up/down
 * helpers clamp or snap values, raise change notifications and set SendFlag so the change gets
 * sent. The static Validate and Round methods do the threshold and gain checks. Read, Write and
 * the edit methods must keep their field orders in step, because every byte layout is positional.
 */
using System;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
  /// <summary>
  /// COMPオブジェクトを表すクラス
  /// </summary>
  [Serializable]
  public class CompDataObj : SPDataObjBase ,ICopyPasteData, IBoxDataObjBase
  {
    #region コンストラクタ
    /// <summary>
    /// Fills the header fields and parameter defaults through InitializeParamData before the object
    /// is used. Any exception is logged and passed on to the caller.
    /// </summary>
    public CompDataObj(BoxEntity entBox)
      : base(entBox)
    {
      try
      {
        InitializeParamData();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        throw ex;
      }
    }
    #endregion コンストラクタ

    #region プロパティ
    #region 親クラスオーバーライドプロパティ

    /// <summary>
    /// ボックス機能のアドレス
    /// </summary>
    public override int DataAddress
    {
      get
      {
        // Each channel owns a block of DataSize bytes that follows the top address for this kind
        // and box number, so channel 2 starts at top + 2 * CDSP_COMP.
        return DataParam.GetBoxDataParamTopDataAddress( ChKind , BoxNo ) + this.DataSize * Channel;
      }
    }

    /// <summary>
    /// ボックス機能のデータサイズ
    /// </summary>
    public override int DataSize
    {
      get { return DataConst.CDSP_COMP; }
    }
    #endregion 親クラスオーバーライドプロパティ

    #region パラメータデータ
    #region プロパティ
    #region メンバ変数
    /// <summary>
    /// 内容デバイスナンバー
    /// </summary>
    private Byte _TYPENO;
    /// <summary>
    /// スレッショルド
    /// </summary>
    private Int16 _C_THRESH;
    /// <summary>
    /// レシオ
    /// </summary>
    private Byte _C_RATIO;
    /// <summary>
    /// ニーカーブ
    /// </summary>
    private Byte _C_KNEETYPE;
    /// <summary>
    /// コンプアタック
    /// </summary>
    private Byte _C_ATTACK;
    /// <summary>
    /// コンプリリーズ
    /// </summary>
    private Byte _C_RELEASE;
    /// <summary>
    /// コンプゲイン
    /// </summary>
    private Int16 _C_GAIN;
    /// <summary>
    /// レベラターゲットレベル
    /// </summary>
    private Int16 _L_TGTLEVEL;
    /// <summary>
    /// レベラマックスゲイン
    /// </summary>
    private Byte _L_MAXGAIN;
    /// <summary>
    /// レベラアタック
    /// </summary>
    private Byte _L_ATTACK;
    /// <summary>
    /// レベラリリーズ
    /// </summary>
    private Byte _L_RELEASE;
    /// <summary>
    /// 機能のON-OFF
    /// </summary>
    private Byte _BOXON;
    #endregion メンバ変数

    #region プロパティ
    #region COMP
    /// <summary>
    /// スレッショルド
    /// 
    /// </summary>
    public double CThresh
    {
      get { return Convert.ToDouble( _C_THRESH ); }
      // The setter clamps to -30..10 and snaps to whole numbers through ValidateCompThreshValue,
      // and the returned message is dropped. Unlike the index setters, it notifies and sets
      // SendFlag even when the value does not change, for example when IncValue pushes 10 to 11
      // and the value is clamped back to 10.
      set
      {
        double dValue;
        ValidateCompThreshValue( value , out dValue );
        _C_THRESH = Convert.ToInt16( dValue );
        OnNotifyPropertyChanged( "CThresh" );
        //送信
        SendFlag = true;
      }
    }

    /// <summary>
    /// レシオ
    /// 
    /// </summary>
    public Byte CRatioIndex
    {
      get { return _C_RATIO; }
      set
      {
        // Clamps to 0..16, which matches the 17 entries of tbRatio and tbRatioValue. If the value
        // equals the current one, the setter returns early, so IncIndex at 16 (which asks for 17)
        // raises no notification and does not set SendFlag.
        Int32 iValue = ( Int32 )value;
        if ( iValue < 0 )
        {
          iValue = 0;
        }
        if ( iValue > 16 )
        {
          iValue = 16;
        }
        if ( iValue == _C_RATIO )
        {
          return;
        }
        _C_RATIO = Convert.ToByte( iValue );
        OnNotifyPropertyChanged( "CRatioIndex" );
        //送信
        SendFlag = true;
      }
    }

    /// <summary>
    /// コンプアタック
    /// 
    /// </summary>
    public Byte CAttackIndex
    {
      get { return _C_ATTACK; }
      set
      {
        // Clamps to 0..24, which matches the 25 entries of tbCompAttack. An unchanged value
        // returns without notifying or sending.
        Int32 iValue = ( Int32 )value;
        if ( iValue < 0 )
        {
          iValue = 0;
        }
        if ( iValue > 24 )
        {
          iValue = 24;
        }
        if ( iValue == _C_ATTACK )
        {
          return;
        }
        _C_ATTACK = Convert.ToByte( iValue );
        OnNotifyPropertyChanged( "CAttackIndex" );
        //送信
        SendFlag = true;
      }
    }

    public Byte CReleaseIndex
    {
      get { return _C_RELEASE; }
      set
      {
        // Clamps to 0..15, which matches the 16 entries of tbCompRelease. An unchanged value
        // returns early.
        Int32 iValue = ( Int32 )value;
        if ( iValue < 0 )
        {
          iValue = 0;
        }
        if ( iValue > 15 )
        {
          iValue = 15;
        }
        if ( iValue == _C_RELEASE )
        {
          return;
        }
        _C_RELEASE = Convert.ToByte( iValue );
        OnNotifyPropertyChanged( "CReleaseIndex" );
        //送信
        SendFlag = true;
      }
    }

    public double CGain
    {
      get { return Convert.ToDouble( _C_GAIN ); }
      // Follows the same path as CThresh but with a range of -20..10: 12.4 becomes 10, and -3.6
      // rounds to -4.
      set
      {
        double dValue;
        ValidateCompGainValue( value , out dValue );
        _C_GAIN = Convert.ToInt16( dValue );
        OnNotifyPropertyChanged( "CGain" );
        //送信
        SendFlag = true;
      }
    }
    #endregion COMP
    /// <summary>
    /// 機能のオンオフ
    /// 
    /// </summary>
    public bool IsBoxOn
    {
      get { return Convert.ToBoolean( _BOXON ); }
      set
      {
        // Stored as 1 or 0. The getter treats any nonzero byte, such as one read from a file or
        // packet, as on.
        _BOXON = Convert.ToByte( value );
        OnNotifyPropertyChanged( "IsBoxOn" );
        //送信
        SendFlag = true;
      }
    }
    #endregion プロパティ
    #endregion プロパティ
    #endregion パラメータデータ

    #region 選択肢
    /// <summary>
    /// レシオ
    /// </summary>
    public static readonly string[] tbRatio = new[] { "1:1" ,//0
                                                      "1.1:1", //1
                                                      "1.2:1", //2
                                                      "1.3:1", //3
                                                      "1.5:1", //4
                                                      "1.7:1", //5
                                                      "2:1", //6
                                                      "2.3:1", //7
                                                      "2.6:1", //8
                                                      "3:1", //9
                                                      "4:1", //10
                                                      "7:1", //11
                                                      "8:1", //12
                                                      "10:1", //13
                                                      "12:1", //14
                                                      "20:1", //15
                                                      "Inf.:1" };//16

    /// <summary>
    /// ニー
    /// </summary>
    public static readonly string[] tbKneeType = new[] { "Hard" , "Soft1" , "Soft2" };

    /// <summary>
    /// Compアタック
    /// </summary>
    public static readonly string[] tbCompAttack = new[] { "0.2" , "0.5" , "0.7" , "1.0" , "1.5" , "2.0" , "3.0" , "5.0" , "7.0" , "10" ,
      "20" , "50" , "70" , "100" , "120" , "150" , "200" , "250" , "300" , "500" , "700" , "1000" , "2000" , "3000" , "5000" };

    /// <summary>
    /// Compリリース
    /// </summary>
    public static readonly string[] tbCompRelease = new[] { "10" , "20" , "50" , "70" , "100" , "120" , "150" , "200" , "250" , "300" ,
      "500" , "700" , "1000" , "2000" , "3000" , "5000" };

    /// <summary>
    /// Levelerアタック
    /// </summary>
    public static readonly string[] tbLevelerAttack = new[] { "10" , "20" , "50" , "70" , "100" , "120" , "150" , "200" , "250" , "300" , 
      "500" , "700" , "1000" , "1200" , "1500" , "2000" , "2500" , "3000" , "5000" , "7000" , "10000" };

    /// <summary>
    /// Levelerリリース
    /// </summary>
    public static readonly string[] tbLevelerRelease = new[] { "100" , "200" , "500" , "700" , "1000" , "1200" , "1500" , "2000" ,
      "2500" , "3000" , "5000" , "7000" , "10000" };
    #endregion 選択肢

    #region 算出用テーブル
    /// <summary>
    /// レシオ計算数値テーブル
    /// </summary>
    public static readonly double[] tbRatioValue = new[] {1.0 ,//0
                                                      1.0 / 1.1,//1
                                                      1.0 / 1.2,//2
                                                      1.0 / 1.3,//3
                                                      2.0 / 3.0,//4
                                                      1.0 / 1.7,//5
                                                      0.5 ,    //6
                                                      1.0 / 2.3,//7
                                                      1.0 / 2.6,//8
                                                      1.0 / 3.0,//9
                                                      0.25,    //10
                                                      1.0 / 7.0,//11
                                                      0.125,   //12
                                                      0.1,     //13
                                                      1.0 / 12, //14
                                                      0.05,    //15
                                                      0.0,     //16
                                                  };
    #endregion 算出用テーブル

    #endregion プロパティ

    #region メソッド

    #region static
    /// <summary>
    /// 閾値の妥当性チェック
    /// </summary>
    /// <param name="dValidateValue">補正後の値</param>
    /// <returns></returns>
    public static string ValidateCompThreshValue( double dValue , out double dValidateValue )
    {
      // Returns a correction message only when the value was clamped. An in-range value is snapped
      // to a whole number and gives null. Example: -35 gives -30 and a message; 3.6 gives 4 and
      // null.
      dValidateValue = dValue;
      double Max = 10.0;
      double Min = -30.0;
      if ( dValue < Min )
      {
        dValidateValue = Min;
        return Min.ToString() + "に補正します";
      }
      else if ( Max < dValue )
      {
        dValidateValue = Max;
        return Max.ToString() + "に補正します";
      }
      double Step = 1.0;
      dValidateValue = RoundCompThresh( dValue , Step );
      return null;
    }

    /// <summary>
    /// 閾値のキリの良い当たりの値
    /// </summary>
    /// <param name="dValue"></param>
    /// <param name="dStep"></param>
    /// <returns></returns>
    public static double RoundCompThresh( double dValue , double dStep )
    {
      // Scales by 1/dStep, rounds to an int with Convert.ToInt32 (midpoints go to the even number,
      // so 2.5 becomes 2), then scales back. With dStep 0.5, 3.3 becomes 6.6, then 7, then 3.5. A
      // dStep of 0 makes the scaled value infinite or NaN, and Convert.ToInt32 then throws.
      int iValue = Convert.ToInt32( dValue * ( 1.0 / dStep ) );
      return Convert.ToDouble( iValue / ( 1.0 / dStep ) );
    }

    /// <summary>
    /// ゲインの妥当性チェック
    /// </summary>
    /// <param name="dValidateValue">補正後の値</param>
    /// <returns></returns>
    public static string ValidateCompGainValue( double dValue , out double dValidateValue )
    {
      // Same pattern as ValidateCompThreshValue, with a gain range of -20..10.
      dValidateValue = dValue;
      double Max = 10.0;
      double Min = -20.0;
      if ( dValue < Min )
      {
        dValidateValue = Min;
        return Min.ToString() + "に補正します";
      }
      else if ( Max < dValue )
      {
        dValidateValue = Max;
        return Max.ToString() + "に補正します";
      }
      double Step = 1.0;
      dValidateValue = RoundCompGain( dValue , Step );
      return null;
    }

    /// <summary>
    /// ゲインのキリの良い当たりの値
    /// </summary>
    /// <param name="dValue"></param>
    /// <param name="dStep"></param>
    /// <returns></returns>
    public static double RoundCompGain( double dValue , double dStep )
    {
      // Same arithmetic as RoundCompThresh.
      int iValue = Convert.ToInt32( dValue * ( 1.0 / dStep ) );
      return Convert.ToDouble( iValue / ( 1.0 / dStep ) );
    }
    #endregion static

    #region 上下ボタンによる値の補正
    /// <summary>
    /// 上ボタンによる値の補正
    /// </summary>
    /// <param name="nKind"></param>
    public void IncValue( CompUpDownValueKind nKind )
    {
      // Steps by 1 through the property setters, so the result is clamped and SendFlag is set. Any
      // kind other than Threshold or Gain does nothing.
      switch ( nKind )
      {
        case CompUpDownValueKind.Threshold:
          CThresh += 1.0;
          break;
        case CompUpDownValueKind.Gain:
          CGain += 1.0;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// 下ボタンによる値の補正
    /// </summary>
    public void DecValue( CompUpDownValueKind nKind )
    {
      // Mirror of IncValue. Lowering -30 or -20 is clamped back to the floor but still notifies
      // and sends.
      switch ( nKind )
      {
        case CompUpDownValueKind.Threshold:
          CThresh -= 1.0;
          break;
        case CompUpDownValueKind.Gain:
          CGain -= 1.0;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// 上ボタンによる方式の切り替え
    /// </summary>
    /// <param name="nKind"></param>
    public void IncIndex( CompUpDownMenuKind nKind )
    {
      // Goes through the clamping setters. At the top index (16, 24 or 15) the increment is
      // clamped back, seen as unchanged, and ignored.
      switch ( nKind )
      {
        case CompUpDownMenuKind.Ratio:
          CRatioIndex += 1;
          break;
        case CompUpDownMenuKind.Attack:
          CAttackIndex += 1;
          break;
        case CompUpDownMenuKind.Release:
          CReleaseIndex += 1;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// 下ボタンによる方式の切り替え
    /// </summary>
    public void DecIndex( CompUpDownMenuKind nKind )
    {
      switch ( nKind )
      {
        case CompUpDownMenuKind.Ratio:
          // The > 0 guard matters because byte compound subtraction from 0 wraps to 255. The
          // setter would clamp 255 to the top index, which would jump the choice to its maximum.
          if ( CRatioIndex > 0 )
          {
            CRatioIndex -= 1;
          }
          break;
        case CompUpDownMenuKind.Attack:
          if ( CAttackIndex > 0 )
          {
            CAttackIndex -= 1;
          }
          break;
        case CompUpDownMenuKind.Release:
          if ( CReleaseIndex > 0 )
          {
            CReleaseIndex -= 1;
          }
          break;
        default:
          break;
      }
    }

    #endregion 上下ボタンによる値の補正

    #region SPDataObjBase オーバーライド
    /// <summary>
    /// Reads the record in exactly the order Write emits: the header (a ushort address, then six
    /// bytes), then the compressor block including the type, knee and leveler fields. Notifications
    /// fire after the header and again after the parameters. SendFlag is not set, so loading does
    /// not mark the box for sending. nFileVersion is not consulted.
    /// </summary>
    public override void Read( Stream ms , uint nFileVersion )
    {
      BinaryReader br = new BinaryReader( ms );
      _ADDRESS = br.ReadUInt16();
      _BOXNO = br.ReadByte();
      _DISABLED = br.ReadByte();
      _PROTECTLEVEL = br.ReadByte();
      _ORDEROFBOX = br.ReadByte();
      _GROUPINGTYPE = br.ReadByte();
      _GROUPINGNO = br.ReadByte();

      NotifyInitializeParamDataPropertyChanged();
      _TYPENO = br.ReadByte();
      _C_THRESH = br.ReadInt16();
      _C_RATIO = br.ReadByte();
      _C_KNEETYPE = br.ReadByte();
      _C_ATTACK = br.ReadByte();
      _C_RELEASE = br.ReadByte();
      _C_GAIN = br.ReadInt16();
      _L_TGTLEVEL = br.ReadInt16();
      _L_MAXGAIN = br.ReadByte();
      _L_ATTACK = br.ReadByte();
      _L_RELEASE = br.ReadByte();
      _BOXON = br.ReadByte();
      NotifyClearParamDataPropertyChanged();

    }
    /// <summary>
    /// Mirrors Read byte for byte. BinaryWriter takes each width from the field's type, so changing
    /// a field's type changes the file layout. The writer is not disposed, so the stream stays open
    /// for the caller.
    /// </summary>
    public override void Write( Stream ms )
    {
      BinaryWriter bw = new BinaryWriter( ms );
      bw.Write( _ADDRESS );
      bw.Write( _BOXNO );
      bw.Write( _DISABLED );
      bw.Write( _PROTECTLEVEL );
      bw.Write( _ORDEROFBOX );
      bw.Write( _GROUPINGTYPE );
      bw.Write( _GROUPINGNO );

      bw.Write( _TYPENO );
      bw.Write( _C_THRESH );
      bw.Write( _C_RATIO );
      bw.Write( _C_KNEETYPE );
      bw.Write( _C_ATTACK );
      bw.Write( _C_RELEASE );
      bw.Write( _C_GAIN );
      bw.Write( _L_TGTLEVEL );
      bw.Write( _L_MAXGAIN );
      bw.Write( _L_ATTACK );
      bw.Write( _L_RELEASE );
      bw.Write( _BOXON );
    }
    public override void CreateSendEditData( BinaryWriter bw )
    {
      // The packet starts with area, channel number and a zero byte. Disabled, protect level and
      // grouping follow at offsets 3..5. Threshold, ratio, attack, release, gain and on/off sit at
      // offsets 6..11, the same offsets ApplyEditData reads. Knee, type and leveler fields are not
      // sent.
      bw.Write( Convert.ToByte( ChArea ) );
      bw.Write( Convert.ToByte( ChNo ) );
      bw.BaseStream.WriteByte( 0x00 );
      bw.Write( _DISABLED );
      bw.Write( _PROTECTLEVEL );
      bw.Write( _GROUPINGNO );
      // Threshold and gain go out as signed bytes. Their clamped ranges fit, but Convert.ToSByte
      // throws OverflowException for a stored value outside -128..127.
      bw.Write( Convert.ToSByte( _C_THRESH ) );
      bw.Write( _C_RATIO );
      bw.Write( _C_ATTACK );
      bw.Write( _C_RELEASE );
      bw.Write( Convert.ToSByte( _C_GAIN ) );
      bw.Write( _BOXON );
      // The base part is appended after the compressor bytes.
      base.CreateSendEditData( bw );
    }

    public override void CreateQueryEditData( BinaryWriter bw )
    {
      // A query carries only the three addressing bytes that open the send packet.
      bw.Write( Convert.ToByte( ChArea ) );
      bw.Write( Convert.ToByte( ChNo ) );
      bw.BaseStream.WriteByte( 0x00 );
    }

    public override void ApplyEditData( byte[] aryData )
    {
      // Expects the layout CreateSendEditData writes; offsets 0..4 are not read here. Threshold
      // and gain bytes are reinterpreted as signed, so 0xE2 becomes -30. Notifications are raised,
      // but SendFlag is not set.
      _GROUPINGNO = aryData[5];
      _C_THRESH = Convert.ToInt16( (SByte)aryData[6] );
      _C_RATIO = aryData[7];
      _C_ATTACK = aryData[8];
      _C_RELEASE = aryData[9];
      _C_GAIN = Convert.ToInt16( (SByte)aryData[10] );
      _BOXON = aryData[11];
      NotifyClearParamDataPropertyChanged();

      base.ApplyEditData( aryData );
    }
    public override void InitializeParamData()
    {
      _BOXNO = Convert.ToByte( BOXNO.BT_IN_COMP );
      // _BOXNO is assigned on the line above, before this line reads BoxNo.
      _ADDRESS = Convert.ToUInt16( DataParam.GetBoxAddress( BoxNo , ChKind , Channel , 0/*更新値設定領域*/ ) );
      _DISABLED = 0x00;
      _PROTECTLEVEL = 0x00;
      _ORDEROFBOX = 0x00;
      _GROUPINGTYPE = 0x00;
      _GROUPINGNO = 0x00;

      // Announces the header first; ClearParamData then resets and announces the parameters.
      NotifyInitializeParamDataPropertyChanged();

      ClearParamData();
    }

    public override void ClearParamData()
    {
      _TYPENO = 0x00;
      // Type, knee and leveler fields are reset to fixed values here. Apart from this, only Read
      // changes them, since neither PasteData nor ApplyEditData touches them.
      _C_THRESH = DataDef.COMP_THRESH_DEFAULT;
      _C_RATIO = DataDef.COMP_RATIOINDEX_DEFAULT;
      _C_KNEETYPE = 0x00;
      _C_ATTACK = DataDef.COMP_ATTACKINDEX_DEFAULT;
      _C_RELEASE = DataDef.COMP_RELEASEINDEX_DEFAULT;
      _C_GAIN = DataDef.COMP_GAIN_DEFAULT;
      _L_TGTLEVEL = 0x00;
      _L_MAXGAIN = 0x06;
      _L_ATTACK = 0x0A;
      _L_RELEASE = 0x04;
      _BOXON = DataDef.COMP_BOXON_DEFAULT;
      NotifyClearParamDataPropertyChanged();
    }

    public override void NotifyClearParamDataPropertyChanged()
    {
      // Only the six bound properties are announced; the fields that have no property get no
      // notification.
      OnNotifyPropertyChanged( "CThresh" );
      OnNotifyPropertyChanged( "CRatioIndex" );
      OnNotifyPropertyChanged( "CAttackIndex" );
      OnNotifyPropertyChanged( "CReleaseIndex" );
      OnNotifyPropertyChanged( "CGain" );
      OnNotifyPropertyChanged( "IsBoxOn" );
    }


    #endregion SPDataObjBase オーバーライド

    #region ICopyPasteData メンバ
    /// <summary>
    /// データの貼り付け
    /// </summary>
    /// <param name="objClipBoardData"></param>
    public void PasteData( object objClipBoardData )
    {
      // Anything that is not a CompDataObj, including null, is ignored. Only the six fields
      // carried by the edit packet are copied, so the type, knee and leveler fields keep their
      // current values.
      CompDataObj objDataObj = ( objClipBoardData as CompDataObj );
      if ( objDataObj != null )
      {
        _C_THRESH = objDataObj._C_THRESH;
        _C_RATIO = objDataObj._C_RATIO;
        _C_ATTACK = objDataObj._C_ATTACK;
        _C_RELEASE = objDataObj._C_RELEASE;
        _C_GAIN = objDataObj._C_GAIN;
        _BOXON = objDataObj._BOXON;
        NotifyClearParamDataPropertyChanged();
        //送信
        SendFlag = true;
      }
    }

    public void ClearData()
    {
      // A protected box is left untouched and nothing is sent. Otherwise the defaults are restored
      // and SendFlag marks them for sending.
      if ( IsProtected )
      {
        return;
      }
      ClearParamData();
      //送信
      SendFlag = true;
    }
    #endregion ICopyPasteData メンバ
    #endregion メソッド
  }
}
