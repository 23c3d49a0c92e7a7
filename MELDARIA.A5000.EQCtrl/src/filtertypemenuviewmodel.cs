/*
 * View model for the filter-type menu of one EQ point. The constructor remembers the point's
 * current filter kind and builds a list of menu items, one per filter kind in a fixed order. It
 * checks the item whose kind matches and inserts a separator after each item flagged for one.
 * TypeBtnCmd wraps TypeBtnExecute and TypeBtnCanExecute in a DelegateCommand that is created on
 * first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Interactivity;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Input;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// フィルタ種別メニュー用ビューモデル
    /// </summary>
    public class FilterTypeMenuViewModel : DataViewModelBase
    {
        #region Field
        private ICommand _TypeBtnCommand;
        /// <summary>
        /// A snapshot taken at construction; a later change to the point's filter kind does not
        /// move the check mark.
        /// </summary>
        private FILTERKIND m_fkCurrent;
        private List<Control> _lstMenuItems = new List<Control>();
        #endregion
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">モデル</param>
        public FilterTypeMenuViewModel(EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                m_fkCurrent = objData.FilterKind;

                // An underscore marks the access key in each header, e.g. the F in HP_F. A true
                // third argument adds a separator after that item, so both 12 dB filters, Low
                // Shelving and Notch each end a group.
                AddItem("_Through", FILTERKIND.Thru, true);
                AddItem("_PEQ", FILTERKIND.PEQ, true);
                AddItem("_HPF (6 dB)", FILTERKIND.HPF6, false);
                AddItem("HP_F (12 dB)", FILTERKIND.HPF12, true);
                AddItem("LPF (_6 dB)", FILTERKIND.LPF6, false);
                AddItem("LPF (_12 dB)", FILTERKIND.LPF12, true);
                AddItem("H_igh Shelving", FILTERKIND.HiAttBst, false);
                AddItem("L_ow Shelving", FILTERKIND.LoAttBst, true);
                AddItem("_All Pass", FILTERKIND.APF, false);
                AddItem("_Notch", FILTERKIND.Notch, true);
                AddItem("Horn _EQ", FILTERKIND.HornEQ, false);
            }
            catch (Exception except)
            {
                LoggingHelper.ErrorLog(except);
                throw except;
            }
        }


        #endregion
        #region Property
        /// <summary>
        /// コマンドを取得する
        /// </summary>
        public ICommand TypeBtnCmd
        {
            get
            {
                if (_TypeBtnCommand == null)
                {
                    // Created once and cached, so every binding receives the same command
                    // instance.
                    _TypeBtnCommand = new DelegateCommand(TypeBtnExecute, TypeBtnCanExecute);
                }
                return _TypeBtnCommand;
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// メニュー選択処理
        /// </summary>
        public void TypeBtnExecute()
        {
        }

        /// <summary>
        /// メニュー選択可否
        /// </summary>
        /// <returns></returns>
        public bool TypeBtnCanExecute()
        {
            // Always true, so the command is never disabled.
            return true;
        }
        #endregion
        #region Private Method
        private void AddItem(string sHeader, FILTERKIND nFilterKind, bool bSeparator)
        {
            MenuItem objMenuItem = new MenuItem();
            objMenuItem.Header = sHeader;
            // At most one item gets checked, because each kind is added once.
            if (m_fkCurrent == nFilterKind)
            {
                objMenuItem.IsChecked = true;
            }
			
			_lstMenuItems.Add(objMenuItem);
            if (bSeparator)
            {
                _lstMenuItems.Add(new Separator());
            }
        }
        #endregion

    }
}
