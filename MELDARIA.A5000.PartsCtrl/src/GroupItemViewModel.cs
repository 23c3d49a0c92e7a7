using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// View model of one entry of the group selection list.
    /// </summary>
    public class GroupItemViewModel : DataViewModelBase
    {
        public GroupItemViewModel(GroupItemDataObj objData)
            : base(objData)
        {
        }

        public GroupItemDataObj DataObj
        {
            get
            {
                return _data as GroupItemDataObj;
            }
        }
    }
}
