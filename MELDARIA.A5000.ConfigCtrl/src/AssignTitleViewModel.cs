/*
 * Supplies the column header texts for an assignment list, taken from the project's string
 * resources. The only state is the flag passed to the constructor. When that flag is true, the
 * parameter and control headers come back empty and IsZMVisible turns false, so bound views can
 * hide those columns. IsZM has a private setter, so the flag is fixed for the life of the object
 * and nothing here raises change notifications.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// 割付けタイトルViewModel
    /// </summary>
    public class AssignTitleViewModel : ViewModelBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public AssignTitleViewModel(bool bZM)
        {
            try
            {
                // Set only here; since it never changes after construction, neither it nor the
                // headers derived from it need PropertyChanged notifications.
                this.IsZM = bZM;
            }
            catch (Exception ex)
            {
                // Logs the failure, then rethrows so the caller still sees construction fail.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }//AssignTitleViewModel()

        /// <summary>
        /// ZM本体かどうかを保持するプロパティです。
        /// </summary>
        public bool IsZM
        {
            get;
            private set;
        }//IsZM

        /// <summary>
        /// 装置非表示の可視性を取得するプロパティです。
        /// </summary>
        public bool IsZMVisible
        {
            get
            {
                // Inverse of IsZM: for example, new AssignTitleViewModel(true).IsZMVisible is
                // false and new AssignTitleViewModel(false).IsZMVisible is true.
                return !IsZM;
            }
        }//IsZMVisible

        /// <summary>
        /// 項目Noタイトルを表示するプロパティです。
        /// </summary>
        public string NoTitleText
        {
            get
            {
                return Properties.Resources.H_No;
            }
        }//NoTitleText

        /// <summary>
        /// 名称タイトルを表示するプロパティです。
        /// </summary>
        public string NameTitleText
        {
            get
            {
                return Properties.Resources.H_Name;
            }
        }//NameTitleText

        /// <summary>
        /// 機能タイトルを表示するプロパティです。
        /// </summary>
        public string FunctionTitleText
        {
            get
            {
                return Properties.Resources.H_Function;
            }
        }//FunctionTitleText

        /// <summary>
        /// パラメータータイトルを表示するプロパティです。
        /// </summary>
        public string ParameterTitleText
        {
            get
            {
                if (IsZM)
                {
                    // With IsZM true the header is blanked instead of showing the resource text;
                    // ControlTitleText below follows the same rule.
                    return string.Empty;
                }
                return Properties.Resources.H_Parameter;
            }
        }//ParameterTitleText

        /// <summary>
        /// 操作タイトルを表示するプロパティです。
        /// </summary>
        public string ControlTitleText
        {
            get
            {
                if (IsZM)
                {
                    return string.Empty;
                }
                return Properties.Resources.H_Control;
            }
        }//ControlTitleText

        /// <summary>
        /// 位置タイトルを表示するプロパティです。
        /// </summary>
        public string PositionTitleText
        {
            get
            {
                return Properties.Resources.H_Position;
            }
        }//PositionTitleText

        /// <summary>
        /// 選択タイトルを表示するプロパティです。
        /// </summary>
        public string SelectionTitleText
        {
            get
            {
                return Properties.Resources.H_Selection;
            }
        }//SelectionTitleText

    }//AssignTitleViewModel
}//namespace MELDARIA.A5000.ConfigCtrl
