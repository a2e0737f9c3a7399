/*
 * Provides two public methods with empty bodies, so calling them has no effect.
 */
using UnityEngine;

public class CloseSwipe : MonoBehaviour
{
    public void startPos()
    {

    }
    public void endPos()
    {

    }
}
