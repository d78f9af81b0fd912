/*
 * Quaternion stored as four public floats under [Serializable], for serializers that need that
 * attribute. The implicit operators copy the components both ways without normalizing them.
 */
using System;
using UnityEngine;

[Serializable]
public struct SerializableQuaternion
{
    public float x;
    public float y;
    public float z;
    public float w;
    
    public SerializableQuaternion(float rX, float rY, float rZ, float rW)
    {
        this.x = rX;
        this.y = rY;
        this.z = rZ;
        this.w = rW;
    }

    public override string ToString()
    {
        // Uses the current culture, so 0.5 may print as 0,5 in some locales.
        return String.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
    }

    public static implicit operator Quaternion(SerializableQuaternion rValue)
    {
        return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

    public static implicit operator SerializableQuaternion(Quaternion rValue)
    {
        return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }
}
