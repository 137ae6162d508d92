/*
 * A draggable food button built from a FoodData; the factory loads the prefab, stores the data and
 * sets the icon, name and lock state. For an unpurchased item, a click or drag start runs the lock
 * state's action instead of dragging. A purchased item is enlarged while dragged. When the drag
 * moves close to the game data's target, the drag stops and the food type is sent on the trigger
 * signal. The onPress callback reports presses and reports false whenever a drag stops.
 */
using System;
using ZenmeNia;
using Game;
using Game.Common;
using SgLib;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

    public class FoodItemButton : TallenorUIDragButton
    {
        private FoodData m_FoodData;
        private Vector3 recordScale;
        private GameButtonStateControl m_ButtonState;

        public Action<bool> onPress;

        [Inject]
        public RestaurantGameData gameData{get;set;}

        [Inject]
        public FoodTrigerSignal foodTrigerSignal { get; set; }

        [Inject] public GameGlobalData globalData { set; get; }

        /// <summary>
        /// Instances need to come from this factory, since InitUI reads m_FoodData, which must be
        /// set first.
        /// </summary>
        public static FoodItemButton CreateFoodButton(FoodData data, Transform parent)
        {
            FoodItemButton button =
                TallenorLoad.InstantiateOrCreate<FoodItemButton>("FoodItem", parent,
                    TallenorLoad.TransStayOption.Non);
            button.m_FoodData = data;
            button.InitUI();
            return button;
        }

        private void InitUI()
        {
            TallenorSprite.SetSprite(MainImage, m_FoodData.IconName, true);
            // The scale is recorded after the sprite is set, so a drag can grow it 1.5 times and
            // OnMoveBackFinish can restore it.
            recordScale = MainImage.transform.localScale;
            this.gameObject.name = m_FoodData.foodType.ToString();
            InitStateControl();
        }

        protected override void OnCCDragStart(PointerEventData eventData)
        {
            base.OnCCDragStart(eventData);
            // With no state control found, the item counts as unlocked.
            if (m_ButtonState!=null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                StopDrag(eventData);
            }
            else
            {
                MainImage.transform.localScale = recordScale*1.5f;
            }
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            base.OnCCDragMove(eventData);
            // Checked on every move. StopDrag runs before the dispatch, so onPress(false) reaches
            // listeners ahead of the trigger signal.
            bool nearTrigerPoint = gameData.CloseTarget(m_DragTrans.position);
            if (nearTrigerPoint)
            {
                StopDrag(eventData);
                trigerEvent();
            }
        }

        protected override void StopDrag(PointerEventData eventData)
        {
            base.StopDrag(eventData);
            if (onPress != null)
            {
                onPress.Invoke(false);
            }
        }

        private void trigerEvent()
        {
            foodTrigerSignal.Dispatch(m_FoodData.foodType);
        }

        protected override void OnMoveBackFinish()
        {
            base.OnMoveBackFinish();
            MainImage.transform.localScale = recordScale;
        }

        protected override void OnClick()
        {
            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                return;
            }
            base.OnClick();
        }

        private void InitStateControl()
        {
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
            if (m_ButtonState == null)
            {
                return;
            }
            // The lock data uses a zero price, the all-items store product and the food's lock
            // type. The flurryKey joins the current scene's name and the item id with an
            // underscore.
            TallenorLockableItemData lockData = new TallenorLockableItemData();
            lockData.itemId = m_FoodData.foodType.ToString();
            lockData.storeProductId = TallenorStoreID.AllItems;
            lockData.price = 0;
            lockData.lockType = m_FoodData.LockType;
            lockData.flurryKey = string.Format("{0}_{1}",GameGlobalData.GetFlurrySceneName(globalData.CurSceneID),lockData.itemId);
            m_ButtonState.InitState(lockData,new TempStateModel());
            // Releasing the state control routes back through OnClick, which checks the purchase
            // state again before the base click.
            m_ButtonState.OnReleased = OnClick;
        }

        protected override void OnButtonPress(bool press)
        {
            // onPress hears the press before the base handling runs.
            if (onPress != null)
            {
                onPress.Invoke(press);
            }
            base.OnButtonPress(press);
        }
    }
