/*
 * Gathers the menu mode names as string constants, so callers share one spelling of each.
 */
using UnityEngine;

namespace VELTEVEX.Views
{
    public class MenuType
    {
        public const string None = "None";

        public const string HUD = "HUD";

        public const string Menu = "Menu";

        public const string Edit = "Edit";

        public const string TowerSetup = "TowerSetup";
    }
}
