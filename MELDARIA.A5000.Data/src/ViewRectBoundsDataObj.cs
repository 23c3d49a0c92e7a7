/*
 * Serializable window position and size for one managed view kind, saved to app settings. The
 * public constructor starts from the kind's default rectangle, and the public setters let stored
 * values overwrite those defaults.
 */
using System;
using System.Drawing;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 画面の位置・サイズ（AppSettingsに保存する）
    /// </summary>
    [Serializable]
    public class ViewRectBoundsDataObj
    {
        /// <summary>
        /// XmlSerializer用
        /// </summary>
        private ViewRectBoundsDataObj()
        {
        }

        public ViewRectBoundsDataObj(ManagedViewKind nViewKind)
        {
            this.ViewKind = nViewKind;
            // Every new entry starts at the origin, because each default rectangle has a left and
            // top of 0.
            Rectangle rcInit = GetInitRect(nViewKind);
            this.Left = rcInit.Left;
            this.Top = rcInit.Top;
            this.Width = rcInit.Width;
            this.Height = rcInit.Height;
        }

        public ManagedViewKind ViewKind { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// 画面ごとの初期位置・サイズ
        /// </summary>
        public static Rectangle GetInitRect(ManagedViewKind nViewKind)
        {
            // The main window is 1024×768 and the maintenance window 800×600. Contents,
            // LevelMonitor and any other kind fall through to 640×480.
            switch (nViewKind)
            {
                case ManagedViewKind.MainWindow:
                    return new Rectangle(0, 0, 1024, 768);
                case ManagedViewKind.MaintenanceWindow:
                    return new Rectangle(0, 0, 800, 600);
                case ManagedViewKind.Contents:
                case ManagedViewKind.LevelMonitor:
                default:
                    return new Rectangle(0, 0, 640, 480);
            }
        }
    }
}
