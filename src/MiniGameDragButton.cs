/*
 * A drag button that follows the pointer through the parent canvas's world camera. On release it
 * reports its food type, slot index and screen position on the drag signal. Drag start dispatches
 * a start signal and hides tips.
 */
using System;
using ZenmeNia;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine;
using TabTale;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;


    public class MiniGameDragSignal : Signal<FoodType,int,Vector3>
    {
    }

    public class MiniGameDragStartSignal : Signal
    {
        
    }

    public class MiniGameDragButton : TallenorUIDragButton
    {
        [SerializeField] private FoodType type;

        [SerializeField] private int index;

        private Camera renderCamera;

        [Inject]
        public MiniGameDragSignal minigameDragSignal { get; set; }

        [Inject]
        public MiniGameDragStartSignal MiniGameDragStartSignal { get; set; }

        [Inject] public ControlTipsControl TipsControl { set; get; }

        protected override void Start()
        {
            // The canvas's world camera is what OnCCDragMove uses to turn pointer positions into
            // world points.
            renderCamera = GetComponentInParent<Canvas>().worldCamera;
            base.Start();
        }

        protected override void OnCCDragStart(PointerEventData eventData)
        {
            base.OnCCDragStart(eventData);
            MiniGameDragStartSignal.Dispatch();
            // Passing None with false hides the tip hand shown by MiniGameUIControl.
            TipsControl.Dispatch(RestaurantTipType.None, false);
        }

        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            base.OnCCDragEnd(eventData);
            minigameDragSignal.Dispatch(type,index,eventData.position);
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_InDrag)
                return;
            
            // Replaces the base move handling. The Vector2 position converts with z 0, so the
            // dragged transform lands on the point in the camera's own plane.
            m_DragTrans.position = renderCamera.ScreenToWorldPoint(eventData.position);
        }
    }
