/*
 * A contact card for one role. It is built by Create, which sets roleData before Init reads it. A
 * locked role shows the lock sprite and its unlock rank. An unlocked role shows name, age,
 * hobbies, skill stars, the heart bar and a tip marker. Heart changes come through
 * contactHeartSingal, handled by UpdateHeart, or through the gift and message coroutines, which
 * all animate via the heart control.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using System;

public class GameContactRoleItem : GameView
{
	[Inject]public ContactHeartSingal contactHeartSingal{ get; set; }

	[SerializeField]private Image m_AvatarImage;
	[HideInInspector]
	public ContactRoleData roleData;
	[SerializeField]private Sprite m_AvatarLockSprite;
	[SerializeField]private GameObject m_NewTagGameObject;
	[SerializeField]private GameObject m_HeartTip;
	[SerializeField]private Text m_RoleNameAgeText;
	[SerializeField]private Text m_RoleHobbyText;
	[SerializeField]private Text m_LockText;

	[SerializeField]private GameContactRoleHeartCtrl m_RoleHeartCtrl;

	[SerializeField]private GameObject m_Profile;
	[SerializeField]private GameObject m_LockedGameObject;

	[SerializeField]private ParticleSystem m_UnLockPS;


	[SerializeField]private RectTransform m_ProcressFG;
	[SerializeField]private GameObject m_ProcressParent;

	public GameObject m_CallButton;
	public bool roleButtonLocked;

	int mCurFavorPoints = 0;

	bool mRoleLock;
	GameContactRoleSkillCtrl mSkillControl;
	GameContactRoleHeartCtrl mHeartControl;

	public static GameContactRoleItem Create(ContactRoleData pData, Transform pParent)
    {
		var tItem = TallenorLoad.Instantiate<GameContactRoleItem>("GameContactRoleItem", pParent, TallenorLoad.TransStayOption.Non);
        tItem.roleData = pData;
        // Init reads roleData, so the data must be assigned first.
        tItem.Init();

		return tItem;
    }

	void Init()
	{
		// RefreshUI calls Init again; the signal keeps one copy of a handler, so no second
		// listener is added.
		contactHeartSingal.AddListener(UpdateHeart);

		// Lock state is read again on every Init, so RefreshUI picks up a newly unlocked role.
		mRoleLock = GameContactData.Instance.RoleLock(roleData);
		
		InitAvatar();
		if (mRoleLock) 
		{
			m_Profile.SetActive(false);
			m_LockedGameObject.SetActive(true);
			// Unlock text is formatted from the unlock rank with a rank suffix.
			m_LockText.text = string.Format(GameLocalization.Get("txt_contact_unlock"),CCTool.RankSuffix(roleData.unLockRank));
		}
		else
		{
			m_Profile.SetActive(true);
			m_LockedGameObject.SetActive(false);
			InitRoleInfo();
			InitSkill();
			InitNewTag();
			InitHeart();
		}
	}


    public void RefreshUI()
    {
        Init();
    }

	void InitAvatar()
	{
		if (mRoleLock) 
		{
			m_AvatarImage.sprite = m_AvatarLockSprite;	
		}
		else
		{
			// The path uses the role's name as an integer padded to three digits. For example, 7
			// gives "avatar/contact_boy_007".
			var avatarFilePath = string.Format("avatar/contact_boy_{0:D3}", (int)roleData.name);
			TallenorSprite.SetSprite(m_AvatarImage , avatarFilePath, true);
		}
	}

	void InitNewTag()
	{
		m_NewTagGameObject.SetActive(false);
	}

	void InitRoleInfo()
	{
		//姓名,age
		var nameAgestring = new System.Text.StringBuilder();
		nameAgestring.AppendFormat("{0}, {1}",roleData.name.ToString(), roleData.aga.ToString());
		m_RoleNameAgeText.text = nameAgestring.ToString();

		//喜好 des
		var tStringbuilder = new System.Text.StringBuilder();
		var tCount = roleData.Hobby.Count;
		for (int i = 0; i < tCount; i++) 
		{
			// Adds separators only between hobbies, giving "a, b, c". No hobbies gives empty text.
			if (i > 0) {
				tStringbuilder.Append(", ");
			}
			tStringbuilder.Append(GameLocalization.Get(roleData.Hobby[i].HobbyLanguage()));
		}
		m_RoleHobbyText.text = tStringbuilder.ToString();
	}

	void InitSkill()
	{
		// The child lookup runs once and is reused on later refreshes.
		if (mSkillControl == null) 
		{
			mSkillControl = transform.GetComponentInChildren<GameContactRoleSkillCtrl>();
		}

		if (mSkillControl != null) 
		{
			mSkillControl.Init(roleData.skill);
		}
	}

	void InitHeart()
	{
		if (mHeartControl == null) 
		{
			mHeartControl = transform.GetComponentInChildren<GameContactRoleHeartCtrl>();
		}

		if (mHeartControl != null) 
		{
			mHeartControl.Init(GameContactData.Instance.GetHeart(roleData));
		}

		// The required relationship on a 0 to 100 scale, capped at 1, maps to x between -145 and
		// 145. For example, 50 gives 0.5 × 290 − 145 = 0.
		var tipRate = System.Math.Min(roleData.minNecessaryRelationship / 100.0f , 1);
		m_HeartTip.transform.SetLocal_X(290 * tipRate - 145);
		
	}

	public void ShowHeartTip(){
		// The heart tip pulses only while the relationship is below the required minimum.
		if (roleData.relationship >= roleData.minNecessaryRelationship) 
		{
			return;	
		}

		// Bar scale and foreground alpha pulse together for 8 ping-pong repeats.
		LeanTween.scale(m_ProcressParent , new Vector2(1.05f , 1.1f) , 0.3f).setRepeat(8).setLoopPingPong();
		LeanTween.alpha(m_ProcressFG , 0.5f , 0.3f).setRepeat(8).setLoopPingPong();
	}


	public void UpdateHeart(ContactRoleData pRoleData)
	{
		// The signal reaches every card, so only the card whose role name matches animates.
		if(pRoleData.name == roleData.name   && m_RoleHeartCtrl != null)
		{
			StartCoroutine(m_RoleHeartCtrl.UpdateHeartNew(GameContactData.Instance.GetHeart(roleData)));
		}
	}

	public IEnumerator OnReciveGift(ContactGiftData pGiftData)
	{
		// Touch is disabled while the gift animation plays and enabled again afterwards.
		TallenorMainController.Instance.TouchEnable = false;
		yield return m_RoleHeartCtrl.UpdateHeart(GameContactData.Instance.GetHeart(roleData));
		TallenorMainController.Instance.TouchEnable = true;
	}

	public IEnumerator OnReceiveMessages()
	{
		// The field holds the ticks of the next time a message may award points. For example, a
		// message sent just after an award finds now minus a future value ≤ 0 and gains nothing.
		var tShowAddPoint = DateTime.UtcNow.Ticks - roleData.lastSendMessageTime > 0;
		if(!tShowAddPoint)
		{
			yield break;
		}
		// Pushes the next award one day ahead before adding 10 heart points, so one message at
		// most is rewarded per day.
		roleData.lastSendMessageTime = DateTime.UtcNow.AddDays(1.0f).Ticks;
		GameContactData.Instance.AddHeart(roleData , 10);


		yield return m_RoleHeartCtrl.UpdateHeart(GameContactData.Instance.GetHeart(roleData));
	}

	public void OnInteractive()
	{
        // Runs only the first time the player interacts with a newly unlocked role, then saves so
        // the new tag stays cleared.
        if (!roleData.hadActivity && roleData.isNewUnLock == ContactNewUnlockType.Unlocked)
        {
            m_NewTagGameObject.SetActive(false);
            roleData.hadActivity = true;
			InitNewTag();
            GameContactData.Instance.Save();
        }
	}

    public void OnCardUnLock()
    {
        m_UnLockPS.Play();
    }

}
