/*
 * Keeps one shared document for the main window that ties a device file on disk to the in-memory
 * data models and to the unit's connection state. Opening and saving run the file I/O on a
 * thread-pool delegate while a wait dialog is shown. Each completion callback posts its finishing
 * step back to the dispatcher captured at the start, and that step closes the dialog and refreshes
 * the window title. The file is a fixed binary header (type name, version, flags, unit address,
 * current memory, reserved bytes, timestamps) followed by the unit body. Memory switching, storing
 * and the end-of-edit prompt move presets between the parameter model and the work area and set
 * IsModified, which CanClose uses to offer a save.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    #region Doc

    /// <summary>
    /// The constructor is private, so the only instance is the one CreateDocument stores in _Doc;
    /// GetDocument returns null until then.
    /// </summary>
    public class A5000Document
    {
        #region Fields
        public event EventHandler AutoConnectChanged;
        /// <summary>Raised on the UI thread when a file opened with OpenFile has finished loading</summary>
        public event EventHandler FileLoaded;

        /// <summary>
        /// Stopped by EndConnect so that no reconnect timeout fires after the connection has been
        /// set offline.
        /// </summary>
        private TimerHelper _ReconnectTimeoutTimer = new TimerHelper();
        /// <summary>
        /// Version of the data currently held; a load sets it from the file header, and
        /// CorrespondOldVersionData raises it to DataConst.FileVersion after converting.
        /// </summary>
        private uint _FileVersion;
        private bool _IsAutoConnect;
        /// <summary>
        /// Version the held data was written for; when it is below DataConst.FileVersion,
        /// CorrespondOldVersionData converts the presets. SetOldFileVersionBeforeFirmwareUpdate can
        /// also lower it.
        /// </summary>
        private uint _OldFileVersion;

        private Window _MainWindow;

        /// <summary>
        /// Plain flag with no change event; set by edits, memory changes and unit creation, and
        /// cleared by a successful save or load and by Close.
        /// </summary>
        private bool _IsModified;
        /// <summary>
        /// Only one wait dialog is tracked; ShowWaitForFinishDlg closes the previous one before
        /// opening another.
        /// </summary>
        private WaitForFinishDlg _dlgWaitForFinish;

        /// <summary>
        /// Shared instance; null until CreateDocument runs.
        /// </summary>
        private static A5000Document _Doc;
        #endregion

        /// <summary>
        /// Set by PrepareToPendingEndConnect when the edit channel is connected at that moment.
        /// </summary>
        private bool _IsPendingEndConnect;

        #region Constructors
        private A5000Document(Window wndMain)
        {
            try
            {
                _MainWindow = wndMain;
                // New resets both version fields to the current format before any file is loaded.
                this.New();

                // FilePath is still unset here, so the title shows Untitled.
                _MainWindow.Title = string.Format("{0} - " + Data.Properties.Resources.PRODUCT_NAME, this.FileTitle);

                // The handlers go on static events; because the constructor runs only once through
                // CreateDocument, each handler is attached once.
                DataParam.CurrentDataChanged += new EventHandler<NotifyChangePresetMemoryEventArgs>(DataParam_CurrentDataChanged);
                DataStatic.StaticDataModified += new EventHandler(DataStatic_StaticDataModified);
            }
            catch (Exception e)
            {
                // A failure is only logged, and CreateDocument still stores and returns the
                // instance.
                LoggingHelper.ErrorLog(e);
            }
        }
        #endregion

        #region Properties
        public string FileTitle
        {
            get
            {
                // A null or empty path gives Untitled, as after Close sets FilePath to empty;
                // otherwise a path ending in Live.abc gives Live.
                if (this.FilePath == null || this.FilePath.Length == 0)
                {
                    return "Untitled";
                }

                return System.IO.Path.GetFileNameWithoutExtension(FilePath);
            }
        }

        public string FilePath
        {
            get;
            private set;
        }

        public bool IsModified
        {
            get { return _IsModified; }
            set
            {
                if (_IsModified != value)
                {
                    _IsModified = value;
                }
            }
        }

        public bool NewConnectionReady
        {
            get
            {
                return TcpNetworkManager.GetInstance().EditCommProc.NewConnectionReady;
            }
        }

        public bool Connected
        {
            get { return DataDynamic.IsOnline; }
        }

        public uint FileVersion
        {
            get { return _FileVersion; }
        }

        public bool AutoConnect
        {
            get { return _IsAutoConnect; }
            // Raises AutoConnectChanged on every assignment, even one that leaves the value
            // unchanged, so Close and FileLoadAsync always notify listeners.
            set
            {
                _IsAutoConnect = value;
                if (this.AutoConnectChanged != null)
                {
                    this.AutoConnectChanged(this, new EventArgs());
                }
            }
        }

        public A5000Unit Unit
        {
            get;
            private set;
        }

        public bool HasValidUnit
        {
            get
            {
                if (Unit != null)
                {
                    return true;
                }

                return false;
            }
        }

        public Window MainWindow
        {
            get { return _MainWindow; }
        }
        #endregion

        #region Dataが変更されたときのイベントハンドラ
        /// <summary>
        /// Forwards the preset number from the event to the unit so it reloads that preset; does
        /// nothing while no unit exists.
        /// </summary>
        private void DataParam_CurrentDataChanged(object sender, NotifyChangePresetMemoryEventArgs e)
        {
            try
            {
                if (Unit != null)
                {
                    Unit.ReloadCurrentData(e.PRESETNO);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Any change to the static data marks the shared document dirty, so CanClose will offer to
        /// save.
        /// </summary>
        private void DataStatic_StaticDataModified(object sender, EventArgs e)
        {
            try
            {
                A5000Document Document = GetDocument();
                Document.IsModified = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region CreateDocument/GetDocument
        /// <summary>
        /// Later calls ignore wndMain and return the instance bound to the first window.
        /// </summary>
        public static A5000Document CreateDocument(Window wndMain)
        {
            if (_Doc == null)
            {
                _Doc = new A5000Document(wndMain);
            }
            return _Doc;
        }
        public static A5000Document GetDocument()
        {
            return _Doc;
        }
        #endregion

        #region WaitForFinishDlg
        /// <summary>
        /// Must be called on the UI thread because it creates a window owned by the main window.
        /// </summary>
        public void ShowWaitForFinishDlg(string strMessage)
        {
            if (_dlgWaitForFinish != null)
            {
                CloseWaitForFinishDlg();
            }
            _dlgWaitForFinish = new WaitForFinishDlg(strMessage);
            _dlgWaitForFinish.Owner = _MainWindow;
            _dlgWaitForFinish.Show();
        }

        public void CloseWaitForFinishDlg()
        {
            if (_dlgWaitForFinish != null)
            {
                _dlgWaitForFinish.Close();
                _dlgWaitForFinish = null;
            }
        }
        #endregion

        #region EditEndクエスチョン
        /// <summary>
        /// Returns Nocare when nothing is being edited. While connected the unit dialog decides,
        /// and offline a Yes/No/Cancel box does. Store writes the edit into the current memory.
        /// Trash reloads the current memory and sends the number to the unit. Anything else,
        /// including closing the dialog or a failed reload, ends in Cancel.
        /// </summary>
        public EditEndResult QueryEditEnd()
        {
            if (DataParam.Instance.IsEditing == false)
            {
                return EditEndResult.Nocare;
            }

            bool isDirectStore = false;
            if (Connected)
            {// 実機あり
                EditEndQuestionDlg editEndQuestionDlg = new EditEndQuestionDlg(false);
                // A dialog closed without a true result falls through to Cancel.
                if (editEndQuestionDlg.ShowDialog() == true)
                {
                    switch (editEndQuestionDlg.ResultEditEnd)
                    {
                        case EditEndResult.Store:
                            StoreToMemory(DataStatic.CurrentMemoryNo, false);
                            return EditEndResult.Store;

                        case EditEndResult.Nocare:
                            return EditEndResult.Nocare;

                        case EditEndResult.Trash:
                            // Reloading the same memory number without confirmation discards the
                            // edit; a false result breaks out of the switch and so returns Cancel.
                            if (this.ChangeMemory(DataStatic.CurrentMemoryNo, false, false, true/*sent to UNIT*/) == false)
                            {
                                // 変更操作に失敗した場合は、編集中に戻す.
                                break;
                            }
                            return EditEndResult.Trash;

                        case EditEndResult.Cancel:
                            return EditEndResult.Cancel;
                    }
                }
            }
            else
            {// 実機なし
                if (!isDirectStore)
                {
                    // 現在のプリセットメモリが編集中です。更新(Update)しますか？
                    // ０以外の場合は、指定したプリセットメモリに格納されます。
                    string s = Data.Properties.Resources.DOC_MES_DATAEDITING + "\n" +
                        Data.Properties.Resources.DOC_MES_STOREMEMORY_Q + "\n" +
                        Data.Properties.Resources.DOC_MES_IFNOSTORE;
                    // The memory number fills the {0} placeholder of the combined resource text.
                    string message = string.Format(s, DataStatic.CurrentMemoryNo);
                    // Cancel, or closing the box, matches no case and so reaches the final Cancel.
                    MessageBoxResult result = MessageBox.Show(MainWindow, message, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            StoreToMemory(DataStatic.CurrentMemoryNo, false);
                            return EditEndResult.Store;

                        case MessageBoxResult.No:
                            if (this.ChangeMemory(DataStatic.CurrentMemoryNo, false, false, true/*sent to UNIT*/) == false)
                            {
                                // 変更操作に失敗した場合は、編集中に戻す.
                                break;
                            }
                            return EditEndResult.Trash;
                    }
                }
                else
                {
                    if (this.ChangeMemory(DataStatic.CurrentMemoryNo, true, false, true/*sent to UNIT*/) == true)
                    {
                        return EditEndResult.Trash;
                    }
                }
            }

            return EditEndResult.Cancel;
        }
        #endregion

        #region 新規ドキュメント

        /// <summary>
        /// Only resets the version fields; the rest of the document state is cleared by Close.
        /// </summary>
        public void New()
        {
            _FileVersion = DataConst.FileVersion;
            _OldFileVersion = DataConst.FileVersion;
        }
        #endregion

        #region SetOldFileVersionBeforeFirmwareUpdate
        public void SetOldFileVersionBeforeFirmwareUpdate(uint nOldFirmVersion)
        {
            // The firmware version is mapped to the file version it supports, and that becomes the
            // source version CorrespondOldVersionData compares against.
            _OldFileVersion = DataConst.GetSupportedFileVersion(nOldFirmVersion);
        }
        #endregion

        #region CanClose
        /// <summary>
        /// Mainを閉じるときの処理
        /// trueを返すと閉じる。falseを返すと閉じない
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            // Documentがもっているカレントファイル名を取得
            bool isEnable = true;

            // 名前を付けて保存するか？
            if (this.IsModified)
            {
                string s = Path.GetFileNameWithoutExtension(this.FilePath);
                if (s == null || s == String.Empty)
                {
                    s = "Untitled";
                }
                string text = string.Format(Data.Properties.Resources.DOC_MES_SAVE_CHANGES_Q, s);
                MessageBoxResult result = MessageBox.Show(_MainWindow, text, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // Saving may open the Save As dialog for a document without a path; a
                        // failed write returns false and keeps the window open.
                        if (!this.FileSave())
                        {
                            isEnable = false;
                        }
                        break;

                    case MessageBoxResult.No:
                        // Clearing the flag lets later checks treat the document as clean while it
                        // closes.
                        this.IsModified = false;
                        break;

                    case MessageBoxResult.Cancel:
                        isEnable = false;
                        break;
                }
            }

            // Returns true without any prompt when nothing is modified.
            return isEnable;
        }
        #endregion

        #region CloseAsync
        /// <summary>
        /// Target of the deferred close posted by Close; it runs on the dispatcher, so exceptions
        /// are logged instead of escaping.
        /// </summary>
        public void CloseAsync(bool withoutConfirm)
        {
            try
            {
                Close(withoutConfirm);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region Close
        public void Close(bool withoutConfirm)
        {
            // Offline, or with withoutConfirm true, no edit prompt appears and the edit state is
            // discarded with the rest of the data.
            if (withoutConfirm == false && this.Connected)
            {
                switch (QueryEditEnd())
                {
                    case EditEndResult.Store:
                    case EditEndResult.Trash:
                        // BeginInvokeさせる
                        PrepareToPendingEndConnect(new Action<bool>(CloseAsync), withoutConfirm/*withoutConfirm*/);
                        return;

                    case EditEndResult.Cancel:
                        return;

                    default:
                        // Nocare means no edit is pending, so the connection ends before the data
                        // is torn down.
                        EndConnect();
                        break;
                }
            }

            if (Unit != null)
            {
                Unit = null;
            }

            // Raises AutoConnectChanged; with FilePath empty, the title below falls back to
            // Untitled.
            this.AutoConnect = false;
            this.FilePath = String.Empty;
            this.IsModified = false;

            _MainWindow.Title = string.Format("{0} - " + Data.Properties.Resources.PRODUCT_NAME_SHORT, this.FileTitle);

            DataStatic.DeleteStatic();

            // Forces a collection right after the unit and the static data have been released.
            GC.Collect();
        }
        #endregion

        #region UnitView(アイテムペイン)の入れ替え
        /// <summary>
        /// Creates a new unit and its view before any data is loaded into it. The IsModified update
        /// runs on a thread-pool delegate, and its callback posts an empty finishing step back to
        /// the dispatcher captured here.
        /// </summary>
        public void CreateUnit(UnitCreatePurpose nPurpose)
        {
            Action action = this.SubCreateUnitAsync;
            action.BeginInvoke(this.CallbackSubCreateUnit, Dispatcher.CurrentDispatcher);

            // OpenFile relies on Unit being assigned here before its background load calls
            // Unit.FileLoad.
            Unit = new A5000Unit();

            // ユニットの生成によりデータが読み込まれるのでデータ値を更新する
            if (nPurpose == UnitCreatePurpose.New)
            {
                // For a new document the fresh static data is written to the data array and the
                // timestamp is refreshed; Open and BulkReceive leave both to the data they read.
                DataStatic.Instance.WriteToDataArray();
            }

            switch (nPurpose)
            {
                case UnitCreatePurpose.New:
                    DataParam.Instance.RefreshTimeStamp();
                    break;

                case UnitCreatePurpose.Open:
                    break;

                case UnitCreatePurpose.BulkReceive:
                    break;
            }

            // The view is set up after the unit exists and, for New, after its data has been
            // written.
            A5000Director.Instance.SetupUnitView();

            // Only New and BulkReceive show a wait dialog here; Open relies on OpenFile, which shows
            // its own reading message.
            if (nPurpose == UnitCreatePurpose.New)
            {
                this.ShowWaitForFinishDlg(Data.Properties.Resources.MES_CREATINGUNIT);
            }
            else if (nPurpose == UnitCreatePurpose.BulkReceive)
            {
                this.ShowWaitForFinishDlg(Data.Properties.Resources.MES_PREPARATION);
            }
        }

        private void SubCreateUnitAsync()
        {
            // Runs on a thread-pool thread and marks the document dirty whenever a unit is
            // created.
            IsModified = (true);
        }
        /// <summary>
        /// Runs on the thread-pool thread after the delegate ends; AsyncState carries the
        /// dispatcher captured by the caller, so the finishing step runs on that dispatcher's
        /// thread.
        /// </summary>
        private void CallbackSubCreateUnit(IAsyncResult ar)
        {
            try
            {
                Dispatcher dispatcher = ar.AsyncState as Dispatcher;
                if (dispatcher != null)
                {
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.EndSubCreateUnit));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void EndSubCreateUnit()
        {
        }
        #endregion

        #region パラメーター

        /// <summary>
        /// Copies the unit's current data object into work area index 0; with Unit null this throws
        /// NullReferenceException.
        /// </summary>
        public void CurrentDataWriteToWorkArea()
        {
            Unit.WriteCurrentDataObjToWorkAreaDataArray(0);
        }

        #endregion

        #region ファイル | 保存
        /// <summary>
        /// Runs on a thread-pool thread started by FileSave. The header order must match what
        /// FileLoadAsync reads: type name, version, AutoConnect and IsEditing as 32-bit integers,
        /// four address bytes, DHCP, current memory number, 88 reserved bytes, 17 timestamps of 8
        /// bytes each, then the unit body.
        /// </summary>
        private void SubFileSave(string sFilePath)
        {
            try
            {
                // ファイルとしてヘッダバージョン保存
                using (FileStream fs = new FileStream(sFilePath, System.IO.FileMode.Create))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    bw.Write(DataConst.g_szTypeName);
                    bw.Write(DataConst.FileVersion);
                    bw.Write(Convert.ToInt32(this.AutoConnect));
                    bw.Write(Convert.ToInt32(DataParam.Instance.IsEditing));

                    IPAddress ipAddress = DataStatic.GetUnitIPAddress();
                    // BitConverter.ToUInt32 over the four address bytes is nonzero when any byte
                    // is nonzero. A missing or all-zero address is written as four zero bytes, so
                    // the header keeps its fixed size.
                    if (ipAddress != null && BitConverter.ToUInt32(ipAddress.GetAddressBytes(), 0) != 0)
                    {
                        bw.Write(ipAddress.GetAddressBytes());
                    }
                    else
                    {
                        bw.Write(new byte[] { 0, 0, 0, 0 });
                    }

                    bw.Write(DataStatic.GetUnitDHCP());
                    bw.Write(DataStatic.CurrentMemoryNo);

                    // Reserved block; FileLoadAsync skips the same 88 bytes.
                    bw.Write(new byte[88]);

                    // The timestamps for the 17 numbers from NoEnumeration are written in that
                    // order, each as an 8-byte long.
                    foreach (int i in DataConst.NoEnumeration(17))
                    {
                        long nTimeStamp = DataStatic.Instance.GetTimeStamp(i);
                        bw.Write(nTimeStamp);
                    }

                    // ファイルに保存
                    Unit.FileSave(fs, DataConst.FileVersion);
                }

                // The path, the remembered folder and the clean flag are updated only after the
                // whole write has succeeded.
                FilePath = sFilePath;
                // The folder is stored so that the next open or save dialog starts there.
                ProfileHelper.WriteProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", Path.GetDirectoryName(sFilePath));
                this.IsModified = false;
            }
            catch (Exception ex)
            {
                // On failure IsModified keeps its value, which FileSave reports as false. The
                // message box is posted to the main window dispatcher because this code runs off
                // the UI thread.
                Action showErrorMessage = () => MessageBox.Show(this._MainWindow, ex.Message, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this._MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, showErrorMessage);
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void CallbackFileSave(IAsyncResult ar)
        {
            try
            {
                Dispatcher dispatcher = ar.AsyncState as Dispatcher;
                if (dispatcher != null)
                {
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.EndFileSave));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Posted by CallbackFileSave and runs after FilePath has been set, so after a Save As the
        /// title shows the new name.
        /// </summary>
        private void EndFileSave()
        {
            try
            {
                this.CloseWaitForFinishDlg();
                _MainWindow.Title = string.Format("{0} - " + Data.Properties.Resources.PRODUCT_NAME_SHORT, this.FileTitle);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// The current data is copied into the work area on the UI thread before the write starts
        /// in the background. The method returns once the write has finished, so a caller may close
        /// the document after it; it returns false when the write failed (shown and logged in
        /// SubFileSave, IsModified stays set).
        /// </summary>
        private bool FileSave(string sFilePath)
        {
            // The edited data is copied to the work area here, on the calling thread, before the
            // background write reads it.
            this.CurrentDataWriteToWorkArea();

            Action<string> action = this.SubFileSave;
            IAsyncResult ar = action.BeginInvoke(sFilePath, this.CallbackFileSave, Dispatcher.CurrentDispatcher);

            // The dialog is shown before EndInvoke blocks. Because the UI thread then waits,
            // EndFileSave, which closes the dialog, is dispatched only after this method returns.
            this.ShowWaitForFinishDlg(Data.Properties.Resources.MES_SAVINGFILE);
            // FilePath is not updated yet, so the title still shows the previous name until
            // EndFileSave runs.
            _MainWindow.Title = string.Format("{0} - " + Data.Properties.Resources.PRODUCT_NAME_SHORT, this.FileTitle);
            // Blocks until SubFileSave returns; its own catch keeps write errors from being
            // rethrown here.
            action.EndInvoke(ar);
            // SubFileSave clears IsModified only on success.
            return !this.IsModified;
        }
        #endregion

        #region ファイル | 名前を付けて保存

        /// <summary>
        /// Returns true when the user confirmed a file name, whatever the outcome of the write, and
        /// false on cancel.
        /// </summary>
        public bool FileSaveWithDialog()
        {
            //  Show SaveAs File dialog
            System.Windows.Forms.SaveFileDialog saveFileDialog = CreateSaveFileDialog();

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //  Write to file
                FileSave(saveFileDialog.FileName);
                return true;
            }

            return false;
        }

        public System.Windows.Forms.SaveFileDialog CreateSaveFileDialog()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();

            // With short product name P and extension E, the filter becomes "P Files (*.E)|*.E||".
            string s1 = string.Format("{0} Files (*.{1})|*.{2}|", Data.Properties.Resources.PRODUCT_NAME_SHORT, Data.Properties.Resources.FILE_EXTENTION, Data.Properties.Resources.FILE_EXTENTION);
            string s2 = s1 + "|";
            string s3 = Data.Properties.Resources.FILE_EXTENTION;

            saveFileDialog.Filter = s2;
            saveFileDialog.DefaultExt = s3;
            // Starts in the folder remembered by the last save or load, or in the personal folder
            // when none is stored.
            saveFileDialog.InitialDirectory = ProfileHelper.GetProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", ProfileHelper.GetPersonalDirectory());
            saveFileDialog.FilterIndex = 0;

            // Suggests the current title, so a new document proposes Untitled.
            saveFileDialog.FileName = this.FileTitle;

            return saveFileDialog;
        }

        /// <summary>
        /// A document with no path, or whose file no longer exists on disk, goes through Save As;
        /// otherwise the file is overwritten in place.
        /// </summary>
        public bool FileSave()
        {
            if (File.Exists(this.FilePath) == false)
            {
                return FileSaveWithDialog();
            }

            return FileSave(this.FilePath);
        }
        #endregion

        #region ファイル | 開く
        /// <summary>
        /// Returns true as soon as the load has started, not when it has finished; FileLoaded
        /// signals completion. A path that does not exist returns false and leaves the current
        /// document untouched.
        /// </summary>
        public bool OpenFile(string sFilePath)
        {
            if (System.IO.File.Exists(sFilePath))
            {
                // The unit must exist before the background load calls Unit.FileLoad.
                this.CreateUnit(UnitCreatePurpose.Open);
                Action<string> action = this.FileLoadAsync;
                action.BeginInvoke(sFilePath, this.CallbackFileLoad, Dispatcher.CurrentDispatcher);

                this.ShowWaitForFinishDlg(Data.Properties.Resources.MES_READINGFILE);
                return true;
            }
            return false;
        }

        private void FileLoadAsync(string sFilePath)
        {
            // Used with Array.TrueForAll to test whether all four address bytes are zero.
            Predicate<byte> isZero = delegate(byte bTarget) {
                if (bTarget != 0)
                {
                    return false;
                }
                return true;
            };
            try
            {
                // The file is opened for reading and writing, so a read-only file fails with
                // UnauthorizedAccessException and gets its own message below.
                using (FileStream fs = new FileStream(sFilePath, System.IO.FileMode.Open, FileAccess.ReadWrite))
                {
                    BinaryReader binaryReader = new BinaryReader(fs);
                    // Reads as many bytes as the type name's length and compares their ASCII text;
                    // any other content aborts with InvalidFileFormatException.
                    string s1 = System.Text.Encoding.ASCII.GetString(binaryReader.ReadBytes(DataConst.g_szTypeName.Length));
                    if (s1 != "DocA5000")
                    {
                        throw new InvalidFileFormatException(Data.Properties.Resources.DOC_MES_FAILED_FILEOPEN + "\n" + Data.Properties.Resources.DOC_MES_NOTSUPPORTED_FILE);
                    }

                    _FileVersion = binaryReader.ReadUInt32();
                    // Keeping the file's version as the old version lets EndFileLoadAsync convert
                    // data written in an earlier format.
                    _OldFileVersion = _FileVersion;

                    // A file from a newer format is refused, while equal or older versions are
                    // accepted. For example, with a current version of 5, a file of version 6
                    // fails and a file of version 4 loads and is converted.
                    if (_FileVersion > DataConst.FileVersion)
                    {
                        throw new InvalidFileFormatException(Data.Properties.Resources.DOC_MES_FAILED_FILEOPEN + "\n" +
                                                             string.Format("File Version {0}", _FileVersion) + "\n" +
                                                             Data.Properties.Resources.DOC_MES_NOTSUPPORTED_FILEVERSION + "\n" +
                                                             Data.Properties.Resources.DETECTNEWERVERMSG2 + "\n" +
                                                             Data.Properties.Resources.URLFORNEWESTVERSION);
                    }

                    this.AutoConnect = Convert.ToBoolean(binaryReader.ReadInt32());
                    DataParam.Instance.IsEditing = Convert.ToBoolean(binaryReader.ReadInt32());

                    byte[] abyIP = binaryReader.ReadBytes(4);
                    uint uDHCP = binaryReader.ReadUInt32();
                    // An all-zero address leaves the unit address already held in DataStatic
                    // unchanged.
                    if (Array.TrueForAll(abyIP, isZero) == false)
                    {
                        DataStatic.SetUnitIPAddress(new IPAddress(abyIP), uDHCP);
                    }

                    // The stored memory number is applied without sending it to the unit.
                    DataStatic.SetCurrentMemoryNo(binaryReader.ReadInt32(), false);

                    // Skips the reserved block written by SubFileSave.
                    binaryReader.ReadBytes(88);

                    foreach (int i in DataConst.NoEnumeration(17))
                    {
                        DataStatic.Instance.SetTimeStamp(binaryReader.ReadInt64(), i);
                    }

                    // The unit reads its body from the same stream, right after the fixed header,
                    // using the file's version.
                    Unit.FileLoad(fs, _FileVersion);
                }
                // FilePath and the clean flag are set only after a complete load.
                FilePath = sFilePath;
                this.IsModified = false;

                ProfileHelper.WriteProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", Path.GetDirectoryName(sFilePath));
            }
            catch (Exception e)
            {
                // UI work is posted to the main window dispatcher because this code runs on a
                // thread-pool thread.
                System.UnauthorizedAccessException caughtError = e as System.UnauthorizedAccessException;
                if (caughtError != null)
                {
                    Action showReadOnlyMessage = delegate {
                        MessageBox.Show(this._MainWindow, Data.Properties.Resources.MES_READONLYFILE, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Hand);
                    };
                    this._MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, showReadOnlyMessage);
                }
                // Any failure tears the half-loaded document down without prompts. It is posted
                // before this delegate returns. When OpenFile ran on the main window's thread, it
                // therefore runs before EndFileLoadAsync at the same priority and leaves Unit
                // null, so FinishingFileLoad skips its work.
                Action closeDocument = delegate {
                    A5000Document doc = GetDocument();
                    if (doc.Unit != null)
                    {
                        doc.Close(true);
                        A5000Director.Instance.NotifyUnitViewSetupChanged();
                    }
                };
                _MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, closeDocument);
                // Errors other than denied access show their own message, such as the text of
                // InvalidFileFormatException.
                if (caughtError == null)
                {
                    Action showErrorMessage = () => MessageBox.Show(this._MainWindow, e.Message, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this._MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, showErrorMessage);
                }
                LoggingHelper.ErrorLog(e);
            }
        }

        void CallbackFileLoad(IAsyncResult ar)
        {
            try
            {
                Dispatcher dispatcher = ar.AsyncState as Dispatcher;
                if (dispatcher != null)
                {
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.EndFileLoadAsync));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Runs on the dispatcher after every load, successful or not. The wait dialog closes and
        /// FileLoaded is raised even when a step here throws.
        /// </summary>
        private void EndFileLoadAsync()
        {
            try
            {
                // Conversion runs first, so the parameters that FinishingFileLoad loads come from
                // data already converted to the current format.
                CorrespondOldVersionData();

                FinishingFileLoad();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                CloseWaitForFinishDlg();
            }

            if (this.FileLoaded != null)
            {
                this.FileLoaded(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled; it does not open the
        /// file.
        /// </summary>
        public string FileOpenWithDialog()
        {
            System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();

            string s1 = string.Format("{0} Files (*.{1})|*.{2}|", Data.Properties.Resources.PRODUCT_NAME_SHORT, Data.Properties.Resources.FILE_EXTENTION, Data.Properties.Resources.FILE_EXTENTION);
            string s2 = s1 + "|";
            string s3 = Data.Properties.Resources.FILE_EXTENTION;

            openDlg.Filter = s2;
            openDlg.DefaultExt = s3;
            openDlg.InitialDirectory = ProfileHelper.GetProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", ProfileHelper.GetPersonalDirectory());
            openDlg.FilterIndex = 0;
            openDlg.Multiselect = false;
            openDlg.ReadOnlyChecked = false;
            openDlg.ShowReadOnly = false;

            if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return openDlg.FileName;
            }

            return null;
        }

        public void FinishingFileLoad()
        {
            A5000Document doc = A5000Document.GetDocument();
            if (doc.Unit != null)
            {
                if (DataParam.Instance.IsEditing == false)
                {
                    // When nothing is being edited, the stored current memory is reselected
                    // asynchronously without sending it to the unit; because the number is
                    // unchanged, ChangeMemory leaves IsModified alone.
                    this.ChangeMemory(DataStatic.CurrentMemoryNo, false, true, false);
                }
                else
                {
                    // While editing, the parameter load is posted with memory number 0 and
                    // bReloadAll false instead of reselecting the current memory.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action<int, bool>(LoadMemoryToDataParamAsync), DispatcherPriority.Normal, 0, false);
                }

                A5000Director.Instance.NotifyUnitViewSetupChanged();

                _MainWindow.Title = string.Format("{0} - " + Data.Properties.Resources.PRODUCT_NAME_SHORT, this.FileTitle);
            }
        }

        /// <summary>
        /// Returns true when the held data came from an older version and was converted. Each item
        /// from ItemIndexEnumeration(16) is reloaded into its data object using the old version and
        /// written back to its work area slot. Both version fields are then raised to the current
        /// one, so a second call returns false.
        /// </summary>
        public bool CorrespondOldVersionData()
        {
            uint oldVersion = _OldFileVersion;

            // 古いバージョンのとき
            if (oldVersion < DataConst.FileVersion)
            {
                A5000Document doc = A5000Document.GetDocument();
                // Without a unit, only the version fields are raised.
                if (doc.Unit != null)
                {
                    foreach (int i in DataConst.ItemIndexEnumeration(16))
                    {
                        doc.Unit.ReloadPresetDataToDataObj(i, oldVersion);
                        doc.Unit.WriteCurrentDataObjToWorkAreaDataArray(i);
                    }

                    DataParam.Instance.RefreshTimeStamp();
                }

                _FileVersion = DataConst.FileVersion;
                _OldFileVersion = DataConst.FileVersion;

                return true;
            }

            return false;
        }

        #endregion

        #region メモリーの切り替え・呼び出し
        /// <summary>
        /// Switches the current memory and loads it into the parameter model. With bConfirm the
        /// user must accept losing the edit; cancelling refocuses the main window and returns
        /// false, and otherwise the result is always true. bSend is passed to SetCurrentMemoryNo,
        /// and bAsyncLoadParam posts the load to the current dispatcher instead of running it now.
        /// </summary>
        public bool ChangeMemory(int nMemoryNo, bool bConfirm, bool bAsyncLoadParam, bool bSend)
        {
            bool bChanged = false;

            if (bConfirm)
            {
                string text;
                text = Data.Properties.Resources.DOC_MES_TRASH_EDITINGDATA + "\n";
                // 編集中のデータは消えてしまいます
                // プリセットNo.を変更してもよろしいですか？
                text += Data.Properties.Resources.DOC_MES_AREYOUSURE_Q;

                MessageBoxResult result = MessageBox.Show(_MainWindow, text, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (result != MessageBoxResult.OK)
                {
                    _MainWindow.Focus();
                    return bChanged;
                }
            }

            bChanged = true;
            // Reloading the same number, as the Trash path does, does not mark the document dirty;
            // switching to another number does.
            if (DataStatic.CurrentMemoryNo != nMemoryNo)
            {
                this.IsModified = true;
            }
            DataStatic.SetCurrentMemoryNo(nMemoryNo, bSend);

            if (bAsyncLoadParam == false)
            {
                LoadMemoryToDataParam(nMemoryNo, false);
            }
            else
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action<int, bool>(LoadMemoryToDataParamAsync), DispatcherPriority.Normal, nMemoryNo, false/*bReloadAll*/);
            }

            return bChanged;
        }

        private void LoadMemoryToDataParam(int nMemoryNo, bool bReloadAll)
        {
            // The wait cursor is shown only while PresetLoad runs.
            using (new ChangeCursor(Cursors.Wait))
            {
                DataParam.Instance.PresetLoad(nMemoryNo, bReloadAll);
            }
        }

        /// <summary>
        /// Dispatcher entry point, so exceptions are logged instead of reaching the dispatcher
        /// loop.
        /// </summary>
        private void LoadMemoryToDataParamAsync(int nMemoryNo, bool bReloadAll)
        {
            try
            {
                LoadMemoryToDataParam(nMemoryNo, bReloadAll);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region 格納
        public bool StoreToMemory(int nMemoryNo, bool bConfirm)
        {
            // Storing into the current memory with no edit pending has nothing to store, so it
            // returns false at once.
            if (DataStatic.CurrentMemoryNo == nMemoryNo &&
                DataParam.Instance.IsEditing == false)
            {
                return false;
            }
            if (bConfirm)
            {
                MessageBoxResult result = MessageBox.Show(_MainWindow,
                    string.Format(Data.Properties.Resources.DOC_MES_STOREMEMORY + "\n" +
                    Data.Properties.Resources.DOC_MES_AREYOUSURE_Q, nMemoryNo), // 現在のｺﾝﾄﾛｰﾙメモリをプリセットメモリＮｏ．{0}に格納します。よろしいですか？
                    Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (result != MessageBoxResult.OK)
                {
                    return false;
                }
            }

            // The work area is filled before Store so that the preset receives the current edit.
            CurrentDataWriteToWorkArea();

            DataStatic.SetCurrentMemoryNo(nMemoryNo, false);
            // The preset is stamped with the current time as a UTC file time.
            DataParam.Instance.Store(nMemoryNo, DateTime.Now.ToFileTimeUtc());

            this.IsModified = true;

            return true;
        }

        #endregion

        #region 接続非同期

        private void NotifyUnitConnectStateAsync(ConnectState nNewConnectState)
        {
            // 表示の処理はDispatcherに渡して非同期処理へ
            try
            {
                DataDynamic.Instance.SetConnectState(nNewConnectState);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region PendingConnect・Connect時

        /// <summary>
        /// Posts dlgPostAction with withoutConfirm to the main window dispatcher only when the edit
        /// channel is connected at this moment; otherwise nothing is posted.
        /// </summary>
        public void PrepareToPendingEndConnect(Action<bool> dlgPostAction, bool withoutConfirm)
        {
            _IsPendingEndConnect = false;

            if (TcpNetworkManager.GetInstance().EditCommProc.Connected)
            {
                _IsPendingEndConnect = true;
            }

            if (_IsPendingEndConnect == true && dlgPostAction != null)
            {
                this.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, dlgPostAction, withoutConfirm);
            }
        }

        /// <summary>
        /// Stops the reconnect timers and marks the connection offline at once; when a unit is
        /// present, the offline state is set again from the dispatcher.
        /// </summary>
        public void EndConnect()
        {
            _ReconnectTimeoutTimer.StopAll();

            DataDynamic.Instance.SetConnectState(ConnectState.Offline);

            if (Unit != null)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action<ConnectState>(NotifyUnitConnectStateAsync), DispatcherPriority.Normal, ConnectState.Offline);
            }
        }
        #endregion

    }

    #endregion

    #region クラス

    #region InvalidFileFormatException クラス
    /// <summary>
    /// Thrown by FileLoadAsync for an unknown type name or a too-new version; its message is shown
    /// to the user.
    /// </summary>
    public class InvalidFileFormatException : System.SystemException
    {
        public InvalidFileFormatException(string message) : base(message) { }
    }
    #endregion

    #endregion
}
