/*
 * Top-level view model for the compressor/leveler screen of one channel. It names the view from
 * the channel number and lazily creates the control and panel view models, which share the same
 * CompDataObj. It also exposes its BoxEntity through ISubViewModel.
 */
using System;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompLevelerViewModel : SPViewModelBase, IContentsViewModel, ISubViewModel, IDisposable
    {
        #region Constructers

        public CompLevelerViewModel(CompDataObj objData)
            : base(objData)
        {
        }

        #endregion

        #region Properties

        public override string ViewName
        {
            get
            {
                // For example, a channel number of 3 gives "COMP 3".
                return "COMP " + BoxEntity.ChInfo.ChNo.ToString();
            }
        }

        CompDataObj DataObj { get { return _data as CompDataObj; } }

        #endregion

        #region ViewModels

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public CompLevelerCtrlViewModel CtrlViewModel
        {
            get
            {
                if (_CtrlViewModel == null)
                {
                    _CtrlViewModel = new CompLevelerCtrlViewModel(DataObj);
                }
                return _CtrlViewModel;
            }
        }

        private CompLevelerCtrlViewModel _CtrlViewModel;

        public CompLevelerPanelViewModel PanelViewModel
        {
            get
            {
                if (_PanelViewModel == null)
                {
                    _PanelViewModel = new CompLevelerPanelViewModel(DataObj);
                }
                return _PanelViewModel;
            }
        }

        private CompLevelerPanelViewModel _PanelViewModel;

        #endregion

        #region ISubViewModel members

        /// <summary>
        /// Explicit interface implementation that forwards to the BoxEntity member already on this
        /// object.
        /// </summary>
        BoxEntity ISubViewModel.BoxEntity
        {
            get
            {
                return BoxEntity;
            }
        }

        #endregion
    }
}
