using Pixelplacement;

namespace ELVABEX
{
    /// <summary>
    /// Build flags. All three are off in the released game; only the scene can turn one on.
    /// isSuperTest enables the cheat keys and unlocks every ability, isDemo and isPlayTest hide
    /// Continue and show the wishlist button.
    /// </summary>
    public class TestManager : Singleton<TestManager>
    {
        public bool isSuperTest;
        public bool isDemo;
        public bool isPlayTest;
    }
}
