using ELVABEX;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What the scene files placed beside the game's jobs: the link buttons, and the helpers on
    /// cameras, scenery, menus and the loading screen that run from their own Start and Update.
    /// </summary>
    internal static class SceneHelpers
    {
        /// <summary>
        /// The address the scene's link button held is not known; this one stands for it.
        /// </summary>
        const string NewsLink = "https://example.com/news";

        /// <summary>
        /// The community buttons of a screen that has the GuiController.
        /// </summary>
        public static void Links(GuiController gui, Transform parent)
        {
            Make.Button("Youtube", parent, gui.OpenYoutube);
            Make.Button("Discord", parent, gui.OpenDiscord);
            Make.Button("News", parent, Make.Call(gui, "OpenLink", NewsLink));
        }
    }
}
