/*
 * Converts a take-off position into a percentage offset along z from the centre of the take-off
 * zone. The zone is either the full trigger collider or a narrower serialized box whose depth the
 * hill sets.
 */
using Ioc;
using UnityEngine;

namespace Game.Jump
{
    public class JumpHillTakingOffArea : JumpHillArea
    {
        [Inject]
        public JumpSceneModuleBase SceneModuleBase { get; set; }

        [SerializeField]
        private Bounds _validBounds = new Bounds(new Vector3(-20, 100f, 31.7f), new Vector3(64.0f, 200.0f, 7.0f));

        public int GetAreaOffsetFactor(Vector3 pos)
        {
            var bounds = SceneModuleBase.BaseControl.UseFullTakeOffArea ? MainArea.bounds : _validBounds;
            var center = bounds.center.z;
            var extents = bounds.extents.z;

            // With the default box (centre z 31.7, extents 3.5), z 33.45 gives 50, while z 40
            // gives 237 and is clamped to 100.
            var offsetFactor = Mathf.RoundToInt((pos.z - center) * 100 / extents);
            return Mathf.Clamp(offsetFactor, -100, 100);
        }

        public void SetValidAreaSize(float size)
        {
            var newSize = _validBounds.size;
            newSize.z = size;
            _validBounds.size = newSize;
        }
    }
}
