/*
 * Backs the SPEQ import and export buttons: two lazily created commands move a SPEQ channel's
 * filter points between the channel data object and an XML file through the SPEQDataSerializer
 * singleton. Import reads the file and requires exactly five points. It validates each one with
 * CheckData, converts them into EQPointDataObj entries and hands the full list to SetImportedData.
 * Export walks the channel's EQPointList in order and converts each point back. Outcomes are
 * reported in message boxes over the main window, and exceptions are logged and shown rather than
 * thrown.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQデータシリアライズビューモデルクラス。
    /// </summary>
    public class SPEQDataSerializeViewModel
    {
        #region << Constructors >>
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objEQChnl"></param>
        public SPEQDataSerializeViewModel(SPEQChnlDataObj objEQChnl)
        {
            try
            {
                // Only the reference is stored, and a null channel is accepted here. Export then
                // throws when it reads EQPointList, and its catch block reports that as an export
                // failure.
                SPEQChDataObj = objEQChnl;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }       // try-catch
        }
        #endregion

        #region << Public Properyies >>
        /// <summary>
        /// EQチャンネルのデータクラス。
        /// </summary>
        public SPEQChnlDataObj SPEQChDataObj { get; private set; }

        /// <summary>
        /// インポートコマンド。
        /// </summary>
        public ICommand ImportCmd
        {
            get
            {
                // Built on first read and reused afterwards, so every binding gets the same
                // command object.
                if (_ImportCommand == null)
                {
                    _ImportCommand = new DelegateCommand(ImportCommandExecute);
                }     // if ( _ImportCommand == null )
                return _ImportCommand;
            }     // get
        }       // ImportCmd

        /// <summary>
        /// エクスポートコマンド。
        /// </summary>
        public ICommand ExportCmd
        {
            get
            {
                // Built on first read and reused, like ImportCmd.
                if (_ExportCommand == null)
                {
                    _ExportCommand = new DelegateCommand(ExportCommandExecute);
                }     // if ( _ExportCommand == null )
                return _ExportCommand;
            }     // get
        }       // ExportCmd
        #endregion

        #region << Private Methods >>
        /// <summary>
        /// インポートコマンド。
        /// </summary>
        private void ImportCommandExecute()
        {
            // Any exception from converting or replacing the data ends in the catch below, which
            // logs it and shows the generic import-failed message.
            try
            {
                // SPEQデータをXMLファイルから取り込む
                SPEQChData dataSPEQ = SPEQDataSerializer.Instance.ImportSPEQData();

                // 取り込みが成功した場合
                if (dataSPEQ != null)
                {
                    // フィルター数が格納されているか確認する
                    if (dataSPEQ.SPEQList.Count != 5)
                    {
                        // A file with fewer or more than five FilterPoint entries is rejected
                        // before anything is converted, so the channel is left unchanged.
                        MessageBox.Show(Application.Current.MainWindow,
                            MELDARIA.A5000.Data.Properties.Resources.SPEQ_ERROR_FILTERNUM,
                            MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        return;
                    }     // if
                    // EQチャンネルのデータクラスをImportしたデータで上書きする
                    if (SPEQChDataObj != null)
                    {
                        // 取り込んだXMLデータをSPEQ格納フォーマットに変換するためのデータ格納List
                        int nOrder = 0;
                        // nOrder counts the points converted so far. It is both the Order value
                        // that CheckData expects and the index used for each new point's box
                        // entity and order.
                        var listPointData = new System.Collections.Generic.List<EQPointDataObj>();
                        // SPEQ取り込みポイントデータリストから
                        foreach (SPEQPointData dataPoint in dataSPEQ.SPEQList)
                        {
                            // CheckData returns an empty string for a valid point; otherwise it
                            // returns the offending fields with their values.
                            string strCheck = CheckData(nOrder, dataPoint);
                            if (!String.IsNullOrEmpty(strCheck))
                            {
                                MessageBox.Show(Application.Current.MainWindow,
                                    String.Format("{0}\nOrder:{1}\n{2}", MELDARIA.A5000.Data.Properties.Resources.SPEQ_MES_IMPORTED_PARAMETER_ERROR, nOrder, strCheck),
                                    MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                                // Breaking at the first invalid point leaves listPointData shorter
                                // than five. The count check below then skips SetImportedData, and
                                // the channel keeps its old values.
                                break;
                            }
                            // SPEQチャンネルのポイントデータを格納して
                            var obj = new EQPointDataObj(BoxEntity.GetBoxEntity(ChKind.Output, nOrder, BoxType.SP_FILTER), nOrder);
                            // The file's unsigned 16-bit and float values are widened to the int
                            // and double types the point object uses.
                            obj.FilterType = Convert.ToInt32(dataPoint.FilterType);
                            // Bypass is stored inverted: Bypass 0 gives IsFilterOn true and Bypass
                            // 1 gives false. CheckData has already limited it to those two values.
                            obj.IsFilterOn = !Convert.ToBoolean(dataPoint.Bypass);
                            obj.QIndex = Convert.ToInt32(dataPoint.QIndex);
                            obj.Gain = Convert.ToDouble(dataPoint.Gain);
                            obj.Freq = Convert.ToDouble(dataPoint.Freq);
                            listPointData.Add(obj);
                            nOrder++;
                        }     // foreach
                        // A count of five here means every point passed CheckData, so the channel
                        // is only ever replaced as a whole, never partly.
                        if (listPointData.Count == 5)
                        {
                            // Listへの格納に問題が無ければ、EQデータクラスの上書きを実行する
                            bool isDataReplaced = SPEQChDataObj.SetImportedData(listPointData);
                            // When SetImportedData returns false, no message is shown.
                            if (isDataReplaced)
                            {
                                MessageBox.Show(Application.Current.MainWindow,
                                    MELDARIA.A5000.Data.Properties.Resources.SPEQ_MES_IMPORT_SUCCESS,
                                    MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Information);
                            }     // if ( isDataReplaced )
                        }     // if
                    }     // if
                }     // if
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                MessageBox.Show(Application.Current.MainWindow,
                    MELDARIA.A5000.Data.Properties.Resources.SPEQ_MES_IMPORT_FAILED,
                    MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }     // try-catch
        }     // private void ImportCommandExecute()

        /// <summary>
        /// エクスポートコマンド。
        /// </summary>
        private void ExportCommandExecute()
        {
            try
            {
                // The export list is rebuilt from the channel each time.
                SPEQChData dataSPEQ = new SPEQChData();
                dataSPEQ.SPEQList = new System.Collections.Generic.List<SPEQPointData>();
                ushort nOrder = 0;
                foreach (EQPointDataObj dataPoint in SPEQChDataObj.EQPointList)
                {
                    var obj = new SPEQPointData();
                    // Order comes from the position in EQPointList rather than from the point, so
                    // exported orders always run 0, 1, 2 and so on, which is the sequence import
                    // checks for.
                    obj.Order = nOrder;
                    obj.FilterType = Convert.ToUInt16(dataPoint.FilterType);
                    // IsFilterOn is inverted back to Bypass: true gives 0 and false gives 1,
                    // mirroring the import conversion.
                    obj.Bypass = Convert.ToUInt16(!dataPoint.IsFilterOn);
                    obj.QIndex = Convert.ToUInt16(dataPoint.QIndex);
                    // Gain and Freq are narrowed from double to float for the file, so digits
                    // beyond float precision are dropped.
                    obj.Gain = Convert.ToSingle(dataPoint.Gain);
                    obj.Freq = Convert.ToSingle(dataPoint.Freq);
                    dataSPEQ.SPEQList.Add(obj);
                    nOrder++;
                }     // foreach
                // The serializer returns true after writing, false after a write error it has
                // already reported, and null when the save dialog is cancelled; nothing is shown
                // here for null.
                bool? dlgRes = SPEQDataSerializer.Instance.ExportSPEQData(dataSPEQ);
                if (dlgRes == true)
                {
                    MessageBox.Show(Application.Current.MainWindow,
                        MELDARIA.A5000.Data.Properties.Resources.SPEQ_MES_EXPORT_SUCCESS,
                        MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information);
                }
                else if (dlgRes == false)
                {
                    MessageBox.Show(Application.Current.MainWindow,
                        MELDARIA.A5000.Data.Properties.Resources.SPEQ_MES_EXPORT_FAILED,
                        MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }     // if
            }
            catch (Exception ex)
            {
                // Errors raised while building the list, such as from a null channel object, land
                // here rather than in the serializer.
                LoggingHelper.ErrorLog(ex);
                MessageBox.Show(Application.Current.MainWindow,
                    MELDARIA.A5000.Data.Properties.Resources.SPEQ_MES_EXPORT_FAILED,
                    MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }     // try-catch
        }     // private void ExportCommandExecute()

        /// <summary>
        /// SPEQXMLから取り込んだフィルタ設定パラメーターを確認します。
        /// </summary>
        /// <param name="nOrder"></param>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        private static string CheckData(int nOrder, SPEQPointData dataPoint)
        {
            // Each failed check appends "Name value, " so several problems are reported together.
            // An empty result means the point passed.
            string strMessage = string.Empty;
            if (dataPoint == null)
            {
                // A null entry is reported on its own, and the field checks are skipped.
                return "No Data!";
            }     // if
            // Order
            if (nOrder != dataPoint.Order)
            {
                // Order must equal the point's position in the file. For example, orders 0,1,3,2,4
                // fail at position 2 with "Order 3, ".
                strMessage += String.Format("Order {0}, ", dataPoint.Order);
            }     // if
            // FilterType
            if (dataPoint.FilterType != Convert.ToUInt16(FILTERKIND.Thru) &&
                dataPoint.FilterType != Convert.ToUInt16(FILTERKIND.PEQ))
            {
                // Only the Thru and PEQ filter kinds are accepted.
                strMessage += String.Format("FilterType {0}, ", dataPoint.FilterType);
            }     // if
            // Bypass
            if (dataPoint.Bypass != 0 && dataPoint.Bypass != 1)
            {
                // Bypass must be 0 or 1, because import turns it into a boolean with
                // Convert.ToBoolean.
                strMessage += String.Format("Bypass {0}, ", dataPoint.Bypass);
            }     // if
            // QIndex
            if (dataPoint.QIndex < EQDataConst.GetMinQIndex(Convert.ToInt32(FILTERKIND.PEQ)) ||
                dataPoint.QIndex > EQDataConst.GetMaxQIndex(Convert.ToInt32(FILTERKIND.PEQ)))
            {
                // The QIndex limits are always taken for the PEQ kind, whatever FilterType the
                // point has.
                strMessage += String.Format("QIndex {0}, ", dataPoint.QIndex);
            }     // if
            // Gain
            if (!(dataPoint.Gain >= (float)EQDataConst.GetMinGain(Convert.ToInt32(FILTERKIND.PEQ))) ||
                !(dataPoint.Gain <= (float)EQDataConst.GetMaxGain(Convert.ToInt32(FILTERKIND.PEQ), BOXNO.BT_SP_FILTER)))
            {
                // The comparisons are negated so that a NaN gain, which fails every comparison, is
                // reported too. The upper limit also depends on the speaker filter box.
                strMessage += String.Format("Gain {0}, ", dataPoint.Gain);
            }     // if
            // Freq
            if (!(dataPoint.Freq >= (float)EQDataConst.GetMinFreq(Convert.ToInt32(FILTERKIND.PEQ))) ||
                !(dataPoint.Freq <= (float)EQDataConst.GetMaxFreq(Convert.ToInt32(FILTERKIND.PEQ))))
            {
                // Freq uses the same negated form, so NaN and out-of-range frequencies are both
                // reported.
                strMessage += String.Format("Freq {0}, ", dataPoint.Freq);
            }     // if
            return strMessage;
        }     // private static string CheckData( int nOrder, SPEQPointData dataPoint )
        #endregion

        #region << Private Fields >>
        /// <summary>
        /// インポートコマンド。
        /// </summary>
        private ICommand _ImportCommand;
        /// <summary>
        /// エクスポートコマンド。
        /// </summary>
        private ICommand _ExportCommand;
        #endregion
    }     // SPEQDataSerializeViewModel
}     // MELDARIA.A5000.SPEQCtrl
