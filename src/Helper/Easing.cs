/*
 * Easing curve names; LINEAR comes first, so it is the default value.
 */
using UnityEngine;

namespace Helper
{
    public enum EASING
    {
        LINEAR,
        CUBIC,
        CUBICIN,
        CUBICOUT,
        QUINT,
        QUINTIN,
        QUINTOUT,
        ELASTICOUT,
        BOUNCEOUT
    }
}
