/*
 * Debug HUD that shows the role's takeoff factor, balance angle, and balance time against flying
 * time; it destroys itself when the FPS HUD setting is off.
 */
using ZenmeNia;
using Game.Jump;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class JumpRoleInfoMeter : GameView
{
    [SerializeField]
    private JumpRole _role;

    [SerializeField]
    private Text _msgText;

    private JumpSingleInfo _roleJumpInfo;

    private void Start()
    {
        if(!TallenorDebugSettingsData.Instance.IsFPSHudEnabled)
        {
            Destroy(gameObject);
            return;
        }
    }

    private void Update()
    {
        if (!_role.enabled)
        {
            return;
        }
        UpdateInfo(_role.JumpSingleInfo);
    }

    private void UpdateInfo(JumpSingleInfo jumpInfo)
    {
        if (jumpInfo == null)
        {
            return;
        }
        // N2 gives two decimals, so balance 1.5 of flight 2.25 reads (1.50/2.25).
        _msgText.text = string.Format("take off factor ({0:N2})\nbalance angle ({1:N2})\nbalance time ({2:N2}/{3:N2})", jumpInfo.TakingOffFactor, jumpInfo.BalanceAngle, jumpInfo.BalanceTime, jumpInfo.FlyingTime);
    }
}
