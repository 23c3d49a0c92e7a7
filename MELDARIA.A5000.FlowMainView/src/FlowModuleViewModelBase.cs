/*
 * Base for flow module view models. It fetches the shared activity object for its box from the
 * DataDynamic singleton and forwards that object's IsActive changes as its own IsActive and
 * IsActiveBrush notifications. As a result, module borders are highlighted while the box is active
 * and are transparent otherwise. BoxEntity and ChInfo are both read through the activity object.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// フロー上のBoxViewModelの基幹クラス
    /// </summary>
    public abstract class FlowModuleViewModelBase : ViewModelBase, IActiveExpressionViewModel
    {
        protected FlowModuleViewModelBase(BoxEntity entBox)
        {
            try
            {
                // ActiveObj must be set before the subscription and before any derived constructor
                // reads ChInfo, because ChInfo is read through it.
                ActiveObj = DataDynamic.Instance.GetActiveDataObj(entBox);
                ActiveObj.PropertyChanged += ActiveState_PropertyChanged;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Dynamic Dataモデル用の本BoxのBoxEntity情報プロパティ
        /// </summary>
        public BoxEntity BoxEntity { get { return ActiveObj.BoxEntity; } }

        /// <summary>
        /// ChInfo情報。
        /// </summary>
        public ChannelInfo ChInfo { get { return BoxEntity.ChInfo; } }

        /// <summary>
        /// アクティブデータオブジェクトプロパティ
        /// </summary>
        public ActiveExpressionObj ActiveObj { get; private set; }

        /// <summary>
        /// 音声の有無を示す状態表現情報プロパティ
        /// </summary>
        public bool IsActive { get { return ActiveObj.IsActive; } }

        /// <summary>
        /// 音声の有無によるボーダーカラーのブラシを返します
        /// </summary>
        public Brush IsActiveBrush
        {
            get
            {
                return IsActive == true ?
                    ColorAttribute.GetFlowModuleActiveBrush()
                    : Brushes.Transparent;
            }
        }

        /// <summary>
        /// 登録BoxのIsActiveプロパティ変更通知時処理
        /// </summary>
        /// <param name="sender">作成者</param>
        /// <param name="e">プロパティ変更通知イベント情報</param>
        private void ActiveState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Both properties are raised because IsActiveBrush is computed from IsActive and
                // has no change notice of its own.
                if (e.PropertyName == "IsActive")
                {
                    OnPropertyChanged("IsActive");
                    OnPropertyChanged("IsActiveBrush");
                }
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // Handler errors are logged and swallowed, so a failed notification does not
                // propagate into the activity object's event raising.
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
