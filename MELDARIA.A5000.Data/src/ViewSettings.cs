/*
 * Returns saved view state and window bounds for a view kind from AppSettings, checking the bounds
 * against the current monitor layout before handing them out. ViewSettings is a single instance
 * created on first access. Its lookups scan AppSettings lists and return the first entry matching
 * the kind, or null if none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 画面の状態・位置を取得するクラス(シングルトン)
    /// </summary>
    public class ViewSettings
    {
        private static ViewSettings _Instance = null;

        /// <summary>
        /// シングルトンにする
        /// </summary>
        private ViewSettings()
        {

        }

        public static ViewSettings Instance
        {
            get
            {
                if (ViewSettings._Instance == null)
                {
                    ViewSettings._Instance = new ViewSettings();
                }

                return ViewSettings._Instance;
            }
        }

        /// <summary>
        /// 画面の状態を取得する
        /// </summary>
        /// <param name="nViewKind"></param>
        /// <returns></returns>
        public ViewStateDataObj GetViewStateData(ManagedViewKind nViewKind)
        {
            List<ViewStateDataObj> dataList = AppSettings.GetInstance().ViewStateList;

            // Linear scan, so if a kind appears more than once, the first match is returned.
            foreach (ViewStateDataObj data in dataList)
            {
                if(data.ViewKind == nViewKind)
                {
                    return data;
                }
            }

            return null;
        }

        public ViewRectBoundsDataObj GetViewRectData(ManagedViewKind nViewKind)
        {
            List<ViewRectBoundsDataObj> dataList = AppSettings.GetInstance().ViewRectList;

            foreach (ViewRectBoundsDataObj data in dataList)
            {
                // The stored entry itself is corrected and returned, so any repair also changes
                // the object kept in AppSettings.
                if (data.ViewKind == nViewKind)
                {
                    //AppSettingsから取得する場合はここでデータの妥当性のチェックを行い、万が一異常な値が入っていたら自動で初期化する
                    return ValidateViewRectBounds(data);
                }
            }

            return null;
        }

        /// <summary>
        /// 取得したRect値が異常だったら自動的に修復して返す。
        /// </summary>
        /// <param name="objData"></param>
        /// <returns></returns>
        private ViewRectBoundsDataObj ValidateViewRectBounds(ViewRectBoundsDataObj objData)
        {
            // Worked case with one 1920x1080 monitor at the origin: the margined area spans X 10
            // to 1910 and Y -10 to 1070, which is 1900 wide and 1080 high.
            Rectangle ScreenRect = this.GetTotalBound();
            int nWidthMargin = 10;
            Rectangle ScreenRectMargined = new Rectangle(ScreenRect.Left + nWidthMargin, ScreenRect.Top - nWidthMargin, ScreenRect.Width - nWidthMargin * 2, ScreenRect.Height);

            Point LeftTopPosition = new Point(objData.Left, objData.Top);
            Point RightTopPosition = new Point(objData.Left + objData.Width, objData.Top);

            // A window is moved only when both of its top corners lie outside. For example, Left
            // -500 with Width 400 puts the corners at X -500 and -100, so the window goes to the
            // primary working area's top-left. A window with one top corner inside is left where
            // it is.
            if (ScreenRectMargined.Contains(LeftTopPosition) == false && ScreenRectMargined.Contains(RightTopPosition) == false)
            {
                //位置が異常だったら画面左上に移動。
                objData.Left = Screen.PrimaryScreen.WorkingArea.Left;
                objData.Top = Screen.PrimaryScreen.WorkingArea.Top;
                
            }

            //Widthが異常だったら初期値を代入。
            if (objData.Width < 30 || objData.Width > ScreenRectMargined.Width)
            {
                // With the area above, a width under 30 or over 1900 is replaced by the view
                // kind's initial width.
                objData.Width = ViewRectBoundsDataObj.GetInitRect(objData.ViewKind).Width;
            }

            //Heightが異常だったら初期値を代入。
            if (objData.Height < 30 || objData.Height > ScreenRectMargined.Height)
            {
                // Height is checked against the margined area's height, which equals the full
                // height of the combined screen area.
                objData.Height = ViewRectBoundsDataObj.GetInitRect(objData.ViewKind).Height;
            }

            return objData;
        }


        /// <summary>
        /// Builds the union of all monitor bounds. The extremes start at 0, so the result always
        /// contains the origin. For example, a 1920x1080 monitor at 0,0 and a 1280x1024 monitor at
        /// -1280,0 give X -1280, Y 0, 3200 wide by 1080 high.
        /// </summary>
        private System.Drawing.Rectangle GetTotalBound()
        {
            int nLeft = 0, nRight = 0, nTop = 0, nBottom = 0;

            foreach (System.Windows.Forms.Screen scr in System.Windows.Forms.Screen.AllScreens)
            {
                int isLeft = scr.Bounds.X;
                int isRight = (scr.Bounds.X + scr.Bounds.Width);
                int isTop = scr.Bounds.Y;
                int isBottom = (scr.Bounds.Y + scr.Bounds.Height);

                if (isLeft < nLeft)
                {
                    nLeft = isLeft;
                }

                if (isTop < nTop)
                {
                    nTop = isTop;
                }

                if (nRight < isRight)
                {
                    nRight = isRight;
                }

                if (nBottom < isBottom)
                {
                    nBottom = isBottom;
                }
            }//全てのディスプレイ

            return new Rectangle(nLeft, nTop, nRight - nLeft, nBottom - nTop);
        }
    }

}
