/*
 * Holds a mute box: a mode byte and four mute points, each with a muted flag, a signed reduction
 * level, a hold time and a fade-in time. It also links a gate object that is cleared and pasted
 * together with it. The points sit in a list whose order (points 1 to 4) fixes the byte order of
 * both the file record and the edit packet. Both layouts group each field across all four points.
 * Every point reports changes through a shared callback that sets SendFlag, and the mode setter
 * clears the muted flags of some points.
 */
using System;
using System.IO;

using MELDARIA.WPFHelper;
using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
  /// <summary>
  /// MUTEオブジェクトを表すクラス
  /// </summary>
  [Serializable]
  public class MuteDataObj : SPDataObjBase ,ICopyPasteData, IBoxDataObjBase
  {
    #region コンストラクタ
    public MuteDataObj(BoxEntity entBox, GateDataObj objGate1)
      : base( entBox )
    {
      Action actValueChanged;
      try
      {
        Gate1Obj = objGate1;
        // Every point gets the same callback, so a change on any point marks this box for sending.
        actValueChanged = ( ) => SendFlag = true;
        _PointData1 = new MutePointDataObj( 1 , actValueChanged );
        _PointData2 = new MutePointDataObj( 2 , actValueChanged );
        _PointData3 = new MutePointDataObj( 3 , actValueChanged );
        _PointData4 = new MutePointDataObj( 4 , actValueChanged );

        // The list receives exactly four points in order 1..4; ApplyEditData and PasteData index
        // by this position.
        _lstMutePointDataObj.Add( _PointData1 );
        _lstMutePointDataObj.Add( _PointData2 );
        _lstMutePointDataObj.Add( _PointData3 );
        _lstMutePointDataObj.Add( _PointData4 );
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog( ex );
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
        // Unlike CompDataObj there is no per-channel offset: the address depends only on the kind
        // and box number. ChNo is fixed at 0 and the area at MUTE.
        return DataParam.GetBoxDataParamTopDataAddress( ChKind , BoxNo );
      }
    }

    /// <summary>
    /// ボックス機能のデータサイズ
    /// </summary>
    public override int DataSize
    {
      get { return DataConst.CDSP_MUTE; }
    }
    public override int ChNo
    {
      get { return 0; }
    }
    public override CHAREA ChArea
    {
      get { return CHAREA.MUTE; }
    }
    #endregion 親クラスオーバーライドプロパティ

    #region パラメータデータ
    #region プロパティ
    #region メンバ変数
    /// <summary>
    /// MUTEモード
    /// </summary>
    private Byte _MUTEMODE;
    /// <summary>
    /// MutePointDataObj
    /// </summary>
    private MutePointDataObj _PointData1;
    /// <summary>
    /// MutePointDataObj
    /// </summary>
    private MutePointDataObj _PointData2;
    /// <summary>
    /// MutePointDataObj
    /// </summary>
    private MutePointDataObj _PointData3;
    /// <summary>
    /// MutePointDataObj
    /// </summary>
    private MutePointDataObj _PointData4;

    private List<MutePointDataObj> _lstMutePointDataObj = new List<MutePointDataObj>();
    #endregion メンバ変数

    #region プロパティ
    #region Mute
    /// <summary>
    /// MUTEモード
    /// </summary>
    public Byte MuteMode
    {
      get { return _MUTEMODE; }
      set
      {
        // No range or equality check. Mode 0 clears all four muted flags, mode 2 clears only point
        // 1, and any other value leaves the points alone. SendFlag is set in every case.
        _MUTEMODE = value;
        OnNotifyPropertyChanged( "MuteMode" );

        if ( _MUTEMODE == 0 )
        {
          _PointData1.IsMuted = 0;
          _PointData2.IsMuted = 0;
          _PointData3.IsMuted = 0;
          _PointData4.IsMuted = 0;
          OnNotifyPropertyChanged( "IsMuted" );
        }
        else if ( _MUTEMODE == 2 )
        {
          _PointData1.IsMuted = 0;
          OnNotifyPropertyChanged( "IsMuted" );
        }
        //送信
        SendFlag = true;
      }
    }

    /// <summary>
    /// MutePointDataObj
    /// </summary>
    public List<MutePointDataObj> MutePointDataObjList
    {
      get { return _lstMutePointDataObj; }
    }
    
    /// <summary>
    /// GateDataObj
    /// </summary>
    public GateDataObj Gate1Obj { get; private set; }
    #endregion Mute
    #endregion プロパティ
    #endregion プロパティ
    #endregion パラメータデータ

    #endregion プロパティ

    #region メソッド

    #region SPDataObjBase オーバーライド
    /// <summary>
    /// After the header, each value is read as a group of four, one per point in list order: four
    /// muted bytes, then four signed reductions, four hold times and four fade-in times. The points
    /// are filled through their Set methods, and SendFlag is not set here.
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
      _MUTEMODE = br.ReadByte();
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        dataObj.SetIsMuted( br.ReadByte() );
      }
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        dataObj.SetReduction( br.ReadSByte() );
      }
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        dataObj.SetHoldTime( br.ReadByte() );
      }
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        dataObj.SetFadeInTime( br.ReadByte() );
      }
      NotifyClearParamDataPropertyChanged();
    }
    /// <summary>
    /// Mirrors Read. Convert.ToSByte and Convert.ToByte throw OverflowException if a point holds a
    /// value outside the signed or unsigned byte range.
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

      bw.Write( _MUTEMODE );
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToByte( dataObj.IsMuted ) );
      }
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToSByte( dataObj.ReductionLevel ) );
      }
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToByte( dataObj.HoldTime ) );
      }
      foreach ( MutePointDataObj dataObj in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToByte( dataObj.FadeInTime ) );
      }
    }
    public override void CreateSendEditData( BinaryWriter bw )
    {
      // Packet layout: area MUTE, channel 0 and a zero byte, then disabled, protect level and
      // grouping. The mode sits at offset 6, followed by the same four-by-four point groups as the
      // file record at offsets 7..22.
      bw.Write( Convert.ToByte( ChArea ) );
      bw.Write( Convert.ToByte( ChNo ) );
      bw.BaseStream.WriteByte( 0x00 );
      bw.Write( _DISABLED );
      bw.Write( _PROTECTLEVEL );
      bw.Write( _GROUPINGNO );
      bw.Write( _MUTEMODE );

      foreach ( MutePointDataObj point in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToByte( point.IsMuted ) );
      }
      foreach ( MutePointDataObj point in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToSByte( point.ReductionLevel ) );
      }
      foreach ( MutePointDataObj point in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToByte( point.HoldTime ) );
      }
      foreach ( MutePointDataObj point in _lstMutePointDataObj )
      {
        bw.Write( Convert.ToByte( point.FadeInTime ) );
      }
      base.CreateSendEditData( bw );
    }

    public override void CreateQueryEditData( BinaryWriter bw )
    {
      bw.Write( Convert.ToByte( ChArea ) );
      bw.Write( Convert.ToByte( ChNo ) );
      bw.BaseStream.WriteByte( 0x00 );
    }

    public override void ApplyEditData( byte[] aryData )
    {
      _GROUPINGNO = aryData[5];
      _MUTEMODE = aryData[6];

      // Needs at least 23 bytes; a shorter array makes Array.Copy throw ArgumentException.
      // Reduction bytes are later cast to signed, so 0xF6 becomes -10.
      byte[] aryIsMuted = new byte[4];
      Array.Copy( aryData , 7 , aryIsMuted , 0 , 4 );
      byte[] arySByte = new byte[4];
      Array.Copy( aryData , 11 , arySByte , 0 , 4 );
      byte[] aryHoldTime = new byte[4];
      Array.Copy( aryData , 15 , aryHoldTime , 0 , 4 );
      byte[] aryFadeInTime = new byte[4];
      Array.Copy( aryData , 19 , aryFadeInTime , 0 , 4 );

      // Point i takes byte i of each group, so the list must hold no more than four points.
      int iCountPoint = 0;
      foreach ( MutePointDataObj dataObj in MutePointDataObjList )
      {
        dataObj.SetIsMuted( aryIsMuted[iCountPoint] );
        dataObj.SetReduction( ( SByte )arySByte[iCountPoint] );
        dataObj.SetHoldTime( aryHoldTime[iCountPoint] );
        dataObj.SetFadeInTime( aryFadeInTime[iCountPoint] );
        iCountPoint += 1;
      }
      NotifyClearParamDataPropertyChanged();
      base.ApplyEditData( aryData );
    }
    public override void InitializeParamData()
    {
      _BOXNO = Convert.ToByte( BOXNO.BT_IN_MUTE );
      // Same header setup as CompDataObj, but with the mute box number.
      _ADDRESS = Convert.ToUInt16( DataParam.GetBoxAddress( BoxNo , ChKind , Channel , 0/*更新値設定領域*/ ) );
      _DISABLED = 0x00;
      _PROTECTLEVEL = 0x00;
      _ORDEROFBOX = 0x00;
      _GROUPINGTYPE = 0x00;
      _GROUPINGNO = 0x00;

      NotifyInitializeParamDataPropertyChanged();

      ClearParamData();
    }

    public override void ClearParamData()
    {
      // Every point clears its own values.
      _MUTEMODE = DataDef.MUTE_MODE_DEFAULT;
      foreach ( MutePointDataObj point in _lstMutePointDataObj )
      {
        point.ClearParam();
      }
      NotifyClearParamDataPropertyChanged();
      // Clearing mute also resets the linked gate, so Gate1Obj must not be null here.
      Gate1Obj.ClearParamData();
    }

    public override void NotifyClearParamDataPropertyChanged()
    {
      OnNotifyPropertyChanged( "MuteMode" );
      OnNotifyPropertyChanged( "IsMuted" );
    }
    #endregion SPDataObjBase オーバーライド

    #region ICopyPasteData メンバ
    /// <summary>
    /// データの貼り付け
    /// </summary>
    /// <param name="objClipBoardData"></param>
    public void PasteData( object objClipBoardData )
    {
      // A protected box ignores the paste entirely, including the linked gate.
      if ( IsProtected )
      {
        return;
      }
      MuteDataObj objDataObj = ( objClipBoardData as MuteDataObj );
      if ( objDataObj != null )
      {
        // The mode is copied straight into the field, bypassing the MuteMode setter and its flag
        // clearing. Each point then copies its four values from the source point at the same
        // position.
        _MUTEMODE = objDataObj._MUTEMODE;
        int iCountPoint = 0;
        foreach ( MutePointDataObj dataObj in MutePointDataObjList )
        {
          if ( objDataObj.MutePointDataObjList[iCountPoint] != null )
          {
            dataObj.SetIsMuted( objDataObj.MutePointDataObjList[iCountPoint].IsMuted );
            dataObj.SetReduction( objDataObj.MutePointDataObjList[iCountPoint].ReductionLevel );
            dataObj.SetHoldTime( objDataObj.MutePointDataObjList[iCountPoint].HoldTime );
            dataObj.SetFadeInTime( objDataObj.MutePointDataObjList[iCountPoint].FadeInTime );
            iCountPoint += 1;
          }
        }
        NotifyClearParamDataPropertyChanged();
        //送信
        SendFlag = true;
        // The linked gate is pasted from the source's gate after the mute values are in place.
        Gate1Obj.PasteData( objDataObj.Gate1Obj );
      }
    }

    public void ClearData()
    {
      // Same as CompDataObj.ClearData. Through ClearParamData, clearing also resets the linked
      // gate.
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
