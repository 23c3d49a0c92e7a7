/*
 * Abstract view-model base that shows a channel's editable name, with read-only display text for
 * the channel kind and number. The name data object comes from the DataStatic singleton in the
 * base constructor call, before ChInfo is assigned. It is then reached through the base field
 * _data, cast to NameDataObj. Name edits go straight through to that object.
 */
using System;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data.Properties;

namespace MELDARIA.A5000.Data
{
    public abstract class ChNameViewModelBase : DataViewModelBase
    {
        /// <summary>
        /// bClone is only forwarded to GetChNameObj with nChInfo. That call runs in the base
        /// initializer, outside the try block, so exceptions from it are not logged here.
        /// </summary>
        protected ChNameViewModelBase(ChannelInfo nChInfo, bool bClone)
            : base(DataStatic.Instance.GetChNameObj(nChInfo,bClone)){
                    try
                    {
                        this.ChInfo = nChInfo;
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.ErrorLog(ex);
                        throw ex;
                    }
        }

        public ChannelInfo ChInfo{
            get;
            private set;
        }

        public bool IsStereo
        {
            get
            {
                return DataConst.IsStereoChKind(ChInfo.ChKind);
            }
        }

        public NameDataObj DataObj{
            get{
                // The cast yields null if the base data object is not a NameDataObj, and NameText
                // would then throw NullReferenceException.
                return _data as NameDataObj;
            }
        }

        public virtual string NameText{
            get{
                return DataObj.NameText;
            }
            set{
                DataObj.NameText = value;
            }
        }

        public string ChKindText
        {
            get
            {
                // Per M864DStringHelper this gives "Mono In", "Mono Out" or an empty string.
                return M864DStringHelper.GetChKindString(ChInfo.ChKind);
            }
        }

        public string ChNoText
        {
            get
            {
                return M864DStringHelper.GetChNoString(ChInfo);
            }
        }

        public virtual bool IsEnabledCtrl{
            get{
                return true;
            }
        }

        /// <summary>
        /// Raises a change notice for IsEnabledCtrl so bindings read it again. Exceptions are
        /// logged and swallowed.
        /// </summary>
        private void DataStatic_SecuritySettingChanged(object sender, EventArgs e){
            try{
                this.OnPropertyChanged("IsEnabledCtrl");
            }
            catch(Exception ex){
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
