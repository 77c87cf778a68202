using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelneLix
{
    /// <summary>
    /// Hides the check box of a single tree node. On Windows the node's state image is cleared with
    /// TVM_SETITEM, which is what draws the box; Mono's TreeView has no such message and no
    /// per-node state image, so there the node keeps its box and nothing is sent.
    /// </summary>
    public static class TreeViewExtensions
    {
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVM_SETITEM = 0x1100 + 63;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        public static void HideCheckBox(TreeNode node)
        {
            // Called on every paint of a root node, so it only sends the one message; a state of 0
            // under the state-image mask means "no check box image".
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || node.TreeView == null)
                return;
            TVITEM item = new TVITEM();
            item.mask = TVIF_STATE;
            item.hItem = node.Handle;
            item.stateMask = TVIS_STATEIMAGEMASK;
            item.state = 0;
            SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
        }
    }
}
