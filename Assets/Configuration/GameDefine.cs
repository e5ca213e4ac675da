/*
 * Names six game-wide defines as fixed integer values, zero through five.
 */
namespace Assets.Configuration
{
    public enum GameDefine
    {
        ALL_WORLDS_UNLOCKED = 0,
        ALL_CONTENT_UNLOCKED = 1,
        GAME_PONY = 2,
        UNITY_WILDTANGENT = 3,
        UNITY_AMAZON_UNDERGROUND = 4,
        UNITY_AMAZON_REGULAR = 5,
    }
}
