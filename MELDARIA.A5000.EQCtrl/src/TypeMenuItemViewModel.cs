using System;
using MELDARIA.WPFHelper; //LoggingHelper
using MELDARIA.A5000.Data; //PopupMenuItemViewModel

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// タイプメニューアイテム-用モデル
    /// </summary>
    public class TypeMenuItemViewModel : PopupMenuItemViewModel
    {
        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="sHeader"></param>
        /// <param name="nIndex"></param>
        /// <param name="nCol"></param>
        /// <param name="nRow"></param>
        public TypeMenuItemViewModel(string sHeader, int nIndex, int nCol, int nRow)
            : base(nIndex, sHeader, null, 1)
        {
            try
            {
                // Column and row place the item in a grid-style type menu.
                this.Col = nCol;
                this.Row = nRow;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ。
        /// <summary>
        /// 列-取得-プロパティ
        /// </summary>
        public override int Col { get; protected set; }

        /// <summary>
        /// 行-取得-プロパティ
        /// </summary>
        public override int Row { get; protected set; }
        #endregion /// プロパティ。
    }
    //EOF
}
