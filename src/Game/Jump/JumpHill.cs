/*
 * Sets up one jump hill from configuration. Start velocity, speed-up acceleration and take-off
 * size replace the inspector defaults, each hill part gets its gravity and friction, and the
 * take-off area gets its valid depth. Afterwards the hill maps a collider to its part or its
 * trigger area type, and turns a take-off position into a clamped offset percentage. Init must run
 * before those queries, since it builds the lookup tables and the take-off area reference.
 */
using System.Collections.Generic;
using System.Linq;
using Game.GLD;
using UnityEngine;

namespace Game.Jump
{
    public class JumpHill : MonoBehaviour
    {
        public HillType HillType { get { return _hillType; } }

        public void Init(GLDJumpHillConfigData configData, bool fullTakeOffArea)
        {
            _startVelocity = configData.StartVelocity;
            _speedUpAcceleration = configData.SpeedUpAcceleration;
            _takeOffAreaSize = configData.TakeOffAreaSize;

            InitParts(configData);
            // _takeOffAreaSize has to be assigned before InitAreas, which passes it on to the
            // take-off area.
            InitAreas(fullTakeOffArea);
        }
        public float StartVelocity { get { return _startVelocity; } }
        public float SpeedUpAcceleration { get { return _speedUpAcceleration; } }

        public Transform StartPoint { get { return _startPoint; } }

        [SerializeField]
        private HillType _hillType;

        [SerializeField]
        private float _startVelocity = 2.0f;
        [SerializeField]
        private float _speedUpAcceleration = 1.0f;
        [SerializeField]
        private Transform _startPoint;

        private void InitParts(GLDJumpHillConfigData configData)
        {
            // Only the first part of each type enters the table, but every part, duplicates
            // included, is initialised from its type's config. A type with no config keeps the
            // part's serialized gravity and friction.
            _partDic = new Dictionary<HillPartType, JumpHillPart>(_parts.Length);
            foreach (var part in _parts)
            {
                if (!_partDic.ContainsKey(part.PartType))
                {
                    _partDic.Add(part.PartType, part);
                }

                var partConfigData = configData.GetHillPartConfigData(part.PartType);
                if (partConfigData != null)
                {
                    part.Init(partConfigData);
                }
            }
        }
        public JumpHillPart GetPart(Collider otherCollider)
        {
            // Returns null when no part owns the collider.
            return _parts.FirstOrDefault(part => part.ContainCollider(otherCollider));
        }
        public Bounds Bounds
        {
            get
            {
                // The starting Bounds sits at the world origin with zero size, so the result
                // always contains the origin: a single part spanning x 9..11 yields x 0..11.
                var bounds = new Bounds();
                foreach (var part in _parts)
                {
                    bounds.Encapsulate(part.Bounds);
                }
                return bounds;
            }
        }

        [SerializeField]
        private JumpHillPart[] _parts;
        private Dictionary<HillPartType, JumpHillPart> _partDic;



        [SerializeField]
        private JumpHillArea[] _areas;
        private Dictionary<HillTriggerAreaType, JumpHillArea> _areaDic;
        private JumpHillTakingOffArea _takingOffArea;
        [SerializeField]
        private float _takeOffAreaSize = 7.0f;

        private void InitAreas(bool fullTakeOffArea)
        {
            _areaDic = new Dictionary<HillTriggerAreaType, JumpHillArea>(_areas.Length);
            foreach (var area in _areas)
            {
                // Later areas of an already seen type are skipped entirely, so only the first
                // take-off area gets its size.
                if (_areaDic.ContainsKey(area.AreaType)) continue;
                _areaDic.Add(area.AreaType, area);

                if (area.AreaType != HillTriggerAreaType.TakingOff) continue;
                // If the take-off entry is not a JumpHillTakingOffArea, the reference stays null
                // and offset queries return -100.
                _takingOffArea = area as JumpHillTakingOffArea;
                if (_takingOffArea != null)
                {
                    _takingOffArea.SetValidAreaSize(_takeOffAreaSize);
                }
            }
        }
        public HillTriggerAreaType GetHillAreaType(Collider otherCollider)
        {
            // Takes the first hit in array order; with no hit, the enum's default value is
            // returned.
            return _areas.Where(area => area.IsHit(otherCollider)).Select(area => area.AreaType).FirstOrDefault();
        }
        public int GetTakingOffAreaOffsetFactor(Vector3 takeOffPos)
        {
            if (_takingOffArea == null)
            {
                return -100;
            }
            return _takingOffArea.GetAreaOffsetFactor(takeOffPos);
        }
    }
}
