using System;
using UnityEngine;
using ZenmeNia;

namespace Game.Common
{
    /// <summary>
    /// An effect prefab, where it sits under its parent, and the range of angles it turns through.
    /// </summary>
    [Serializable]
    public class EffectInfo
    {
        public string AssetPath = string.Empty;
        public TransformInfo TransformInfo = new TransformInfo();
        public TallenorVector3Range AngleRange = new TallenorVector3Range();
    }

    /// <summary>
    /// A local position, rotation (Euler angles) and scale.
    /// </summary>
    [Serializable]
    public class TransformInfo
    {
        public Vector3 Position = Vector3.zero;
        public Vector3 Rotation = Vector3.zero;
        public Vector3 Scale = Vector3.one;

        public void ApplyToTransform(Transform trans)
        {
            trans.localPosition = Position;
            trans.localEulerAngles = Rotation;
            trans.localScale = Scale;
        }
    }
}
