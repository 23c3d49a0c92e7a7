using System;
using System.Collections.Generic;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// PEQ, GATE, COMP, FBS 및 Meter 등에 사용된 View Model들을 생성합니다. 
    /// 
    /// MainWindow-Flow가 IPluginMainViewManager 인터페이스에만 의존하여 MainWindow-Flow에 추가되는 Plugin의 ViewManager가 Assembly를 참조하지 않게끔 하기 위해서 SPViewManager와 SPVViewAssistant 클래스 분리
    /// (SPViewAssistant = IPluginMainViewManager 인터페이스에 의존하는 ViewModel 생성 담당)
    /// </summary>
    public class SPVViewAssistant
    {
        /// <summary>SPViewManager들의 Dictionary</summary>
        private Dictionary<BoxType, List<ISPViewManager>> _SPVManagersDictionary
            = new Dictionary<BoxType, List<ISPViewManager>>();

        /// <summary>생성자</summary>
        public SPVViewAssistant(A5000Unit unit)
        {
            try
            {
                Unit = unit;

                //1. TargetBox 변경 이벤트 핸들러 등록
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += TargetBoxManager_NotifyTargetBoxChangedEvent;

                //2. 객체 이벤트 핸들러 등록
                //2-1. Level Meter 선택 이벤트 핸들러 등록
                //2-2. TargetBox 변경 이벤트 핸들러 등록
                foreach (var box in BoxEntity.BoxEntityEnumeration())
                {
                    var objActive = DataDynamic.Instance.GetActiveDataObj(box);

                    if (objActive != null)
                    {
                        // Meter boxes feed their selection too: TargetBoxManager keeps it apart
                        // as the active meter, and the main window opens the level monitor.
                        objActive.NotifyBoxSelectEvent
                            += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;

                        TargetBoxManager.Instance.NotifyTargetBoxChangedEvent
                            += objActive._NotifyTargetBoxChangedEventHandler;
                    }
                }

                // The managers have to exist before the getter below is used and before
                // InitializeTargetBox fires the first change event.
                CreateSPVManagers();
                Func<BoxEntity, ISPViewManager> funcSPViewGetter = 
                    entBox => GetSPVManager(entBox.ChInfo, entBox.BoxType);
                // Both view managers find their content through this delegate, so they always
                // resolve against the current dictionary.
                ContentsViewManager = new ContentsViewManager(funcSPViewGetter);
                SubViewManager = new SubViewManager(funcSPViewGetter);

                //3. 최초 열려있는 Gate Data Obj 초기화
                TargetBoxManager.Instance.InitializeTargetBox();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        //=== GATE/COMP/PEQ/FBS ViewManager Getter
        /// <summary>ContentsView Manager</summary>
        public ContentsViewManager ContentsViewManager { get; private set; }
        /// <summary>SubView Manager</summary>
        public SubViewManager SubViewManager { get; private set; }
        /// <summary>유닛 객체</summary>
        private A5000Unit Unit { get; set; }
        /// <summary>TargetBox 변경 시 연동</summary>
        private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
        {
            try
            {
                // Meters and events that do not ask to open a view leave the sub view unchanged.
                if (e.ActiveBox != null && e.OpenView &&
                    !e.ActiveBox.IsMeter)
                {
                    SubViewManager.ChangeContents(e.ActiveBox);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>SPViewManager 객체들을 생성합니다.</summary>
        private void CreateSPVManagers()
        {
            // Clearing first lets a rebuild start from scratch, but the Meter16 Add below throws
            // if that key already exists.
            _SPVManagersDictionary.Clear();

            foreach (BoxType nBoxType in DataConst.DataParamBoxTypeEnumeration())
            {
                var listManager = new List<ISPViewManager>();

                //Data Param
                var listData = Unit.GetCurrentDataObjCollection(nBoxType);

                foreach (var objData in listData)
                {
                    // A type that no case covers, and Mute when the gate check fails, leaves null
                    // in the list, so lookups must skip null entries.
                    ISPViewManager manager = null;

                    switch (nBoxType)
                    {
                        case BoxType.IN_FILTER:
                        case BoxType.OUT_FILTER:
                            manager = new PEQCtrlManager(objData as PEQChnlDataObj);
                            break;
                        case BoxType.COMP:
                            manager = new CompCtrlManager(objData as CompDataObj);
                            break;
                        case BoxType.GATE:
                            manager = new GateCtrlManager(objData as GateDataObj);
                            break;
                        case BoxType.FBS:
                            manager = new FBSCtrlManager(objData as FBSChnlDataObj);
                            break;
                        case BoxType.SP_FILTER:
                            manager = new SPEQCtrlManager(objData as SPEQChnlDataObj);
                            break;
                        case BoxType.MUTE:
                            // Mute needs a gate object; the first gate is used, and the mute
                            // manager is created only when a gate exists.
                            var listGate = Unit.GetCurrentDataObjCollection(BoxType.GATE);

                            if (listGate.Count > 0)
                            {
                                manager = new MuteCtrlManager(
                                    objData as MuteDataObj,
                                    listGate[0] as GateDataObj);
                            }
                            break;
                        case BoxType.MASTER_VOLUME:
                        case BoxType.VOLUME:
                            manager = new VolumeCtrlManager(objData as VolumeDataObj);
                            break;
                    }

                    // One entry is added per data object, even a null one, so the list stays the
                    // same length as the data collection.
                    listManager.Add(manager);
                }

                //=== ViewManagerDictionary에 저장
                if (_SPVManagersDictionary.ContainsKey(nBoxType))
                {
                    // Two BoxTypes from the enumeration can share a key here, so their managers
                    // are merged into one list.
                    _SPVManagersDictionary[nBoxType].AddRange(listManager);
                }
                else
                {
                    _SPVManagersDictionary.Add(nBoxType, listManager);
                }
            }

            //Meter
            {
                // Every meter manager goes under Meter16, including those for Meter8 boxes, so
                // meter lookups must use the Meter16 key.
                var listMeterManager = new List<ISPViewManager>();

                foreach (var entBox in BoxEntity.MeterBoxEntityEnumeration())
                {
                    listMeterManager.Add(new MeterCtrlManager(entBox));
                }

                _SPVManagersDictionary.Add(BoxType.METER, listMeterManager);
            }
        }

        #region View Model Finder
        //※총 5회에 걸쳐서 View Model Getter를 호출하는데
        //이때 매번 loop를 돈다. View 객체가 많아지면 속도가 느려질 듯 하여
        //dictionary에 boxtype을 키로 하는 collection을 가져오도록 했다. 

        /// <summary>BoxView Model을 반환합니다.</summary>
        public IBoxViewModel GetSPVBoxViewModel(ChannelInfo nChInfo, BoxType nBoxType)
        {
            var listManager = GetSPVManagerList(nBoxType);

            if (listManager != null)
            {
                foreach (var managerBase in listManager)
                {
                    var manager = managerBase;

                    // Mute matches on ChKind only; one MuteCtrlManager serves channels 0 to 3
                    // through four separate models.
                    if (nBoxType == BoxType.MUTE)
                    {
                        //Mute의 경우 Manager 객체가 하나이긴 하나
                        //내부적으로 하나의 객체가 하위에 3개의 객체를 보유하고 있기 때문에
                        //그 상황에 대한 처리
                        if (manager != null && manager.ChKind == nChInfo.ChKind &&
                            manager is MuteCtrlManager)
                        {
                            switch (nChInfo.Channel)
                            {
                                case 0:
                                    return manager.BoxViewModel;
                                case 1:
                                    return ((MuteCtrlManager)manager).BoxViewModel1;
                                case 2:
                                    return ((MuteCtrlManager)manager).BoxViewModel2;
                                case 3:
                                    return ((MuteCtrlManager)manager).BoxViewModel3;
                                // Any channel outside 1 to 3 falls back to the base model, the
                                // same one used for channel 0.
                                default:
                                    return manager.BoxViewModel;
                            }
                        }
                    }
                    else if (manager != null &&
                        manager.ChKind == nChInfo.ChKind && 
                        manager.Channel == nChInfo.Channel)
                    {
                        return manager.BoxViewModel;
                    }
                }
            }

            return null;
        }
        /// <summary>SPViewManager를 반환합니다.</summary>
        public ISPViewManager GetSPVManager(ChannelInfo nChInfo, BoxType nBoxType)
        {
            var listManager = GetSPVManagerList(nBoxType);

            if (listManager != null)
            {
                foreach (var managerBase in listManager)
                {
                    var manager = managerBase;

                    // The first match on ChKind and Channel wins, so a duplicate channel in one
                    // list hides every later one.
                    if (manager != null && manager.ChKind == nChInfo.ChKind &&
                        manager.Channel == nChInfo.Channel)
                    {
                        return manager;
                    }
                }
            }

            return null;
        }

        /// <summary>SPViewManagerList를 반환합니다.</summary>
        private List<ISPViewManager> GetSPVManagerList(BoxType nBoxType)
        {
            // An unknown BoxType returns null rather than throwing, and both callers then return
            // null.
            return _SPVManagersDictionary.ContainsKey(nBoxType)
                ? _SPVManagersDictionary[nBoxType] 
                : null;
        }
        #endregion
    }
}
