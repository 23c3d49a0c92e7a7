/*
 * String keys naming a window-action message and a show-progress message.
 */
using System;

namespace MELDARIA.A5000.Network
{
    // ネットワーク定数クラス
    class Constant
    {
        public const String MESSAGE_KEY_WINDOW_ACTION = "WindowAction";
        public const String MESSAGE_KEY_SHOW_PROGRESS = "ShowProgress";
    }
}
