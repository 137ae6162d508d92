/*
 * Shows one character-shaping option as a scrollable, lockable button. InitInfo stores the item
 * data and runs Init, which names the GameObject, loads the icons and sets up the child lock-state
 * control. GetButtonStateData turns the item's category and index into a lock type (free, rewarded
 * video or in-app purchase) and tracing key. Each click first goes through that control: a locked
 * item only tries to unlock. An unlocked item dispatches the shaping click signal and may flag a
 * rewarded-video bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

public class ShapingItemButton : TallenorScrollDragButton {
	[SerializeField]
	Image[] m_Icons;
	[SerializeField]
	GameObject m_Selected;

    /// <summary>
    /// Lock type computed by the last GetButtonStateData call.
    /// </summary>
    public TallenorLockType m_LockType;
	//data
	protected ShapingItemData m_ItemData;
    GameRoleStateModel roleStateModel;
	[Inject]
	public ShapingItemClickSignal shapingItemClickSignal { get; set; }
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }


	public ShapingItemData ShapingItemData {
		get {
			return m_ItemData;
		}
	}

	//TallenorROOT Method
	protected override void Start () {
		base.Start();
	}
	protected override void RemoveListeners () {
        if (lockStateControl != null) {
            lockStateControl.onTempUnlocked -= OnTempUnlocked;
        }
		base.RemoveListeners();
	}

	//Factory method
	public static ShapingItemButton Create (string prefabsPath, Transform parent) {
		var button = TallenorLoad.Instantiate<ShapingItemButton>(prefabsPath, parent);
		return button;
	}
	/// <summary>
	/// Entry point after Create; the data must be set before Init reads it.
	/// </summary>
	public void InitInfo (ShapingItemData data) {
		m_ItemData = data;
		Init();
	}
	protected virtual void Init () {
        roleStateModel = TallenorRoot.GetInstance<GameRoleStateModel>();
        int index = m_ItemData.m_Index;
        // Eye indices are reversed so the name counts from the other end, e.g. m_Index 0 gives
        // index 5 and the name "Eye_006".
        if (m_ItemData.Category == ShapingCategory.Eye) {
            index = 5 - m_ItemData.m_Index;
        }
		name = string.Format(m_ItemData.Category.ToString() + "_{0:D3}", index + 1);
		//image
		for (int i = 0; i < m_Icons.Length; i++) {
			TallenorSprite.SetSprite(m_Icons[i], m_ItemData.m_IconPaths[i]);
			m_Icons[i].SetNativeSize();
		}

        //Init Lock Stauts
        InitLockStatus();
    }

    /// <summary>
    /// The GameObject name set in Init becomes the item id, so Init must run first.
    /// </summary>
    TallenorLockableItemData GetButtonStateData () {
        TallenorLockableItemData data = new TallenorLockableItemData();
        data.itemId = name;
        data.storeProductId = TallenorStoreID.AllItems;

        // x picks the lock tier by cycling the index through 0, 1, 2. For example, Hair-like
        // categories with index 4 give 1 (RV), and Eye index 0 gives (5-0)%3 = 2 (IAP). An Eye
        // index above 5 makes x negative, which lands in the IAP default.
        int x = 0;
        data.price = 0;
        if (m_ItemData.Category == ShapingCategory.Eye) {
            x = (5 - m_ItemData.m_Index) % 3;
        } else if (m_ItemData.Category == ShapingCategory.Skin) {
            x = 0;
        } else {
            x = m_ItemData.m_Index % 3;
        }

        // The option matching the selected role's current size for its category is always free.
        if (m_ItemData.Category == ShapingCategory.Mouth) {
            if (roleStateModel.selectRoleDB.mouthsize == m_ItemData.m_Index) {
                x = 0;
            }
        }

        if (m_ItemData.Category == ShapingCategory.Eye) {
            if (roleStateModel.selectRoleDB.eyesize == m_ItemData.m_Index) {
                x = 0;
            }
        }

        if (m_ItemData.Category == ShapingCategory.Face) {
            if (roleStateModel.selectRoleDB.facesize == m_ItemData.m_Index) {
                x = 0;
            }
        }
        if (m_ItemData.Category == ShapingCategory.Nose) {
            if (roleStateModel.selectRoleDB.nosesie == m_ItemData.m_Index) {
                x = 0;
            }
        }
        switch (x) {
        case 0:
            data.lockType = TallenorLockType.Non;
            break;
        case 1:
            data.lockType = TallenorLockType.RV;
            break;
        default:
            data.lockType = TallenorLockType.IAP;
            break;
        }

        data.flurryKey = string.Format("{0}_{1}", GameGlobalData.GetFlurrySceneName(gameGlobalData.CurSceneID), data.itemId);


        // Side effect: the public lock type is updated on every call.
        m_LockType = data.lockType;

        return data;
    }
	protected override void OnClick () {
		base.OnClick();
        // A locked item only attempts to unlock and does not dispatch the click.
        if (ItemIsLocked ()) {
            return;
        }
		shapingItemClickSignal.Dispatch(this);
        onWork();
	}
	public void SetSelected () {
		if (m_Selected == null) {
			return;
		}
		m_Selected.gameObject.SetActive(true);
	}
	public void SetUnselected () {
		if (m_Selected == null) {
			return;
		}
		m_Selected.gameObject.SetActive(false);
	}

    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }

    /// <summary>
    /// Runs after a successful click; rewarded-video items raise the global bonus flag.
    /// </summary>
    void onWork () {
        if (lockData.lockType == TallenorLockType.RV) {
            globalData.TriggerRvBouns = true;
        }
    }
	void InitLockStatus () {
        lockStateControl = GetComponentInChildren<GameButtonStateControl>();
        if (lockStateControl == null)
        {
            Debug.LogError("There is no TallenorLockableStateControl !!! ");
            return;
        }
        // lockData is kept for onWork; the control gets its own freshly built copy of the same
        // data.
        lockData = GetButtonStateData();
        lockStateControl.InitState(GetButtonStateData(), dressStateModel);
        lockStateControl.onTempUnlocked += OnTempUnlocked;
        // The control's release routes back into OnClick, so clicks pass through the lock check.
        lockStateControl.OnReleased = OnClick;
    }

    bool ItemIsLocked () {
        if (lockStateControl == null)
        {
            Debug.LogError("There is no TallenorLockableStateControl !!! ");
            // Without a control the item counts as unlocked.
            return false;
        }
        if (lockStateControl.IsPurchased)
        {
            return false;
        }
        lockStateControl.TryUnlock();
        return true;
    }
    /// <summary>
    /// Plays feedback for a temporary unlock; the particle is parented to the button and destroyed
    /// after two seconds.
    /// </summary>
    void OnTempUnlocked () {
        var particle = Resources.Load<GameObject>("particle_getfree");
        particle = GameObject.Instantiate(particle);
        particle.transform.SetParent(transform);
        particle.transform.localPosition = Vector3.zero;
        particle.transform.localScale = new Vector3(130,100,1);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
        Destroy(particle, 2);
    }

    private GameButtonStateControl lockStateControl;
    private TallenorLockableItemData lockData;


}
