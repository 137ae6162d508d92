using System;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// An inspector range of floats, From to To.
    /// </summary>
    [Serializable]
    public class TallenorFloatRange
    {
        public float From;
        public float To;

        public TallenorFloatRange(float from, float to)
        {
            From = from;
            To = to;
        }
    }

    /// <summary>
    /// An inspector range of vectors, From to To.
    /// </summary>
    [Serializable]
    public class TallenorVector3Range
    {
        public Vector3 From;
        public Vector3 To;

        public TallenorVector3Range()
        {
        }

        public TallenorVector3Range(Vector3 from, Vector3 to)
        {
            From = from;
            To = to;
        }
    }

    /// <summary>
    /// A float that the inspector can switch off; made with a value, it is on.
    /// </summary>
    [Serializable]
    public class TallenorOptionalFloatProperty
    {
        public bool Used;
        public float Value;

        public TallenorOptionalFloatProperty(float value)
        {
            Used = true;
            Value = value;
        }
    }
}
