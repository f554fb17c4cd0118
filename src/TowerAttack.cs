/*
 * Drives a tower's basic projectile from launch to impact. Seek fixes the damage values, the side
 * of approach and the initial sorting order. Update homes on the enemy while it can still be
 * targeted, otherwise flies to its last position, and turns the sprite along its path. HitTarget
 * applies single-target damage when the radius is zero or area damage around the impact point
 * otherwise, then spawns effects and despawns the projectile.
 */
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Views;
using UnityEngine;

public class TowerAttack : MonoBehaviour
{
    private EffectManager _EffectManager;
    public EffectManager EffectManager
    {
        get
        {
            if (_EffectManager == null)
            {
                _EffectManager = SC.Resolve<EffectManager>();
            }
            return _EffectManager;
        }
    }

    private SoundManager _SoundManager;
    public SoundManager SoundManager
    {
        get
        {
            if (_SoundManager == null)
            {
                _SoundManager = SC.Resolve<SoundManager>();
            }
            return _SoundManager;
        }
    }

    private EnemyView _target;
    private Vector3 _targetPosition;

    public Renderer Renderer;
    public UserTower UserTower { get; set; }
    public Vector3 FirePointOffset;
    public Vector3 FirePointOffsetBack;

    private long _attack;
	private float _radius;
    private bool _critical;
    private bool _fromRight;

	public GameObject impactEffect;
	public GameObject impactEffectGround;

	public float speed = 100f;
    private float _updateSortingOrderCountdown;

	public void Seek (EnemyView target, Vector3 targetPosition, UserTower userTower, long attack, float radius, int sortingOrder, bool critical = false)
	{
		_target = target;
        _targetPosition = targetPosition;
        // This is fixed at launch: it is true when the target lies to the left of the projectile,
        // and it is passed on with every hit.
        _fromRight = _targetPosition.x < transform.position.x;
        UserTower = userTower;
        _attack = attack;
		_radius = radius;
        _critical = critical;
        Renderer.sortingOrder = sortingOrder;
        // Slower projectiles keep their launch sorting order longer. For example, speed 100 gives
        // 0.2 × 4 = 0.8 seconds, and speed 400 gives 0.2 seconds.
        _updateSortingOrderCountdown = 0.2f * (400 / speed);
	}

	void Update()
	{
        if (_updateSortingOrderCountdown > 0)
        {
            _updateSortingOrderCountdown -= Time.deltaTime;
			if (_updateSortingOrderCountdown <= 0)
            {
                // After the countdown the projectile is drawn at a fixed order of 550.
                Renderer.sortingOrder = 550;
			}
		}
		
        // An enemy that can no longer be targeted stops being tracked, so the shot lands where the
        // enemy was last seen.
        if (_target != null && _target.CanTarget())
        {
            _targetPosition = _target.GetPosition();
        }

		Vector3 dir = _targetPosition - transform.position;
		float distanceThisFrame = speed * Time.deltaTime;

        if (dir.magnitude <= distanceThisFrame)
		{
			HitTarget();
			return;
		}

		transform.Translate(dir.normalized * distanceThisFrame, Space.World);

		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}

	public void HitTarget()
	{
        if (_radius == 0)
		{
            // A single-target hit attaches the effect to the live enemy. If the enemy became
            // untargetable, the effects play at the last position and no damage is dealt.
            if (_target != null && _target.CanTarget())
			{
                Damage(_target);
				_target.AttachImpactEffect(impactEffect, _target.transform, impactEffectGround);
			}
			else
			{
                EffectManager.SpawnEffect(impactEffect, _targetPosition, Renderer.sortingOrder);
                if (impactEffectGround != null)
                {
                    EffectManager.SpawnEffect(impactEffectGround, _targetPosition, Renderer.sortingOrder);
                }
			}
        }
        else
        {
            AOEDamage();
            EffectManager.SpawnEffect(impactEffect, _targetPosition, Renderer.sortingOrder);
            if (impactEffectGround != null)
            {
                EffectManager.SpawnEffect(impactEffectGround, _targetPosition, Renderer.sortingOrder);
            }
        }

        EffectManager.Despawn(gameObject);
	}

    public void AOEDamage()
    {
        // The area radius is scaled by 66.5, so a radius of 1.5 covers 99.75 units. Every
        // Enemy-tagged collider inside is damaged, including the original target.
        var cols = Physics.OverlapSphere(_targetPosition, _radius * 66.5f);

        foreach (var col in cols)
        {
            if (col.tag == "Enemy")
            {
                Damage(col.gameObject.GetComponent<EnemyView>());
            }
		}
	}
    
    public void Damage(EnemyView enemy)
	{
        // This needs UserTower from Seek, because the tower's element is passed along with the
        // attack, the critical flag and the approach side.
        enemy.TakeDamage(_attack, _critical, false, _fromRight, UserTower.Tower.Element);
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// This editor gizmo shows the same sphere that AOEDamage uses.
		Gizmos.DrawWireSphere(transform.position, _radius * 66.5f);
	}
}
