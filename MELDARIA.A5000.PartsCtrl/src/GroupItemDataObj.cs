using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// One entry of the group selection list: a group number.
    /// </summary>
    public class GroupItemDataObj : DataModelBase
    {
        public GroupItemDataObj(int nGroupingNo)
        {
            GroupingNo = nGroupingNo;
        }

        public int GroupingNo { get; private set; }
    }
}
