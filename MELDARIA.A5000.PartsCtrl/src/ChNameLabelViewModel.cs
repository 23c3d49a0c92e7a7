/*
 * Backs a channel name label. It shows the name held in the base's data object, colors the label
 * by channel kind and writes name edits back into that data object. Edits made through an instance
 * that is not a clone are also registered for the channel with the shared DataStatic instance,
 * while a clone changes only its own data object. Its box members describe an inert box: it is not
 * protected, its type is BoxType.NONE, and it has no select command, paste check, serializer or
 * paste action.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    public class ChNameLabelViewModel : ChNameViewModelBase, IBoxViewModel
    {
        public ChNameLabelViewModel(ChannelInfo nChInfo, bool bClone)
            :base(nChInfo, bClone)
        {
            try
            {
                // Kept here as well as passed to the base because the NameText setter reads it to
                // decide whether to publish the edit through DataStatic.
                IsClone = bClone;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public Brush ChKindBrush 
        { 
            get 
            {
                return ColorAttribute.GetChKindColorAttribute(ChInfo.ChKind);
            }
        }
        
        public override string NameText
        {
            get
            {
                return DataObj.NameText;
            }
            set
            {
                DataObj.NameText = value;
                OnPropertyChanged("NameText");

                if (!IsClone)
                {
                    DataStatic.Instance.SetChNameObj(ChInfo, DataObj);
                }
            }
		}

        private bool IsClone { get; set; }

        public override bool IsEnabledCtrl
        {
            get
            {
                return base.IsEnabledCtrl;
            }
        }

        #region IBoxViewModel メンバ

        public bool IsProtected
        {
            get { return false; }
        }

        public ICommand BoxSelectCmd
        {
            get { return null; }
        }

        public BoxType BoxType
        {
            get { return BoxType.NONE; }
        }

        public Func<IDataObject, bool> IsEnablePasteFunc
        {
            get { return null;  }
        }

        public Func<object> SerializeDataFunc
        {
            get  { return null;  }
        }

        public Action<object> PasteDataAction
        {
            get  { return null; }
        }
        

        #endregion

    }
}
