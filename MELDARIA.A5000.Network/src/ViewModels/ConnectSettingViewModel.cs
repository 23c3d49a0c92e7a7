/*
 * Runs a two-stage network setup screen. The first stage finds units reachable from a chosen local
 * address, sorts them into usable and problem lists, and sends pending IP changes. The second
 * stage asks each usable unit for its firmware version and sorts the units again by support level.
 * Changing a selection re-evaluates the commands that depend on it, and each list rebuild can pick
 * an initial selection. A firmware update is a chain of asynchronous callbacks: read a backup from
 * the unit and save it, update the firmware, then send the backup back. Each step attaches its
 * handlers before it starts and detaches them when it ends, and one shared wait-dialog view model
 * and one keyed timer helper carry state between the callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Threading;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Manager;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Models;
using MELDARIA.A5000.Network.Properties;
using MELDARIA.A5000.Network.Views;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network.ViewModels
{
  /// <summary>
  /// Holds no connection of its own. Discovery goes through IPConfig, version queries through
  /// VersionConfig objects, backup transfers through the TcpNetworkManager instance, and updates
  /// through a new FirmUpdateManager for each run. This class wires their callbacks to its lists,
  /// messages and dialogs.
  /// </summary>
  internal class ConnectSettingViewModel : ViewModel
  {
    /// <summary>
    /// Keys for the two timers registered in the constructor. RESTART limits the total wait after
    /// IP settings are sent, and CHECKING paces the repeated searches during that wait.
    /// </summary>
    private enum TIMEOUT
    {
      RESTART = 1,
      CHECKING,
    }

    /// <summary>
    /// One instance is reused for every progress dialog, so CloseProgressDialog acts on the same
    /// view model that ShowProgressDialog handed to the dialog.
    /// </summary>
    private readonly WaitForFinishViewModel _waitForFinishViewModel = new WaitForFinishViewModel();
    private TimerHelper _TimeoutTimer = new TimerHelper();
    private ConnectCheckHelper _checkHelper = new ConnectCheckHelper();
    /// <summary>
    /// MAC addresses of units whose IP settings were sent. A search removes a MAC when it reports
    /// that unit, and the change counts as finished once the list is empty.
    /// </summary>
    private List<ulong> _changingIpList = new List<ulong>();
    /// <summary>
    /// Kept in a field so OnUnloaded detaches the same delegate that OnLoaded attached; a new
    /// lambda would not match the subscribed one and would leave it attached.
    /// </summary>
    private NotifyCollectionChangedEventHandler _unitListChangedHandler;
    private ViewModelCommand _getIpListCommnad;
    private ViewModelCommand _addIpUnitCommnad;
    private ViewModelCommand _deleteIpUnitCommnad;
    private ViewModelCommand _changeIpSettingCommnad;
    private ViewModelCommand _sendIpSettingCommnad;
    private ViewModelCommand _ipNextCommnad;

    public ConnectSettingViewModel()
    {
      try
      {
        // Both callbacks are bound to their keys here, before SendIpSetting or OnChecking can
        // start a timer by key.
        _TimeoutTimer.RegisterTimer(TIMEOUT.RESTART, OnRestartTimeout);
        _TimeoutTimer.RegisterTimer(TIMEOUT.CHECKING, OnChecking);
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
        throw e;
      }
    }

    /// <summary>
    /// Each command is created on first access and cached, so RaiseCanExecuteChanged always reaches
    /// the instance the view is bound to. A search can run only after a local address has been
    /// chosen.
    /// </summary>
    public ViewModelCommand GetIpListCommnad
    {
      get
      {
        if (_getIpListCommnad == null)
        {
          _getIpListCommnad = new ViewModelCommand(
          GetIpList,
          IsLocalIpSelected);
        }
        return _getIpListCommnad;
      }
    }

    public ViewModelCommand AddIpUnitCommnad
    {
      get
      {
        if (_addIpUnitCommnad == null)
        {
          _addIpUnitCommnad = new ViewModelCommand(
          AddIpUnit);
        }
        return _addIpUnitCommnad;
      }
    }

    public ViewModelCommand DeleteIpUnitCommnad
    {
      get
      {
        if (_deleteIpUnitCommnad == null)
        {
          _deleteIpUnitCommnad = new ViewModelCommand(
          DeleteIpUnit,
          IsIpUnitSelected);
        }
        return _deleteIpUnitCommnad;
      }
    }

    /// <summary>
    /// Enabled only for a selected unit whose MAC address is nonzero.
    /// </summary>
    public ViewModelCommand ChangeIpSettingCommnad
    {
      get
      {
        if (_changeIpSettingCommnad == null)
        {
          _changeIpSettingCommnad = new ViewModelCommand(
          ChangeIpSetting,
          CanChangeIpSetting);
        }
        return _changeIpSettingCommnad;
      }
    }

    /// <summary>
    /// Enabled while at least one unit in IPConfig.UnitList carries unsent edits (IsUpdated).
    /// </summary>
    public ViewModelCommand SendIpSettingCommnad
    {
      get
      {
        if (_sendIpSettingCommnad == null)
        {
          _sendIpSettingCommnad = new ViewModelCommand(
          SendIpSetting,
          CanSendIpSetting);
        }
        return _sendIpSettingCommnad;
      }
    }

    public ViewModelCommand IpNextCommnad
    {
      get
      {
        if (_ipNextCommnad == null)
        {
          _ipNextCommnad = new ViewModelCommand(
          IpMoveNextCmdExecute,
          CanIpMoveNextCmdCanExecute);
        }
        return _ipNextCommnad;
      }
    }

    private string _ipMessage;

    public string IpMessage 
    { 
      get { return _ipMessage; }
      set 
      {
        _ipMessage = value;
        RaisePropertyChanged( () => IpMessage );
      }
    }

    private AddUnitViewModel _addUnitViewModel;
    private IPSettingViewModel _ipSettingViewModel;

    /// <summary>
    /// Calls IPConfig.EnumLocalAddress on every read instead of caching the result, so OnLoaded
    /// enumerates it twice.
    /// </summary>
    public IEnumerable<IPAddress> LocalIPAddress
    {
      get { return IPConfig.EnumLocalAddress(); }
    }

    public IPAddress SelectedLocalIp
    {
      get 
      { 
        return _selectedLocalIp; 
      }
      // Setting a local address starts a new search from it at once and stores it in the
      // application settings, so OnLoaded can restore it next time.
      set 
      {
        _selectedLocalIp = value;
        RaisePropertyChanged( () => SelectedLocalIp );
        GetIpListCommnad.RaiseCanExecuteChanged();
        GetIpListCommnad.Execute();
        AppSettings.GetInstance().LocalAddress = SelectedLocalIp.ToString();
      }
    }

    private IPAddress _selectedLocalIp;

    public IEnumerable<TOAIPCFG> GoodIpList
    {
      get { return _goodIpList; }
    }

    private ObservableCollection<TOAIPCFG> _goodIpList = new ObservableCollection<TOAIPCFG>();

    public IEnumerable<TOAIPCFG> BadIpList
    {
      get { return _badIpList; }
    }

    private ObservableCollection<TOAIPCFG> _badIpList = new ObservableCollection<TOAIPCFG>();

    public TOAIPCFG SelectedGoodIp
    {
      get 
      { 
        return _selectedGoodIp; 
      }
      // Selecting a usable unit re-evaluates change, delete and the move to the version stage. The
      // problem-list setter below skips the move command because moving on needs a usable unit.
      set 
      {
        _selectedGoodIp = value;
        RaisePropertyChanged( () => SelectedGoodIp );
        ChangeIpSettingCommnad.RaiseCanExecuteChanged();
        DeleteIpUnitCommnad.RaiseCanExecuteChanged();
        IpNextCommnad.RaiseCanExecuteChanged();
      }
    }

    private TOAIPCFG _selectedGoodIp;

    public TOAIPCFG SelectedBadIp
    {
      get 
      { 
        return _selectedBadIp; 
      }
      set 
      {
        _selectedBadIp = value;
        RaisePropertyChanged( () => SelectedBadIp );
        ChangeIpSettingCommnad.RaiseCanExecuteChanged();
        DeleteIpUnitCommnad.RaiseCanExecuteChanged();
      }
    }

    private TOAIPCFG _selectedBadIp;

    /// <summary>
    /// Prefers the selection in the usable list and falls back to the problem list. Example: with
    /// both set, delete and change act on the usable unit.
    /// </summary>
    public TOAIPCFG SelectedIpUnit
    {
      get 
      {
        if (SelectedGoodIp != null)
        {
          return SelectedGoodIp;
        }
        return SelectedBadIp;
      }
    }

    private ViewModelCommand _getVersionListCommnad;
    private ViewModelCommand _deleteFirmUnitCommnad;
    private ViewModelCommand _firmUpdateCommnad;
    private ViewModelCommand _versionNextCommnad;

    public ViewModelCommand GetVersionListCommnad
    {
      get
      {
        if (_getVersionListCommnad == null)
        {
          _getVersionListCommnad = new ViewModelCommand(
          GetVersionListCmdExecute);
        }
        return _getVersionListCommnad;
      }
    }

    public ViewModelCommand DeleteFirmUnitCommnad
    {
      get
      {
        if (_deleteFirmUnitCommnad == null)
        {
          _deleteFirmUnitCommnad = new ViewModelCommand(
          DeleteFirmUnitCmdExecute,
          IsVersionUnitSelected);
        }
        return _deleteFirmUnitCommnad;
      }
    }

    public ViewModelCommand FirmUpdateCommnad
    {
      get
      {
        if (_firmUpdateCommnad == null)
        {
          _firmUpdateCommnad = new ViewModelCommand(
          FirmUpdateCmdExecute,
          IsSelectedFWUpdateTargetUnit);
        }
        return _firmUpdateCommnad;
      }
    }

    public ViewModelCommand VersionNextCommnad
    {
      get
      {
        if (_versionNextCommnad == null)
        {
          _versionNextCommnad = new ViewModelCommand(
          VersionMoveNextCmdExecute,
          CanVersionMoveNextCmdCanExecute);
        }
        return _versionNextCommnad;
      }
    }

    private string _versionMessage = string.Empty;

    public string VersionMessage
    {
      get { return _versionMessage; }
      set
      {
        _versionMessage = value;
        RaisePropertyChanged(() => VersionMessage);
      }
    }

    /// <summary>
    /// Every unit whose version query succeeded. CheckFirmwareVersion rebuilds the good and bad
    /// version lists from this list, and GetInfoFromIPAddress searches it.
    /// </summary>
    private TCPIPSettingCollection _VersionTargetList = new TCPIPSettingCollection();

    /// <summary>
    /// Version queries still waiting for their result callback; DoResultVersionConfig removes each
    /// one as it reports.
    /// </summary>
    private List<VersionConfig> _QueryVersionList = new List<VersionConfig>();

    public TCPIPSettingCollection GoodVersionList
    {
      get
      {
        return _GoodVersionList;
      }
    }
    private TCPIPSettingCollection _GoodVersionList = new TCPIPSettingCollection();

    public TCPIPSettingCollection BadVersionList
    {
      get
      {
        return _BadVersionList;
      }
    }
    private TCPIPSettingCollection _BadVersionList = new TCPIPSettingCollection();

    public TCPIPSettingInfo SelectedGoodVersion
    {
      get 
      {
        return _selectedGoodVersion; 
      }
      set 
      {
        _selectedGoodVersion = value;
        RaisePropertyChanged( () => SelectedGoodVersion );
        FirmUpdateCommnad.RaiseCanExecuteChanged();
        DeleteFirmUnitCommnad.RaiseCanExecuteChanged();
        VersionNextCommnad.RaiseCanExecuteChanged();
      }
    }

    private TCPIPSettingInfo _selectedGoodVersion;

    public TCPIPSettingInfo SelectedBadVersion
    {
      get
      {
        return _selectedBadVersion;
      }
      set
      {
        _selectedBadVersion = value;
        RaisePropertyChanged(() => SelectedBadVersion);
        FirmUpdateCommnad.RaiseCanExecuteChanged();
        DeleteFirmUnitCommnad.RaiseCanExecuteChanged();
        VersionNextCommnad.RaiseCanExecuteChanged();
      }
    }

    private TCPIPSettingInfo _selectedBadVersion;

    /// <summary>
    /// Same rule as SelectedIpUnit: the good-list selection wins over the bad-list selection.
    /// </summary>
    public TCPIPSettingInfo SelectedVersionUnit
    {
      get
      {
        if (SelectedGoodVersion != null)
        {
          return SelectedGoodVersion;
        }
        return SelectedBadVersion;
      }
    }

    /// <summary>
    /// Runs when a sent IP change is still unconfirmed when the RESTART interval ends. Both timers
    /// stop, the pending MAC list is cleared so late search results have nothing to remove, the
    /// dialog closes, and a failure message is shown.
    /// </summary>
    private void OnRestartTimeout(object sender, EventArgs e)
    {
      try
      {
        _TimeoutTimer.Stop(TIMEOUT.CHECKING);
        _TimeoutTimer.Stop(TIMEOUT.RESTART);
        _changingIpList.Clear();
        CloseProgressDialog();
        MessageBox.Show(
        Application.Current.MainWindow,
        Resources.IP_MES_FAILDRESTARTUNIT,
        "A-5000",
        MessageBoxButton.OK,
        MessageBoxImage.Hand);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    /// <summary>
    /// Re-arms itself for another 5000 ms and then searches from the selected local address.
    /// Searches therefore keep repeating until OnSearchComplete or OnRestartTimeout stops this
    /// timer.
    /// </summary>
    private void OnChecking(object sender, EventArgs e)
    {
      try
      {
        _TimeoutTimer.Stop(TIMEOUT.CHECKING);
        _TimeoutTimer.Start(TIMEOUT.CHECKING, 5000);
        IPConfig.Search(SelectedLocalIp, OnSearchComplete);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    /// <summary>
    /// Sets the text on the shared view model and raises a transition keyed "ShowProgress"
    /// asynchronously, so this call returns without waiting for the dialog.
    /// </summary>
    private void ShowProgressDialog(string procMessage)
    {
      _waitForFinishViewModel.Message = procMessage;
      TransitionMessage m = new TransitionMessage(_waitForFinishViewModel, "ShowProgress");
      Messenger.RaiseAsync(m);
    }

    private void CloseProgressDialog()
    {
      _waitForFinishViewModel.CloseDialog();
    }

    //ファームウェア更新
    #region process when a firmware updating notified
    private void OnNotifyUpdateProgress(
      object sender, NotifyFirmUpdateEventArgs e)
    {
      try
      {
        // Find the version info
        var ipaTarget = e.DataTransferState.TargetIPAddress;
        TCPIPSettingInfo tisi = null;
        foreach (var item in BadVersionList)
        {
          if (item.HostAddress.Equals(ipaTarget))
          {
            tisi = item;
            break;
          }
        }
        if (tisi != null)
        {
          // Show the progress
          switch ((WAITMODE)e.DataTransferState.WaitMode)
          {
            // The transfer, check and flash-write phases all show a plain percentage, and only
            // when a progress helper is attached. Without one, the earlier status text stays.
            case WAITMODE.NotifySendData:
            case WAITMODE.QueryCheckStatus:
            case WAITMODE.CompleteCheckStatus:
            case WAITMODE.QueryWriteStatus:
            case WAITMODE.WriteToFlash:
              if (e.DataTransferState.ProgressHelper != null)
              {
                tisi.StatusString =
                   string.Format(
                     "{0}%",
                     e.DataTransferState.ProgressHelper.Percentage);
              }
              break;

            case WAITMODE.QuerySendData:
              tisi.StatusString =
                 Resources.VER_MES_NOTIFYSENDDATA;
              {
                break;
              }

            // Wait for a while, the device will restart shortly
            case WAITMODE.Reboot:
              tisi.StatusString =
                Resources.VER_MES_RESTARTING;
              break;
            case WAITMODE.Done:
              tisi.StatusString =
                 Resources.VER_MES_COMPLETED;
              break;
            case WAITMODE.Idle:
              //何もしない
              break;

            default:
              break;
          }
          // Writes the mode name to the console for every event on a matched unit, including Idle.
          Console.WriteLine(((WAITMODE)e.DataTransferState.WaitMode).ToString());
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyUpdateCompleted(
      object sender, NotifyFirmUpdateEventArgs e)
    {
      try
      {
        // Handlers are detached and the version list is queried again before BeginFinalize shows
        // the completion message and sends the backup back.
        EndUpdate(e.DataTransferState);
        BeginFinalize(e.DataTransferState.TargetIPAddress);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    // Failed to update
    private void OnNotifyAbortedEvent(
      object sender, NotifyFirmUpdateEventArgs e)
    {
      try
      {
        // Clears the status of the current selection, which is not looked up by the event's
        // address.
        if (null != SelectedVersionUnit)
        {
          SelectedVersionUnit.StatusString = "";
        }
        string msg = null;
        // A code without a case leaves msg null: EndUpdate still runs, but no message box appears.
        // RECONFIRMERROR and REBOOTERROR share one text.
        switch (e.DataTransferState.ErrorCode)
        {
          case ERRORCODE.BADREPLY:
            msg = Resources.BADREPLY;
            break;

          case ERRORCODE.CHECKERROR:
            msg = Resources.CHECKERROR;
            break;

          case ERRORCODE.CONNECTERROR:
            msg = Resources.CONNECTERROR;
            break;

          case ERRORCODE.CONNECTRESET:
            msg = Resources.CONNECTRESET;
            break;

          case ERRORCODE.FTPERROR:
            msg = Resources.FTPERROR;
            break;

          case ERRORCODE.FIREWALLERROR:
            msg = Resources.FIREWALLERROR;
            break;

          case ERRORCODE.NOREPLY:
            msg = Resources.NOREPLY;
            break;

          case ERRORCODE.RECONFIRMERROR:
          case ERRORCODE.REBOOTERROR:
            msg = Resources.REBOOTERROR;
            break;

          case ERRORCODE.WRITEERROR:
            msg = Resources.WRITEERROR;
            break;

          case ERRORCODE.READY_MAINTENANCE:
            msg = Resources.ERROR_READY_MAINTENANCE;
            break;

          case ERRORCODE.ERROR_APPCODE_BROKEN:
            msg = Resources.ERROR_APPCODE_BROKEN;
            break;

          case ERRORCODE.ERROR_UPDATECODE_BROKEN:
            msg = Resources.ERROR_UPDATECODE_BROKEN;
            break;
        }
        EndUpdate(e.DataTransferState);
        if (msg != null)
        {
          MessageBox.Show(
            Application.Current.MainWindow,
            msg,
            MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME,
            MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    #endregion

    #region process when a backup-recieving notified
    private void OnNotifyBackupReceiveProgressState(
      object sender, NotifyProgressStateEventArgs e)
    {
      try
      {
        TCPIPSettingInfo tisi = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
        if (tisi != null)
        {
          // Values up to 100 belong to the backup read; values above 100 show the sending text
          // with 100 subtracted. Example: 130 shows the sending text with 30%, and 100 shows the
          // backup text with 100%.
          string stg =
            (e.Percent <= 100)
            ? Resources.MES_INBACKUP
            : Resources.MES_SENDING;
          int pos = e.Percent;
          if (pos > 100)
          {
            pos -= 100;
          }
          tisi.StatusString = string.Format("{0}({1}%)", stg, pos);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupReceiveCompleted(
      object sender, NotifyTransactionEventArgs e)
    {
      try
      {
        // The FTP part of the backup has arrived, so the current data is requested next; its
        // completion handler below disconnects.
        e.DataEditState.ReceiveCurrentBackupData();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyCurrentBackupReceiveCompleted(
      object sender, NotifyTransactionEventArgs e)
    {
      try
      {
        // Disconnects after the current data arrives. The backup chain continues in
        // OnNotifyBackupReceiveDisconnected, which hands over to EndBackup.
        e.DataEditState.Disconnect(true);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupReceiveConnected(
      object sender, NotifyDataEditEventArgs e)
    {
      try
      {
        TCPIPSettingInfo tisi = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
        if (tisi != null)
        {
          // A fixed 3% marks the connection step before any progress event arrives. The port is
          // open here, so the backup read starts.
          tisi.StatusString = string.Format("{0}(3%)", Resources.MES_INBACKUP);
        }
        TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
        tnm.BeginReceiveBackup();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupReceiveDisconnected(
      object sender, NotifyDataEditEventArgs e)
    {
      try
      {
        EndBackup(e.DataEditState);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupReceiveClosed(
      object sender, NotifyDataEditEventArgs e)
    {
      try
      {
        // If the port closes without the normal disconnect path, the unit is marked as not
        // replying and the chain stops. Nothing is saved and the firmware update does not start.
        TCPIPSettingInfo tisi = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
        if (tisi != null)
        {
          tisi.StatusString = Resources.VER_MES_NOREPLY;
        }
        AbortBackup(e.DataEditState);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }
    #endregion

    #region process when a backup-sending notified
    private void OnNotifyBackupSendProgressState(
      object sender, NotifyProgressStateEventArgs e)
    {
      try
      {
        TCPIPSettingInfo tisi = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
        if (tisi != null)
        {
          // Same split as the read side: up to 100 shows the backup text, and above 100 shows the
          // sending text with 100 subtracted.
          string stg =
            (e.Percent <= 100)
            ? Resources.MES_INBACKUP
            : Resources.MES_SENDING;
          int pos = e.Percent;
          if (pos > 100)
          {
            pos -= 100;
          }
          tisi.StatusString = string.Format("{0}({1}%)", stg, pos);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupSendCompleted(
      object sender,
      NotifyTransactionEventArgs e)
    {
      try
      {
        // Mirrors the read chain: after the FTP part, the current data is sent, and its completion
        // handler disconnects.
        e.DataEditState.SendCurrentBackupData();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyCurrentBackupSendCompleted(
      object sender, NotifyTransactionEventArgs e)
    {
      try
      {
        e.DataEditState.Disconnect(true);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupSendConnected(
      object sender, NotifyDataEditEventArgs e)
    {
      try
      {
        TCPIPSettingInfo tisi = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
        if (tisi != null)
        {
          // The connection step shows a fixed 3% before the manager begins sending the backup to
          // the unit.
          tisi.StatusString = string.Format("{0}(3%)", Resources.MES_INBACKUP);
        }
        TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
        tnm.BeginSendBackup();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupSendDisconnected(
      object sender, NotifyDataEditEventArgs e)
    {
      try
      {
        // A normal disconnect ends the restore chain through EndSendBackup.
        EndSendBackup(e.DataEditState);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnNotifyBackupSendClosed(
      object sender, NotifyDataEditEventArgs e)
    {
      try
      {
        // Closing the port without the normal disconnect marks the unit as not replying and stops
        // the restore.
        TCPIPSettingInfo tisi = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
        if (tisi != null)
        {
          tisi.StatusString = Resources.VER_MES_NOREPLY;
        }
        AbortSendBackup(e.DataEditState);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }
    #endregion


    public void OnLoaded()
    {
      // The handler is subscribed before Clear, so any change notification raised by clearing
      // reaches UnitListChanged and resets the message and lists.
      _unitListChangedHandler = (x, y) => UnitListChanged();
      IPConfig.UnitList.CollectionChanged += _unitListChangedHandler;
      IPConfig.UnitList.Clear();
      try
      {
        IEnumerator<IPAddress> localEnumerator = LocalIPAddress.GetEnumerator();
        localEnumerator.MoveNext();
        IPAddress ipaTarget = localEnumerator.Current;
        // A saved value that is not a valid address makes Parse throw. The catch logs the error
        // and no local address gets selected, so no search starts.
        IPAddress ipaLocal = IPAddress.Parse(
          AppSettings.GetInstance().LocalAddress);
        foreach (var item in LocalIPAddress)
        {
          if (item.Equals(ipaLocal))
          {
            ipaTarget = ipaLocal;
            break;
          }
        }
        // Assigning through the property setter starts the first search and saves the choice.
        SelectedLocalIp = ipaTarget;
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    public void OnUnloaded()
    {
      try
      {
        IPConfig.UnitList.Clear();
        IPConfig.UnitList.CollectionChanged -= _unitListChangedHandler;
        // The memory reload runs only when no edit is in progress.
        if (DataParam.Instance.IsEditing == false)
        {
          A5000Document.GetDocument().ChangeMemory(
            DataStatic.CurrentMemoryNo, false, true, false);
        }
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    //通信設定
    #region
    private void GetIpList()
    {
      try
      {
        // The dialog opened here closes in OnSearchComplete, when it is called with null while no
        // IP change is pending.
        IpMessage = Resources.IP_DETECTIONUNIT;
        ShowProgressDialog(Resources.MES_GETTINGINFO);
        IPConfig.Search(SelectedLocalIp, OnSearchComplete);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void UnitListChanged()
    {
      try
      {
        // An empty list gives the not-found message. Otherwise a duplicate address takes
        // precedence over the no-problem message.
        if (IPConfig.UnitList.Count == 0)
        {
          IpMessage = Resources.IP_MES_NOTFOUND_UNIT;
        }
        else
        {
          //IPアドレス重複チェック
          if (IPConfig.UnitList.GroupBy(item => item.HostAddress).Count() 
            != IPConfig.UnitList.Count)
          {
            IpMessage = Resources.IP_MES_REDUNDANT_IP;
          }
          else
          {
            IpMessage = Resources.IP_MES_NOPROBLEM;
          }
        }

        _goodIpList.Clear();
        _badIpList.Clear();
        foreach (var unit in IPConfig.UnitList )
        {
          // A unit is usable only when it is enabled and its address occurs once. Both units that
          // share an address go to the problem list, even if enabled.
          if (unit.IsEnable &&
            IPConfig.UnitList.Count(item => item.HostAddress.Equals(unit.HostAddress)) == 1)
          {
            _goodIpList.Add(unit);
          }
          else
          {
            _badIpList.Add(unit);
          }
        }
        RaisePropertyChanged( () => GoodIpList );
        RaisePropertyChanged( () => BadIpList );
        // Selects the first usable unit with this model name. If none matches, the earlier
        // selection is left as it was.
        if (_goodIpList.Count > 0)
        {
          foreach (var item in _goodIpList)
          {
            //モデル"A-5000"検出したらそれを初期選択する。
            if (item.ModelName == "A-5000")
            {
              SelectedGoodIp = item;
              break;
            }
          }
        }
        // A rebuild can change which units have unsent edits and which unit is selected, so the
        // send and next commands are re-evaluated.
        SendIpSettingCommnad.RaiseCanExecuteChanged();
        IpNextCommnad.RaiseCanExecuteChanged();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private bool IsLocalIpSelected()
    {
      return SelectedLocalIp != null;
    }

    private void AddIpUnit()
    {
      try
      {
        // A new view model is made for each dialog. It is kept in a field because
        // OnCheckConnectComplete reads its address after the asynchronous check.
        _addUnitViewModel = new AddUnitViewModel();
        _addUnitViewModel.ResetValue();
        IPSettingDlg ipSettingDlg = new IPSettingDlg();
        ipSettingDlg.DataContext = _addUnitViewModel;

        // ShowDialog blocks until the dialog closes. Only a true (OK) result opens the progress
        // dialog and starts the connection check.
        if (ipSettingDlg.ShowDialog() == true)
        {
          ShowProgressDialog(Resources.MES_GETTINGINFO);
          _checkHelper.BeginCheckConnection(
            _addUnitViewModel.UnitAddress, 
            OnCheckConnectComplete);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private void OnCheckConnectComplete(int result)
    {
      try
      {
        // The helper is terminated and the dialog closed for any result. Only result 0 adds the
        // unit; any other value leaves the list unchanged and shows no message.
        _checkHelper.Terminate();
        CloseProgressDialog();
        if (result == 0)
        {
          IPConfig.UnitList.Add(
              new TOAIPCFG(_addUnitViewModel.UnitAddress));
        }
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private void DeleteIpUnit()
    {
      try
      {
        // The removal goes through IPConfig.UnitList, so any change notification it raises
        // rebuilds both lists through UnitListChanged.
        IPConfig.UnitList.Remove(SelectedIpUnit);
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private void ChangeIpSetting()
    {
      try
      {
        _ipSettingViewModel = new IPSettingViewModel();
        // The dialog edits SelectedIpUnit through this view model. After OK the lists are rebuilt
        // because the edited unit may now be disabled or duplicate an address.
        _ipSettingViewModel.ResetValue(SelectedIpUnit);
        IPSettingDlg ipSettingDlg = new IPSettingDlg();
        ipSettingDlg.DataContext = _ipSettingViewModel;
        
        if (ipSettingDlg.ShowDialog() == true)
        {
          UnitListChanged();
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    private bool IsIpUnitSelected()
    {
      return SelectedIpUnit != null;
    }

    private bool CanChangeIpSetting()
    {
      return ( SelectedIpUnit != null 
        && SelectedIpUnit.MACAddress != 0 );
    }

    private void SendIpSetting()
    {
      try
      {
        // Changed units are tracked by MAC address because their IP addresses are about to change.
        _changingIpList.Clear();
        _changingIpList.AddRange(IPConfig.UnitList
         .Where(item => item.IsUpdated)
         .Select(item => item.MACAddress));
        ShowProgressDialog(Resources.MES_NOWWORKING);
        IPConfig.ChangeIp();

        // The first checking search runs 10000 ms after sending, and OnChecking repeats it every
        // 5000 ms. After 90000 ms without confirmation, OnRestartTimeout gives up.
        _TimeoutTimer.Start(TIMEOUT.CHECKING, 10000);
        _TimeoutTimer.Start(TIMEOUT.RESTART, 90000);
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private void OnSearchComplete(TOAIPCFG ipCfg)
    {
      try
      {
        // A non-null argument is one unit reported by a search. It is removed from the pending
        // list and nothing else happens.
        if (ipCfg != null)
        {
          _changingIpList.Remove(ipCfg.MACAddress);
          return;
        }
        else
        {
          // A null call with nothing pending ends the wait: both timers stop and the dialog
          // closes. While MACs are still pending, the dialog stays open and the timers keep
          // running.
          if (_changingIpList.Count < 1)
          {
            _TimeoutTimer.Stop(TIMEOUT.CHECKING);
            _TimeoutTimer.Stop(TIMEOUT.RESTART);
            CloseProgressDialog();
            if (IPConfig.UnitList.Count == 0)
            {
              IpMessage = Resources.IP_MES_NOTFOUND_UNIT;
            }
          }
        }
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private bool CanSendIpSetting()
    {
      return IPConfig.UnitList.Any(item => item.IsUpdated);
    }

    public void IpMoveNextCmdExecute()
    {
      //バージョン情報取得へ
      GetVersionListCommnad.Execute();
    }
    private bool CanIpMoveNextCmdCanExecute()
    {
      // Moving on needs a selected usable unit with this model name that has no unsent IP edits.
      return SelectedGoodIp != null 
        && SelectedGoodIp.ModelName == "A-5000"
        && SelectedGoodIp.IsUpdated == false;
    }
    #endregion

    #region
    /// <summary>
    /// 「バージョン確認」へ移動って画像が押された時
    /// </summary>
    private void GetVersionListCmdExecute()
    {
      try
      {
        // The target list is emptied before the queries start, and results arrive later in
        // DoResultVersionConfig. With an empty usable list no query is made, so no callback
        // rebuilds the version lists.
        VersionMessage = Resources.VER_MES_GETTINGVERSION;
        _VersionTargetList.Clear();
        foreach (var item in GoodIpList)
        {
          _QueryVersionList.Add(new VersionConfig(item, DoResultVersionConfig));
        }
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private void DeleteFirmUnitCmdExecute()
    {
      try
      {
        if (SelectedVersionUnit == null)
        {
          return;
        }
        // Looked up by address in the target list, so the removed entry is the one
        // CheckFirmwareVersion rebuilds from.
        var tisi = GetInfoFromIPAddress(SelectedVersionUnit.HostAddress);
        if (tisi != null)
        {
          _VersionTargetList.Remove(tisi);
        }
        CheckFirmwareVersion();
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private bool IsVersionUnitSelected()
    {
      return SelectedVersionUnit != null;
    }

    private void FirmUpdateCmdExecute()
    {
      try
      {
        //ファームウェア更新
        MessageBoxResult result = MessageBox.Show(
          Application.Current.MainWindow,
          Resources.MES_PREFIRMUPDATE,
          MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
          MessageBoxButton.YesNo,
          MessageBoxImage.Asterisk);
        // Anything other than No or Cancel lets the update go ahead.
        if ((result == MessageBoxResult.No) ||
            (result == MessageBoxResult.Cancel) )
        {
          return;
        }
        A5000Document adoc = A5000Document.GetDocument();
        // The selected unit's version number goes to the document before the backup starts. The
        // firmware update itself begins only when EndBackup finishes.
        adoc.SetOldFileVersionBeforeFirmwareUpdate(SelectedBadVersion.VersionNo);

        DoBackup(SelectedBadVersion);
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    /// <summary>
    /// Allowed for a selected bad-list unit whose firmware is not Newer. CheckFirmwareVersion puts
    /// only Newer and Older units in that list, so in practice the older units qualify.
    /// </summary>
    private bool IsSelectedFWUpdateTargetUnit()
    {
      if (SelectedBadVersion == null)
      {
        return false;
      }
      VersionComparison vc =
        VersionCheckHelper.CheckVersion( SelectedBadVersion.VersionNo );
      if (VersionComparison.Newer == vc)
      {
        return false;
      }
      return true;
    }

    public void VersionMoveNextCmdExecute()
    {
      try
      {
        // Copies the address, mask and gateway of the selected usable IP unit into the shared IP
        // setting object. It uses the IP selection, not the version selection.
        IPSettingDataObj ipData = DataStatic.GetIPSettingDataObj();

        TOAIPCFG tc = SelectedGoodIp;
        if (tc != null)
        {
          ipData.IPAddress = tc.HostAddress;
          ipData.SubnetMask = tc.SubnetMask;
          ipData.DefaultGateway = tc.DefaultGW;
        }
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    private bool CanVersionMoveNextCmdCanExecute()
    {
      return SelectedGoodVersion != null;
    }

    /// <summary>
    /// Attached before BeginFirmwareUpdate so that no notification of the run is missed.
    /// RemoveUpdateHandler detaches the same three handlers.
    /// </summary>
    private void AddUpdateHandler(FirmUpdateManager dm)
    {
      dm.NotifyProgressEvent += OnNotifyUpdateProgress;
      dm.NotifyCompletedEvent += OnNotifyUpdateCompleted;
      dm.NotifyAbortedEvent += OnNotifyAbortedEvent;
    }

    private void RemoveUpdateHandler(FirmUpdateManager dm)
    {
      dm.NotifyProgressEvent -= OnNotifyUpdateProgress;
      dm.NotifyCompletedEvent -= OnNotifyUpdateCompleted;
      dm.NotifyAbortedEvent -= OnNotifyAbortedEvent;
    }

    private void DoFirmwareUpdate(
      IPAddress ipaTarget)
    {
      // A new manager is created for each update run. EndUpdate detaches the handlers from that
      // instance.
      FirmUpdateManager dm = new FirmUpdateManager();
      AddUpdateHandler(dm);
      dm.BeginFirmwareUpdate(ipaTarget);
      TCPIPSettingInfo tisi = null;
      
      //リストから該当機器を抽出
      foreach (var item in BadVersionList)
      {
        if (item.HostAddress.Equals(ipaTarget))
        {
          tisi = item;
          break;
        }
      }
      
      if (tisi != null)
      {
        //該当機器のステータスを表示
        tisi.StatusString = Resources.VER_MES_UPDATE_FIRMWARE;
      }
      ShowProgressDialog(Resources.MES_INFIRMUPDATE);
    }

    private void EndUpdate(FirmUpdateManager dm)
    {
      if (dm != null)
      {
        RemoveUpdateHandler(dm);
      }
      // Querying again clears the version target list, so address lookups can return null until
      // the new results arrive; the callers check for null.
      GetVersionListCmdExecute();
      CloseProgressDialog();
    }

    private void BeginFinalize(IPAddress ipaTarget)
    {
      MessageBox.Show(
        Application.Current.MainWindow,
            Resources.VER_MES_UPDATE_FIRMWARE_COMPLETED,
            MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME,
        MessageBoxButton.OK, MessageBoxImage.Asterisk);
      // The restore starts only after the user dismisses the completion message, because
      // MessageBox.Show blocks.
      SendBackup(ipaTarget);
    }

    private void DoResultVersionConfig(VersionConfig cfgVersion, bool bSuccess)
    {
      try
      {
        if (bSuccess)
        { //バージョンチェック成功
          // A unit already listed at the same address is not added again, so repeated results for
          // one address leave a single entry.
          TCPIPSettingInfo tisi = new TCPIPSettingInfo(cfgVersion.ResultConfig);
          tisi.VersionNo = cfgVersion.VersionNo;
          if (GetInfoFromIPAddress(tisi.HostAddress) == null)
          {
            _VersionTargetList.Add(tisi);
          }
        }
        // The query is removed whether it succeeded or not. The last one to finish rebuilds the
        // version lists and closes the progress dialog.
        _QueryVersionList.Remove(cfgVersion);
        if (_QueryVersionList.Count == 0)
        {
          CheckFirmwareVersion();
          CloseProgressDialog();
        }
      }
      catch (Exception e)
      {
        LoggingHelper.ErrorLog(e);
      }
    }

    /// <summary>
    /// Linear search of the target list. It returns the first entry with an equal address, or null
    /// if there is none.
    /// </summary>
    private TCPIPSettingInfo GetInfoFromIPAddress(IPAddress ipaTarget)
    {
      foreach (var item in _VersionTargetList)
      {
        if (item.HostAddress.Equals(ipaTarget))
        {
          return item;
        }
      }
      return null;
    }

    private void CheckFirmwareVersion()
    {
      var isNewerVer = false;
      _GoodVersionList.Clear();
      _BadVersionList.Clear();
      foreach (var item in _VersionTargetList)
      {
        VersionComparison vc = 
          VersionCheckHelper.CheckVersion(item.VersionNo);
        switch (vc)
        {
          // Supported and any unlisted comparison go to the good list. Newer and Older both go to
          // the bad list, and Newer also sets the flag for the error dialog.
          case VersionComparison.Supported:
          default:
            if (!_GoodVersionList.Contains(item))
            {
              _GoodVersionList.Add(item);
            }
            break;
          case VersionComparison.Newer:
            isNewerVer = true;
            if (!_BadVersionList.Contains(item))
            {
              _BadVersionList.Add(item);
            }
            break;
          case VersionComparison.Older:
            if (!_BadVersionList.Contains(item))
            {
              _BadVersionList.Add(item);
            }
            break;
        }
      }
      // Example: two supported units and one older unit give the unsupported-firmware message. No
      // units at all give the no-device message.
      if (_BadVersionList.Count == 0 && GoodVersionList.Count != 0)
      {
        VersionMessage = Resources.VER_MES_CONTROLLABLE_ALL;
      }
      else if (_BadVersionList.Count != 0)
      {
        VersionMessage = Resources.VER_MES_UNSUPPORTED_FIRMWARE;
      }
      else
      {
        VersionMessage = Resources.NW_MES_NODEVICE;
      }
      RaisePropertyChanged(() => GoodVersionList);
      RaisePropertyChanged(() => BadVersionList);
      // As with the IP list, the first good unit with this model name becomes the initial
      // selection.
      if (_GoodVersionList.Count > 0)
      {
        foreach (var item in _GoodVersionList)
        {
          //モデル"A-5000"検出したらそれを初期選択する。
          if (item.meldariaIPCFG.ModelName == "A-5000")
          {
            SelectedGoodVersion = item;
            break;
          }
        }
      }
      // One error dialog is shown per rebuild, however many units are newer.
      if (isNewerVer == true)
      {
        Network.ShowFirmwareVersionErrorMessageDlg(ConnectingCommStatus.NewerVersion);
      }
      FirmUpdateCommnad.RaiseCanExecuteChanged();
      VersionNextCommnad.RaiseCanExecuteChanged();
    }

    private void DoBackup(
      TCPIPSettingInfo tisi)
    {
      // The backup file version is derived from the unit's firmware version, but only the address
      // is passed on to BeginBackup.
      uint nFileVerBackup =
        DataConst.GetSupportedFileVersion(tisi.VersionNo);
      BeginBackup(tisi.HostAddress, nFileVerBackup);
      ShowProgressDialog(Resources.MES_INBACKUP);
    }

    private void AddBackupHandler(TcpNetworkManager tnm)
    {
      // Wires the read chain to the manager's events. RemoveBackupHandler must detach exactly
      // these, or a later send chain on the same instance would also trigger them.
      tnm.NotifyReceiveBackupProgressState
        += OnNotifyBackupReceiveProgressState;
      tnm.NotifyFTPBackupReceiveComplete
        += OnNotifyBackupReceiveCompleted;
      tnm.NotifyCurrentBackupReceiveComplete
        += OnNotifyCurrentBackupReceiveCompleted;
      tnm.NotifyConnectEditPort
        += OnNotifyBackupReceiveConnected;
      tnm.NotifyDisconnectEditPort
        += OnNotifyBackupReceiveDisconnected;
      tnm.NotifyCloseEditPort
        += OnNotifyBackupReceiveClosed;
    }

    private void RemoveBackupHandler(TcpNetworkManager tnm)
    {
      tnm.NotifyReceiveBackupProgressState
        -= OnNotifyBackupReceiveProgressState;
      tnm.NotifyFTPBackupReceiveComplete
        -= OnNotifyBackupReceiveCompleted;
      tnm.NotifyCurrentBackupReceiveComplete
        -= OnNotifyCurrentBackupReceiveCompleted;
      tnm.NotifyConnectEditPort
        -= OnNotifyBackupReceiveConnected;
      tnm.NotifyDisconnectEditPort
        -= OnNotifyBackupReceiveDisconnected;
      tnm.NotifyCloseEditPort
        -= OnNotifyBackupReceiveClosed;
    }

    private void BeginBackup(
      IPAddress ipaTarget,
      uint nFileVersion)
    {
      // Handlers are attached before Prepare and BeginOpenEditPort, so the connect notification
      // finds a listener.
      TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
      AddBackupHandler(tnm);
      tnm.Prepare(ipaTarget);
      tnm.BeginOpenEditPort();
      TCPIPSettingInfo tisi = GetInfoFromIPAddress(ipaTarget);
      if (tisi != null)
      {
        tisi.StatusString = Resources.MES_INBACKUP;
      }
    }

    /// <summary>
    /// Runs after a complete backup read. It detaches the read handlers and calls SetData on every
    /// sync item except the main unit entry. It then writes and saves the document through a save
    /// dialog and starts the firmware update on the same address.
    /// </summary>
    private void EndBackup(DataEditManager ds)
    {
      TCPIPSettingInfo tisi = GetInfoFromIPAddress(ds.TargetIPAddress);
      if (tisi != null)
      {
        tisi.StatusString = string.Empty;
      }
      RemoveBackupHandler(TcpNetworkManager.GetInstance());
      CloseProgressDialog();
      foreach (var item in DataDynamic.Instance.SyncDataList)
      {
        if (item.SynItem != SyncItem.MainUnit)
        {
          item.SetData();
        }
      }
      A5000Document adoc = A5000Document.GetDocument();
      adoc.CurrentDataWriteToWorkArea();
      adoc.CorrespondOldVersionData();
      adoc.FileSaveWithDialog();
      MessageBox.Show(
        Application.Current.MainWindow,
            Resources.VER_MES_COMPLETE_BACKUP_GONEXT,
            Resources.VER_BACKUP_DATA,
        MessageBoxButton.OK, MessageBoxImage.Asterisk);
      // The backup connection is terminated before DoFirmwareUpdate starts its separate
      // FirmUpdateManager.
      TcpNetworkManager.GetInstance().Terminate();
      DoFirmwareUpdate(ds.TargetIPAddress);
    }

    /// <summary>
    /// Stops without saving or updating. The caller has already set the status text.
    /// </summary>
    private void AbortBackup(DataEditManager ds)
    {
      RemoveBackupHandler(TcpNetworkManager.GetInstance());
      CloseProgressDialog();
    }

    private void SendBackup(
      IPAddress ipaTarget)
    {
      BeginSendBackup(ipaTarget);
      ShowProgressDialog(Resources.MES_SENDING);
    }
    /// <summary>
    /// Subscribes the send handlers to the same manager events the read chain uses. The read
    /// handlers must already be gone, as EndBackup ensures, or both chains would react to each
    /// event.
    /// </summary>
    private void AddSendBackupHandler(TcpNetworkManager tnm)
    {
      tnm.NotifyReceiveBackupProgressState
        += OnNotifyBackupSendProgressState;
      tnm.NotifyFTPBackupReceiveComplete
        += OnNotifyBackupSendCompleted;
      tnm.NotifyCurrentBackupReceiveComplete
        += OnNotifyCurrentBackupSendCompleted;
      tnm.NotifyConnectEditPort
        += OnNotifyBackupSendConnected;
      tnm.NotifyDisconnectEditPort
        += OnNotifyBackupSendDisconnected;
      tnm.NotifyCloseEditPort
        += OnNotifyBackupSendClosed;
    }

    private void RemoveSendBackupHandler(TcpNetworkManager tnm)
    {
      tnm.NotifyReceiveBackupProgressState
        -= OnNotifyBackupSendProgressState;
      tnm.NotifyFTPBackupReceiveComplete
        -= OnNotifyBackupSendCompleted;
      tnm.NotifyCurrentBackupReceiveComplete
        -= OnNotifyCurrentBackupSendCompleted;
      tnm.NotifyConnectEditPort
        -= OnNotifyBackupSendConnected;
      tnm.NotifyDisconnectEditPort
        -= OnNotifyBackupSendDisconnected;
      tnm.NotifyCloseEditPort
        -= OnNotifyBackupSendClosed;
    }

    private void BeginSendBackup(
      IPAddress ipaTarget)
    {
      // Same order as BeginBackup: handlers first, then Prepare and opening the edit port.
      TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
      AddSendBackupHandler(tnm);
      tnm.Prepare(ipaTarget);
      tnm.BeginOpenEditPort();
      TCPIPSettingInfo tisi = GetInfoFromIPAddress(ipaTarget);
      if (tisi != null)
      {
        tisi.StatusString = Resources.MES_SENDING;
      }
    }

    /// <summary>
    /// Ends the restore by clearing the status, detaching the handlers, closing the dialog and
    /// terminating the connection. No message is shown.
    /// </summary>
    private void EndSendBackup(DataEditManager ds)
    {
      TCPIPSettingInfo tisi = GetInfoFromIPAddress(ds.TargetIPAddress);
      if (tisi != null)
      {
        tisi.StatusString = string.Empty;
      }
      RemoveSendBackupHandler(TcpNetworkManager.GetInstance());
      CloseProgressDialog();
      TcpNetworkManager.GetInstance().Terminate();
    }

    /// <summary>
    /// Stops the restore without terminating the manager. The closed-port handler has already
    /// marked the unit as not replying.
    /// </summary>
    private void AbortSendBackup(DataEditManager ds)
    {
      RemoveSendBackupHandler(TcpNetworkManager.GetInstance());
      CloseProgressDialog();
    }
    #endregion
  }
}
