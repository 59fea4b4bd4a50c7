/*
 * Wraps one private byte, with a shared loop flag set to 1.
 */
using System.Xml.Serialization;
using UnityEngine;

internal struct ANIM_FLAG {
    private byte flag;
    public static int ANIMFLAG_LOOP = 1;
}
