/*
 * Exposes the EQ settings (fine resolution, Q display mode, frequency and gain locks) as bindable
 * state and label texts, mirrors the display and enable flags of a GraphMinMaxDataObj, and opens
 * the scale dialog. Changes reach it from two sources: the graph data object, through the
 * DataModel_NotifyPropertyChanged override, and the settings object, through
 * SettingDataObj_PropertyChanged, which the constructor attaches. Each handler re-raises the
 * derived properties, such as label texts, whose values come from the property that changed.
 * ActiveFilterKind has a public setter, is not set inside this class, and affects only
 * IsEnableQDispMode.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    // ----------------------------------
    // ビューモデル
    // ----------------------------------
    public class EQOptionViewModel : DataViewModelBase
    {
        public EQOptionViewModel(GraphMinMaxDataObj objData):base(objData)
        {
            try
            {
                // EQ固有設定データを監視する
                (SettingDataObj as DataModelBase).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SettingDataObj_PropertyChanged);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Typed view of the data object passed to the constructor; the graph-backed properties
        /// below dereference it without a null check.
        /// </summary>
        private GraphMinMaxDataObj GraphDataObj
        {
            get
            {
                return _data as GraphMinMaxDataObj;
            }
        }

        /// <summary>
        /// Calls EQSettings.GetInstance on every read instead of caching it, so each property reads
        /// whatever instance that call returns at the time.
        /// </summary>
        public EQSettings SettingDataObj
        {
            get
            {
                return EQSettings.GetInstance();
            }
        }

        public bool? QDispModeState
        {
            get
            {
                // Tri-state mapping: FRACTION is false, DECIMAL true, OCTBAND null; unknown modes
                // read as false.
                switch (SettingDataObj.QDispMode)
                {
                    // Going by the cases, QValueDecimal reads false, OctBandFraction true and
                    // OctBandDecimal null; the setter maps the same three values back.
                    case QDispMode.QValueDecimal:
                        return false;
                    case QDispMode.OctBandFraction:
                        return true;
                    case QDispMode.OctBandDecimal:
                        return null;
                    default:
                        return false;
                }
            }
            set
            {
                // Inverse of the getter, so a null from a three-state check box selects OCTBAND.
                QDispMode mode =
                    (value == null) ? QDispMode.OctBandDecimal :
                    (value == true) ? QDispMode.OctBandFraction :
                                      QDispMode.QValueDecimal;
                // The setter raises nothing itself. QDispModeState and QDispModeText refresh only
                // if the settings object raises QDispMode for this write and
                // SettingDataObj_PropertyChanged receives it.
                SettingDataObj.QDispMode = mode;
            }
        }

        public string IsFineFreqText
        {
            get
            {
                // Resource strings are joined with no separator, so any spacing must be in the
                // resources themselves; the lock labels below insert a space instead.
                string szText = Properties.Resources.EQ_RESOLUTION_FREQ;
                if (SettingDataObj.IsFineFreq)
                {
                    szText += Properties.Resources.EQ_RESOLUTION_HIGH;
                }
                else
                {
                    szText += Properties.Resources.EQ_RESOLUTION_LOW;
                }
                return szText;
            }
        }

        public string IsFineGainText
        {
            get
            {
                string szText = Properties.Resources.EQ_RESOLUTION_AMPLITUDE;
                if (SettingDataObj.IsFineGain)
                {
                    szText += Properties.Resources.EQ_RESOLUTION_HIGH;
                }
                else
                {
                    szText += Properties.Resources.EQ_RESOLUTION_LOW;
                }
                return szText;
            }
        }

        public string QDispModeText
        {
            get
            {
                // The result is the title resource followed directly by the mode text; a mode not
                // named in the switch gets the QValueDecimal text.
                string szMode = Properties.Resources.EQ_QDISP_TITLE;
                string szModeText = string.Empty;
                // The label text for each mode is taken from a differently named resource; the
                // pairing here is what gets displayed, so change it only together with the
                // resources.
                switch (SettingDataObj.QDispMode)
                {
                    case QDispMode.OctBandFraction:
                        szModeText = Properties.Resources.IDS_QDISP_OCTBANDFRACTION;
                        break;
                    case QDispMode.OctBandDecimal:
                        szModeText = Properties.Resources.IDS_QDISP_OCTBANDDECIMAL;
                        break;
                    case QDispMode.QValueDecimal:
                    default:
                        szModeText = Properties.Resources.IDS_QDISP_QVALUEDECIMAL;
                        break;
                }
                return szMode + szModeText;
            }
        }

        public string IsFreqLockText
        {
            get
            {
                string szText = Properties.Resources.EQ_FREQ;
                // The lock label only gets the unlock suffix; the locked state shows the bare
                // name.
                if (!SettingDataObj.IsFreqLock)
                {
                    szText += " " + Properties.Resources.EQ_UNLOCK;
                }
                return szText;
            }
        }

        public string IsGainLockText
        {
            get
            {
                string szText = Properties.Resources.EQ_GAIN;
                // Same pattern as IsFreqLockText, using the gain lock flag and EQ_GAIN.
                if (!SettingDataObj.IsGainLock)
                {
                    szText += " " + Properties.Resources.EQ_UNLOCK;
                }
                return szText;
            }
        }

        // ----------------------------------
        // Graph/Table表示モードの切替
        // ----------------------------------
        public bool IsDispTable
        {
            get
            {
                // Reads and writes go straight to the graph data object. The setter raises no
                // notice, so bindings, IsDispTableText and the scale button's can-execute state
                // see the change only when the data object reports IsDispTable.
                return GraphDataObj.IsDispTable;
            }
            set
            {
                GraphDataObj.IsDispTable = value;
            }
        }

        public string IsDispTableText
        {
            get
            {
                if (!IsDispTable)
                {
                    return Properties.Resources.EQ_GRAPH;
                }
                else
                {
                    return Properties.Resources.EQ_TABLE;
                }
            }
        }

        // Read Only（GraphDataObjと同期）        
        public bool IsEnableDispTable
        {
            get
            {
                // IsEnableDispTable, IsEnableScale, IsEnableLock, IsEnableLock_Freq and
                // IsEnableFine are read-only pass-throughs to the graph data object; no handler in
                // this class re-raises them by name.
                return GraphDataObj.IsEnableDispTable;
            }
        }

        // ----------------------------------
        // 目盛め表示モードの切替
        // ----------------------------------
        public bool IsEnableScale
        {
            get
            {
                return GraphDataObj.IsEnableScale;
            }
        }

        // ----------------------------------
        // ボックス種別： FILTERKIND
        // ----------------------------------
        private FILTERKIND _ActiveFilterKind;
        public FILTERKIND ActiveFilterKind
        {
            get
            {
                return _ActiveFilterKind;
            }
            set
            {
                _ActiveFilterKind = value;
                // IsEnableQDispMode depends on the filter kind, so its change must be raised here;
                // the field itself raises no notice of its own.
                OnPropertyChanged("IsEnableQDispMode");
            }
        }

        public bool IsEnableQDispMode
        {
            get
            {
                // In the EQ window Q display is always enabled; elsewhere it depends on the active
                // filter kind.
                if (GraphDataObj.GraphType == GraphTypeMode.EQWINDOW)
                {
                    return true;
                }
                else
                {
                    return EQDataConst.IsEnableOctaveDisp(ActiveFilterKind);
                }
            }
        }

        public bool IsEnableLock
        {
            get
            {
                return GraphDataObj.IsEnableLock;
            }
        }

        public bool IsEnableLock_Freq
        {
            get
            {
                return GraphDataObj.IsEnableLock_Freq;
            }
        }

        public bool IsEnableFine
        {
            get
            {
                return GraphDataObj.IsEnableFine;
            }
        }

        // ----------------------------------
        // 目盛めボタン：_ScaleBtnCommand
        // ----------------------------------
        private ICommand _ScaleBtnCommand;
        public ICommand ScaleBtnCmd
        {
            get
            {
                // Built on first read and then reused, so every binding shares one command whose
                // can-execute check is ScaleBtnCanExecute.
                if (_ScaleBtnCommand == null)
                {
                    _ScaleBtnCommand = new DelegateCommand(ScaleBtnExecute, ScaleBtnCanExecute);
                }
                return _ScaleBtnCommand;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // IsDispTableText is derived, so it is re-raised when the data model's IsDispTable
                // changes.
                if (e.PropertyName == "IsDispTable")
                {
                    OnPropertyChanged("IsDispTableText");
                }
            }
            catch (Exception f)
            {
                LoggingHelper.ErrorLog(f);
            }
        }

        public void SettingDataObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Routes settings changes through the base handler too, then raises the derived
                // texts that depend on each setting.
                base.DataModel_NotifyPropertyChanged(sender, e);

                // Property names are distinct, so at most one of these branches matches per event;
                // the QDispMode branch raises two properties because both the check state and the
                // label derive from it.
                if (e.PropertyName == "IsFineFreq")
                {
                    OnPropertyChanged("IsFineFreqText");
                }
                if (e.PropertyName == "IsFineGain")
                {
                    OnPropertyChanged("IsFineGainText");
                }
                if (e.PropertyName == "QDispMode")
                {
                    OnPropertyChanged("QDispModeState");
                    OnPropertyChanged("QDispModeText");
                }
                if (e.PropertyName == "IsFreqLock")
                {
                    OnPropertyChanged("IsFreqLockText");
                }
                if (e.PropertyName == "IsGainLock")
                {
                    OnPropertyChanged("IsGainLockText");
                }
            }
            catch (Exception f)
            {
                LoggingHelper.ErrorLog(f);
            }
        }

        // ボタンの実行
        private void ScaleBtnExecute()
        {
            // A new dialog and a new dialog view model are built on every press, each given this
            // view model's GraphMinMaxDataObj.
            Window dlg = new GraphScaleDlg(new GraphScaleDlgViewModel(GraphDataObj));

            // Modal: the call blocks until the scale dialog closes.
            dlg.ShowDialog();
        }

        // ボタンの有効・無効の判別
        private bool ScaleBtnCanExecute()
        {
            // Table表示の場合にOFFにする。
            if (IsDispTable)
            {
                return false;
            }
            return true;
        }

    }
}
