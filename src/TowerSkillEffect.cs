/*
 * Runs a tower skill in one of three ways, chosen in Seek by the skill's AOEType. SurroundCircle
 * applies the skill around the tower and despawns at once. ForwardLine and ForwardSquare apply
 * along the aim direction immediately and leave despawning to a child EffectAnimator's callback
 * when one exists. None and Circle fly as a projectile in Update until HitTarget.
 * TriggerAOESkillEffect collects enemies by shape and sends each to TriggerSkillEffect, and
 * ImpactEffectOnEnemies decides whether the impact effect goes on every enemy or plays once at the
 * impact point.
 */
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Views;
using UnityEngine;

public class TowerSkillEffect : MonoBehaviour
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

    private ViewManager _ViewManager;
    public ViewManager ViewManager
    {
        get
        {
            if (_ViewManager == null)
            {
                _ViewManager = SC.Resolve<ViewManager>();
            }
            return _ViewManager;
        }
    }

    private EnemyView _target;
    private Vector3 _targetPosition;
    private Vector3 _targetDir;

    public Renderer Renderer;
    public UserTower UserTower { get; set; }
    public Vector3 FirePointOffset;
    public Vector3 FirePointOffsetBack;

	public GameObject impactEffect;
    public bool ImpactEffectOnEnemies;

    public float travelSpeed = 100f;
    private float _updateSortingOrderCountdown;
    private bool _fromRight;

    public void Seek(EnemyView target, Vector3 targetPosition, UserTower userTower, int sortingOrder)
	{
		UserTower = userTower;
        Renderer.sortingOrder = sortingOrder;

        if (UserTower.TowerSkill.AOEType == AOEType.SurroundCircle)
        {
            // The tower's own position becomes the centre of the surround circle, so no travel
            // happens.
            _targetPosition = transform.position;
            TriggerAOESkillEffect();
            if (!ImpactEffectOnEnemies && impactEffect != null)
            {
                EffectManager.SpawnEffect(impactEffect, _targetPosition, Renderer.sortingOrder);
            }
            EffectManager.Despawn(gameObject);
        }
        else if (UserTower.TowerSkill.AOEType == AOEType.ForwardLine || UserTower.TowerSkill.AOEType == AOEType.ForwardSquare)
		{
			_targetPosition = targetPosition;
            if (target != null)
            {
                // A live target's current position sets the aim, otherwise the supplied position
                // does. The aim is not changed afterwards.
                _targetDir = target.GetPosition() - transform.position;
            }
            else
            {
                _targetDir = _targetPosition - transform.position;
            }
            TriggerAOESkillEffect();

            var effectAnimator = GetComponentInChildren<EffectAnimator>();
            if (effectAnimator != null)
            {
                // The object is despawned when the animator's callback fires, while the hit itself
                // has already happened above.
                GetComponentInChildren<EffectAnimator>().Init(() =>
                {
                    EffectManager.Despawn(gameObject);
                });
                
                // This rotates the effect to face the aim direction; for example, aim (0, 1) gives
                // 90 degrees.
                float angle = Mathf.Atan2(_targetDir.y, _targetDir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
		}
		else
		{
			_target = target;
			_targetPosition = targetPosition;
            if (_target != null)
            {
                _fromRight = _target.transform.position.x < transform.position.x;
            }
            else
            {
                _fromRight = _targetPosition.x < transform.position.x;
            }
            // This is the same launch countdown as a basic tower shot; for example, travelSpeed
            // 200 keeps the launch sorting order for 0.4 seconds.
            _updateSortingOrderCountdown = 0.2f * (400 / travelSpeed);
        }
    }

	void Update()
	{
        // Only the two projectile types move. The other types were fully handled in Seek, so
        // Update does nothing for them.
        if (UserTower.TowerSkill.AOEType == AOEType.None || UserTower.TowerSkill.AOEType == AOEType.Circle)
        {
            if (_updateSortingOrderCountdown > 0)
            {
                _updateSortingOrderCountdown -= Time.deltaTime;
                if (_updateSortingOrderCountdown <= 0)
                {
                    Renderer.sortingOrder = 550;
                }
            }

            if (_target != null && _target.CanTarget())
            {
                _targetPosition = _target.GetPosition();
            }

            Vector3 dir = _targetPosition - transform.position;
            float distanceThisFrame = travelSpeed * Time.deltaTime;

            if (dir.magnitude <= distanceThisFrame)
            {
                HitTarget();
                return;
            }

            transform.Translate(dir.normalized * distanceThisFrame, Space.World);

            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
	}

	public void HitTarget()
	{
        // Only tower ids 1, 2, 3, 6 and 12 play an impact sound; any other id is silent.
        switch (UserTower.TowerId)
        {
            case 1:
            case 2:
            case 3:
                SoundManager.PlayShootOrbImpact();
                break;
            case 6:
            case 12:
                SoundManager.PlayShootRockImpact();
                break;
        }

        // None means a single target: a live enemy takes the skill, otherwise only the effect
        // plays at the last position. Circle falls to the area branch around _targetPosition.
        if (UserTower.TowerSkill.AOEType == AOEType.None)
        {
            if (_target != null && _target.CanTarget())
            {
                TriggerSkillEffect(_target);
                if (!ImpactEffectOnEnemies && impactEffect != null)
                {
                    _target.AttachImpactEffect(impactEffect, _target.transform);
                }
            }
            else if (impactEffect != null)
            {
                EffectManager.SpawnEffect(impactEffect, _targetPosition, Renderer.sortingOrder);
            }
        }
        else
        {
            TriggerAOESkillEffect();

            if (!ImpactEffectOnEnemies && impactEffect != null)
            {
                EffectManager.SpawnEffect(impactEffect, _targetPosition, Renderer.sortingOrder);
            }
        }   
		
        EffectManager.Despawn(gameObject);
	}

    public void TriggerAOESkillEffect()
    {
        // Every area trigger shakes the map first, even if no enemy is caught.
        ViewManager.MapView.ShowMapShakeEffect(UserTower.TowerSkill);
        
        Collider[] cols;
        switch (UserTower.TowerSkill.AOEType)
        {
            case AOEType.Circle:
            case AOEType.SurroundCircle:
                // The radius is ImpactRadius × 66.5, so ImpactRadius 2 covers 133 units around
                // _targetPosition.
                cols = Physics.OverlapSphere(_targetPosition, UserTower.TowerSkill.ImpactRadius * 66.5f);
                foreach (var col in cols)
                {
                    if (col.tag == "Enemy")
                    {
                        // The approach side is recomputed for each enemy from this object's x
                        // position, so an enemy to its left counts as hit from the right.
                        _fromRight = transform.position.x > col.transform.position.x;
                        TriggerSkillEffect(col.transform.GetComponent<EnemyView>());
                    }
                }
                break;
            case AOEType.ForwardLine:
                // The ray is cast from the tower's position along the aim for 1000 units and hits
                // every Enemy-tagged collider on the line.
                var hits = Physics.RaycastAll(transform.position, _targetDir, 1000);
                foreach (var hit in hits)
                {
                    if (hit.collider.tag == "Enemy")
                    {
                        _fromRight = transform.position.x > hit.collider.transform.position.x;
                        TriggerSkillEffect(hit.transform.GetComponent<EnemyView>());
                    }
                }
                break;
            case AOEType.ForwardSquare:
                // The box centre is pushed forward by the impact radius, so the box starts at the
                // tower. Half extents are 49.875 wide and radius*66.5 long, e.g. radius 2 covers a
                // 266-unit strip; the box is turned so that its length lies along the aim.
                cols = Physics.OverlapBox(transform.position + _targetDir.normalized * UserTower.TowerSkill.ImpactRadius * 66.5f, new Vector3(49.875f, UserTower.TowerSkill.ImpactRadius * 66.5f), Quaternion.AngleAxis(Mathf.Atan2(_targetDir.y, _targetDir.x) * Mathf.Rad2Deg - 90f, Vector3.forward));
                foreach (var col in cols)
                {
                    if (col.tag == "Enemy")
                    {
                        _fromRight = transform.position.x > col.transform.position.x;
                        TriggerSkillEffect(col.transform.GetComponent<EnemyView>());
                    }
                }
                break;
        }
    }

	public void TriggerSkillEffect(EnemyView enemy)
	{   
        // Colliders tagged Enemy that have no EnemyView give null here and are skipped.
        if (enemy == null)
        {
            return;
        }

        enemy.TakeTowerSkill(UserTower, _fromRight);

        // With ImpactEffectOnEnemies set, each hit enemy carries its own effect, and callers skip
        // the single effect at the impact point.
        if (ImpactEffectOnEnemies && impactEffect != null)
        {
            enemy.AttachImpactEffect(impactEffect, enemy.transform);
        }
	}

    public void OnDrawGizmos()
    {
    }
}
