/*
 * Shared card size and throw-speed settings, plus a counter whose every read returns the next
 * number, starting from 1.
 */
using UnityEngine;

public class VisualOptions : ScriptableObject
{
    public static int CARD_SIZE_W = 80;
    public static int CARD_SIZE_H = 120;
    public static float CARD_THROW_SPEED = 0.5f;
    static int _serialnumber;
    public static int SerialNumber
    {
        get
        {
            return ++_serialnumber;
        }
    }
}
