// Stand-in for a DockPanelSuite theme package (ThemeVS2015 and the others are not served). DockPanelSuite 3.1.1
// shows no content under its built-in placeholder theme, so this theme takes over the placeholder's plain parts:
// the panes show their content, with no drawn tabs or captions.
using WeifenLuo.WinFormsUI.Docking;

namespace ArtikelEtikett.Stubs
{
    internal class PlainDockTheme : ThemeBase
    {
        public PlainDockTheme()
        {
            using (DockPanel panel = new DockPanel())
            {
                DockPanelExtender plain = panel.Theme.Extender;
                Extender.AutoHideStripFactory = plain.AutoHideStripFactory;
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
    }
}
