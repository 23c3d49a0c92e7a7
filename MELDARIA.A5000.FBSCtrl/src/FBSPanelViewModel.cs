/*
 * Panel view model for one FBS filter point, adding a guard flag to the EQ point panel. Whether
 * the point has an FBS filter, whether the guard can be edited, and the guard's display text are
 * all derived from the point data on each read. The change handler maps data property names to
 * these derived properties so bindings refresh. GetIsGuardText is static so that table rows can
 * apply the same text rule.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using System.Windows;
using MELDARIA.UsabilityHelper;
using System.ComponentModel;
using MELDARIA.A5000.EQCtrl;
using System.Windows.Controls;
using MELDARIA.A5000.EQCtrl.Properties;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSPanelViewModel : EQPanelViewModel
    {

        public FBSPanelViewModel(FBSPointDataObj objData)
            : base(objData)
        {
        }

        FBSPointDataObj DataObj
        {
            get { return _data as FBSPointDataObj; }
        }

        /// <summary>
        /// FBSフィルター有無
        /// </summary>
        public bool IsFilterEnable
        {
            get
            {
                if (DataObj.HasParameterFBSFilterPoint) return true;
                return false;
            }
        }

        /// <summary>
        /// Guard
        /// </summary>
        public bool IsGuard
        {
            get { return DataObj.IsGuard; }
            set
            {
                DataObj.IsGuard = value;
            }
        }
        public string IsGuardText
        {
            get
            {
                // Points without an FBS filter parameter show "---" instead of a guard value.
                if (!IsFilterEnable) return "---";
                return GetIsGuardText(DataObj);
            }
        }


        /// <summary>
        /// Editable only when the channel is not protected, the point has an FBS filter and dynamic
        /// mode is on; if any one of these is missing, the result is false.
        /// </summary>
        public bool IsGuardChangeable
        {
            get
            {
                if (DataObj.IsProtected) return false;
               
                if ((IsFilterEnable) && (DataObj.IsDynamicModeOn)) return true;
                return false;
            }
        }


        /// <summary>
        /// Returns a constant false, so any binding to it sees the point as not changeable.
        /// </summary>
        public bool IsChangeable
        {
            get { return false; }
        }


        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "HasParameterFBSFilterPoint")
                {
                    OnPropertyChanged("IsFilterEnable");
                }

                if (e.PropertyName == "IsGuard" || e.PropertyName == "HasParameterFBSFilterPoint" || e.PropertyName == "IsDynamicModeOn")
                {
                    OnPropertyChanged("IsGuardText");
                    OnPropertyChanged("IsGuardChangeable");
                    OnPropertyChanged("IsChangeable");
                }

                // IsProtected does not affect the guard text, so it raises only the two
                // editability properties.
                if (e.PropertyName == "IsProtected")
                {
                    OnPropertyChanged("IsGuardChangeable");
                    OnPropertyChanged("IsChangeable");
                }   
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }

        /// <summary>
        /// IsGuardテキスト取得
        /// </summary>
        /// <param name="objData"></param>
        /// <returns></returns>
        public static string GetIsGuardText(EQPointDataObj objData)
        {
            // Returns an empty string for data that is not an FBSPointDataObj, the blank-line
            // resource for a Thru filter, and otherwise Yes or No from IsGuard.
            FBSPointDataObj fbsPointObj = objData as FBSPointDataObj;

            if (fbsPointObj == null) return string.Empty;

            if (fbsPointObj.FilterKind == FILTERKIND.Thru) return Resources.IDS_BLANK_LINE;
            return ((fbsPointObj.IsGuard) ? "Yes" : "No");
        }
    }
}
