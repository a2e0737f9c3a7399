/*
 * Two lighting choices, with UnLit as the default zero value.
 */
namespace SpriteColorFX {
    public enum LightMode
    {
        UnLit = 0,
        BumpLit = 1,
    }
}
