/*
 * Sprite add and remove actions, with explicit numbers that stay fixed when serialized.
 */
namespace SimpleSpritePacker {
    [System.Serializable]
    public enum SPActionType
    {
        Sprite_Add = 0,
        Sprite_Remove = 1,
    }
}
