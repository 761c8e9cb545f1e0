// Stand-in for a DockPanelSuite theme package (ThemeVS2015 and the others are not served). DockPanelSuite 3.1.1
// shows no content under its built-in placeholder theme, so this theme takes over the placeholder's plain parts
// (no drawn tabs or captions) and keeps both panes in view: the auto-hide strip takes no room, and since Mono cuts
// no hole in the DockPanel for an MDI document area, documents are docked windows (DocumentStyle.DockingWindow).
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ArtikelEtikett.Stubs
{
    internal class PlainDockTheme : ThemeBase, DockPanelExtender.IAutoHideStripFactory
    {
        public PlainDockTheme()
        {
            using (DockPanel panel = new DockPanel())
            {
                DockPanelExtender plain = panel.Theme.Extender;
                Extender.AutoHideStripFactory = this;
                Extender.AutoHideWindowFactory = plain.AutoHideWindowFactory;
                Extender.DockIndicatorFactory = plain.DockIndicatorFactory;
                Extender.DockOutlineFactory = plain.DockOutlineFactory;
                Extender.DockPaneCaptionFactory = plain.DockPaneCaptionFactory;
                Extender.DockPaneFactory = plain.DockPaneFactory;
                Extender.DockPaneSplitterControlFactory = plain.DockPaneSplitterControlFactory;
                Extender.DockPaneStripFactory = plain.DockPaneStripFactory;
                Extender.DockWindowFactory = plain.DockWindowFactory;
                Extender.FloatWindowFactory = plain.FloatWindowFactory;
                Extender.PaneIndicatorFactory = plain.PaneIndicatorFactory;
                Extender.PanelIndicatorFactory = plain.PanelIndicatorFactory;
                Extender.WindowSplitterControlFactory = plain.WindowSplitterControlFactory;
            }
        }

        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
        {
            panel.DocumentStyle = DocumentStyle.DockingWindow;
            return new PlainAutoHideStrip(panel);
        }

        private class PlainAutoHideStrip : AutoHideStripBase
        {
            public PlainAutoHideStrip(DockPanel panel) : base(panel)
            {
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                return null;
            }

            protected override int MeasureHeight()
            {
                return 0;
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                base.SetBoundsCore(x, y, 0, 0, specified);
            }
        }
    }
}
