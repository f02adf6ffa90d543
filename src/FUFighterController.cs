/*
 * Controls a friendly fighter unit that begins in the Recharging state, with targeting off and
 * untargetable, and has its health and shot damage scaled by persistent upgrades. LaunchFinished
 * places it at the launch position, switches it to Active and nudges it with an impulse. While
 * Active, Update lowers it toward a fixed z height and sends it back to its tether object whenever
 * it has no target. Losing the tether kills it.
 */
using UnityEngine;

public class FUFighterController : FriendlyUnitController
{
    protected const float HEIGHT = -2.0f;
    protected const float HEIGHT_DIST = 1.0f;
    protected const float HEIGHT_SPEED = 2.0f;

    public override void Start()
    {
        base.Start();

        PersistentData persistentData = PersistentDataManager.GetData();

        // Apply persistent upgrades
        if (m_Health)
        {
            float healthMax = m_Health.GetHealthMax();
            // The upgrade effect is a fraction added on top of the base value, so a max of 100
            // with an effect of 0.25 becomes 125.
            m_Health.SetHealthMax(healthMax + healthMax*persistentData.PersistentUpgradeGetEffect(PersistentDataDefs.DataId.UPGRADE_FIGHTER_HEALTH_ID));
        }
        if (m_MainWeapon)
        {
            float shotDamage = m_MainWeapon.GetShotDamage();
            m_MainWeapon.SetShotDamage(shotDamage + shotDamage * persistentData.PersistentUpgradeGetEffect(PersistentDataDefs.DataId.UPGRADE_FIGHTER_DAMAGE_ID));
        }
        // The unit stays inert until LaunchFinished switches it to Active.
        SetState(State.Recharging);
    }

    public override void Update()
    {
        base.Update();

        if (m_TetherObject == null)
        {
            Kill();
            // Skips the rest of the update once the unit has been killed.
            return;
        }

        if (m_State == State.Active) 
        {
            if (transform.position.z > HEIGHT)
            {
                Vector3 pos = transform.position;
                // The unit descends at 2 units per second and is clamped so it never overshoots
                // HEIGHT: at z -1.9, a 0.1 s frame would reach -2.1, which is reset to -2.0.
                pos.z -= Time.deltaTime * HEIGHT_SPEED;
                if (pos.z < HEIGHT)
                {
                    pos.z = HEIGHT;
                }
                transform.position = pos;
            }

            if (m_MainTargeting && m_MV && m_MainTargeting.GetCurrentTarget() == null)
            {
                // With no current target, the mover heads back to the tether object.
                m_MV.SetTargetObject(m_TetherObject);
            }
        }
    }

    public void LaunchFinished(Vector3 launchPos)
    {
        SetState(State.Active);

        transform.position = launchPos;

        // Apply a bit of force otherwise weird things happen
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb)
        {
            rb.AddForce(new Vector3(0, -3.6f, 0), ForceMode.Impulse);
        }

        DailyQuestManager.NotifyFriendlyUnitBuilt(GetFriendlyUnitType());
    }

    public override FriendlyUnitType GetFriendlyUnitType()
    {
        return FriendlyUnitType.Fighter;
    }

    protected override void SetState(State newState)
    {
        // Setting the current state again does nothing, so the base transition and the targeting
        // toggles run only on a real change.
        if (newState != m_State)
        {
            base.SetState(newState);

            if (m_State == State.Recharging)
            {
                Utils.MultiComponentSetEnabled(m_Targetings, false);
                m_IsTargetable = false;
            } else if (m_State == State.Active) 
            {
                Utils.MultiComponentSetEnabled(m_Targetings, true);
                m_IsTargetable = true;
            }
        }
    }
}
