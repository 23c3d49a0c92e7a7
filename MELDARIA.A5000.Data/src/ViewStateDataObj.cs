/*
 * Serializable, change-notifying visibility and floating state of one managed view, saved to app
 * settings.
 */
using System;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 画面の表示状態（AppSettingsに保存する）
    /// </summary>
    [Serializable]
    public class ViewStateDataObj : DataModelBase
    {
        /// <summary>
        /// A new instance starts visible and not floating, including one built by the parameterless
        /// constructor.
        /// </summary>
        private bool _Visible = true;
        private bool _IsFloating = false;

        /// <summary>
        /// XmlSerializer用
        /// </summary>
        private ViewStateDataObj()
        {
        }

        public ViewStateDataObj(ManagedViewKind nViewKind)
        {
            this.ViewKind = nViewKind;
        }

        public ManagedViewKind ViewKind { get; set; }

        /// <summary>
        /// 表示しているか否か
        /// </summary>
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                // The change notice is raised on every set, even when the value is unchanged.
                _Visible = value;
                OnNotifyPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// フロート表示か否か
        /// </summary>
        public bool IsFloating
        {
            get { return _IsFloating; }
            set
            {
                _IsFloating = value;
                OnNotifyPropertyChanged("IsFloating");
            }
        }
    }
}
