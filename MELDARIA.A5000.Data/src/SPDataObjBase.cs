/*
 * Ties a box's parameter object to its BoxEntity, which supplies the channel kind, channel,
 * channel info and box type. The class also refines the channel area and adds a paste check based
 * on the box type.
 */
using System;
using System.IO;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ボックスパラメータ（SP・EX含）を保持・処理する
    /// BinaryReader/BinaryWriter上での読み書きを可能とする
    /// </summary>
    [Serializable]
    public abstract class SPDataObjBase : ParamDataObjBase
    {
        #region コンストラクタ・初期化
        protected SPDataObjBase(BoxEntity entBox)
        {
            this.BoxEntity = entBox;
        }

        public BoxEntity BoxEntity { get; private set; }
        #endregion

        public ChKind ChKind { get { return this.BoxEntity.ChKind; } }

        public int Channel { get { return this.BoxEntity.Channel; } }

        /// <summary>
        /// ChNo is one-based: channel 0 gives ChNo 1, which is the value written into query
        /// packets.
        /// </summary>
        public override int ChNo { get { return this.Channel + 1; } }

        public ChannelInfo ChInfo { get { return this.BoxEntity.ChInfo; } }

        /// <summary>
        /// ボックス種別
        /// </summary>
        public BoxType BoxType { get { return this.BoxEntity.BoxType; } }
        
        /// <summary>
        /// ChKindで、白か黒か（電子的論理扱い）
        /// </summary>
        public override CHAREA ChArea
        {
            get
            {
                // Input and output channel kinds decide the area directly; any other kind falls
                // back to the box-number mapping in the base class.
                switch (this.ChKind)
                {
                    case ChKind.Input:
                        return CHAREA.INPUT;
                    case ChKind.Output:
                        return CHAREA.OUTPUT;
                    default:
                        return base.ChArea;
                }
            }
        }

        #region メソッド
        // pasteメソッド
        public virtual bool IsEnablePaste(IDataObject objData)
        {
            // 保護済みの場合はfalse
            if (this.IsProtected)
            {
                // This return is reached only when a derived class overrides IsProtected, since
                // the base class always returns false.
                return false;
            }

            // データがBoxDataタイプか？
            if (!objData.GetDataPresent(DataConst.GetBoxDataFormats(this.BoxType)))
            {
                // A paste also needs the clipboard data in the format DataConst gives for this box
                // type.
                return false;
            }

            return true;
        }
        #endregion
    }
}
